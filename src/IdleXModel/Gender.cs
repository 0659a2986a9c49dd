namespace IdleXModel
{
    /// <summary>
    /// Picks which hire pool a manager belongs to.
    /// </summary>
    public enum Gender
    {
        Man = 0,
        Woman = 1
    }
}
