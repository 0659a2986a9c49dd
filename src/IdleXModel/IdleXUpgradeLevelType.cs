namespace IdleXModel
{
    /// <summary>
    /// Upgrade step chosen in the upgrade views: one, ten or fifty levels, or as many as cash
    /// allows.
    /// </summary>
    public enum IdleXUpgradeLevelType
    {
        LV1,
        LV10,
        LV50,
        LVMAX
    }
}
