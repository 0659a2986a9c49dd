namespace IdleXModel
{
    /// <summary>
    /// Guide keys, used as saved guide states and as Messenger events; each value is its own name.
    /// </summary>
    public static class IDLEX_GUIDE_KEY
    {
        public const string IDLEX_GUIDE_KEY_WORKER_FIRST_LEVELUP_TO_TEN = "IDLEX_GUIDE_KEY_WORKER_FIRST_LEVELUP_TO_TEN";
    }
}
