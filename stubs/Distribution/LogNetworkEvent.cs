// Stand-in for Distribution.LogNetworkEvent, the studio's ad-event reporter (only the type is named).
namespace Distribution
{
    /// <summary>
    /// Ad-event reporter; nothing in the game calls it.
    /// </summary>
    public class LogNetworkEvent
    {
    }
}
