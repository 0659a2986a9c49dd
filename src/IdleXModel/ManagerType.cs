namespace IdleXModel
{
    /// <summary>
    /// Which stage a manager works at. None (0) is the unset value: "no manager type".
    /// </summary>
    public enum ManagerType
    {
        None = 0,
        Customer = 1,
        Elevator = 2,
        Worker = 3
    }
}
