/// <summary>
/// The robot's animation states. Idle comes first, so a new field does not start out as Kick.
/// </summary>
public enum Megatron2AnimationStates
{
    Idle,
    Kick
}
