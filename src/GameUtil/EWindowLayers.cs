namespace GameUtil
{
    /// <summary>
    /// Window layer numbers.
    /// </summary>
    public static class EWindowLayers
    {
        /// <summary>
        /// The game UI layer.
        /// </summary>
        public const int kViewLayer = 40;
    }
}
