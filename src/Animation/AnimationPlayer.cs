namespace Shadow_Thief.Animation
{
    /// <summary>
    /// A delegate for Animation event handlers. Functions to be invoked during
    /// an AnimationEvent must of this type or higher.
    /// </summary>
    /// <param name="state1">State to animate from</param>
    /// <param name="state2">State to animate to</param>
    public delegate void AnimationEvent(int state1, int state2);
}
