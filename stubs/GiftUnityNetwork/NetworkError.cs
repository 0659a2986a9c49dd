// Stand-in for GiftUnityNetwork, the studio's network layer: the error a failed request reports.
namespace GiftUnityNetwork
{
    /// <summary>
    /// A failed request (the stand-in never fails).
    /// </summary>
    public class NetworkError
    {
    }
}
