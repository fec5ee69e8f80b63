namespace Engine.GameEngine
{
    /// <summary>
    /// A Button is drawn pressed or idle; processed marks one armed by a press inside it, which
    /// clicks on a release still inside.
    /// </summary>
    enum ButtonStates
    {
        pressed,
        idle, 
        processed
    }

    /// <summary>
    /// Public, unlike the other enums here, so it can be seen outside this assembly.
    /// </summary>
    public enum State
    {
        pressed,
        released, 
        moved,
        none
    }

    enum SliderStates
    {
        idle,
        processed,
        released,
    }
    enum CheckBoxState
    {
        ticked,
        unticked,
        processed,
        none,
    }
    enum SpriteState
    {
        idle,
        fadingOut,
        fadingIn,
    }
    enum ParticleType
    {
        deathRay,
        charDeath,
    }

    enum DragState
    {
        nonActive,
        drag,
    }
}
