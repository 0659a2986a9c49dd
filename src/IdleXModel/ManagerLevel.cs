namespace IdleXModel
{
    /// <summary>
    /// Manager rank. The value indexes IdleXManagerTextColor and the avatar assets, and the name is
    /// shown to the player.
    /// </summary>
    public enum ManagerLevel
    {
        Junior = 0,
        Senior = 1,
        Executive = 2
    }
}
