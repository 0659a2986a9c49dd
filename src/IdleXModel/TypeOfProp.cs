namespace IdleXModel
{
    /// <summary>
    /// Income boost prop. The value is the income multiplier, so a 2x prop is 2; the shop casts
    /// its income_increase_factor straight to this type.
    /// </summary>
    public enum TypeOfProp
    {
        X2 = 2,
        X3 = 3,
        X5 = 5
    }
}
