namespace IdleXModel
{
    /// <summary>
    /// Base of every saved user model: Load reads its keys (subclasses call it from their
    /// constructor), Save writes them back.
    /// </summary>
    public abstract class IdleXSaveableData
    {
        protected abstract void Load();

        public abstract void Save();
    }
}
