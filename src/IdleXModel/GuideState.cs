namespace IdleXModel
{
    /// <summary>
    /// Tutorial step state, stored as a byte. A key that was never set reads as 0, which has three
    /// names: NotStart, NoGuided and UnComplete.
    /// </summary>
    public enum GuideState : byte
    {
        NotStart = 0,
        NoGuided = 0,
        UnComplete = 0,
        Guiding = 1,
        Complete = 2
    }
}
