/// <summary>
/// Window layer numbers of the framework's wrapper.
/// </summary>
public static class WrapLayer
{
    /// <summary>
    /// In front of game UI and game popups (the reward popup layer).
    /// </summary>
    public const int PlayForeground = 60;
}
