namespace Engine.GameEngine
{
    /// <summary>
    /// Disposable looks like the state after fading out, which is inferred from the name alone.
    /// </summary>
    public enum GameStringState
    {
        Idle, 
        FadingIn, 
        FadingOut, 
        Disposable,
    }
}
