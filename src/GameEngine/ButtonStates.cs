namespace Engine.GameEngine
{
    /// <summary>
    /// The values look like an input cycle: pressed, then idle, then processed once handled. This
    /// is inferred from the names only.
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
