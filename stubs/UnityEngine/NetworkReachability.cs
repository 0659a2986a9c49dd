// Stand-in for UnityEngine.NetworkReachability (Unity is not here).
namespace UnityEngine
{
    /// <summary>Kinds of network reachability.</summary>
    public enum NetworkReachability
    {
        NotReachable = 0,
        ReachableViaLocalAreaNetwork = 2
    }
}
