// Stand-in for UnityEngine.YieldInstruction (Unity is not here).
namespace UnityEngine
{
    /// <summary>Base of the things a coroutine may yield to the loop.</summary>
    public class YieldInstruction
    {
    }
}
