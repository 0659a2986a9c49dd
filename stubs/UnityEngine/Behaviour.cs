// Stand-in for UnityEngine.Behaviour (Unity is not here).
namespace UnityEngine
{
    /// <summary>A component that can be enabled or disabled.</summary>
    public class Behaviour : Component
    {
        internal bool mEnabled = true;

        /// <summary>Disabled behaviours get no Start or Update.</summary>
        public bool enabled
        {
            get { return mEnabled; }
            set { mEnabled = value; }
        }
    }
}
