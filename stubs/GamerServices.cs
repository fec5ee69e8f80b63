// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices, which MonoGame does not have.
// It holds only the one member the game calls; the flag is stored and nothing else reads it.
namespace Microsoft.Xna.Framework.GamerServices
{
    /// <summary>
    /// Plain stand-in for XNA's Guide: keeps the screen saver flag that GameClass sets each frame.
    /// </summary>
    public static class Guide
    {
        public static bool IsScreenSaverEnabled { get; set; }
    }
}
