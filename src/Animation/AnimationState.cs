namespace Shadow_Thief.Animation
{
    /// <summary>
    /// The player's animations. The plain states share the values of the same-named MovementStates,
    /// because a movement state change looks its animation up by that value; the rest follow them.
    /// A queued animation only replaces one of a lower value.
    /// </summary>
    public enum AnimationState
    {
        StandingLeft = 1,
        RunningLeft = 2,
        JumpingLeft = 4,
        WalkingLeft = 5,
        FallingLeft = 7,
        Death = 18,
        PushingLeft = 20,
        PullingLeft = 21,
        LoweringHood,
        ShadowWalkingLeft,
        ShadowRunningLeft,
        ShadowStandingLeft,
        ShadowJumpingLeft,
        ShadowFallingLeft
    }
}
