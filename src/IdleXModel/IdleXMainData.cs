namespace IdleXModel
{
    /// <summary>
    /// Base of the per-market user models. Every key is prefixed with mDataIndex, the market
    /// index, which must be set through InitCurrentIndex before Load.
    /// </summary>
    public abstract class IdleXMainData : IdleXSaveableData
    {
        protected int mDataIndex;

        protected void InitCurrentIndex(int index)
        {
            mDataIndex = index;
        }

        /// <summary>
        /// Resets this market's saved values to their fresh-save defaults.
        /// </summary>
        public abstract void Prestige();
    }
}
