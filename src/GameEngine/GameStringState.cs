namespace Engine.GameEngine
{
    /// <summary>
    /// Disposable follows the last phase; Update then returns false so the owner drops the string.
    /// </summary>
    public enum GameStringState
    {
        Idle, 
        FadingIn, 
        FadingOut, 
        Disposable,
    }
}
