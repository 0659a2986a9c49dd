// Stand-in for UnityEngine.EventSystems.UIBehaviour (base of Unity's UI components).
namespace UnityEngine.EventSystems
{
    /// <summary>Base class of the UI components.</summary>
    public abstract class UIBehaviour : MonoBehaviour
    {
        /// <summary>True when the component is enabled and its object is active in the hierarchy.</summary>
        public virtual bool IsActive()
        {
            return enabled && gameObject.activeInHierarchy;
        }
    }
}
