// Stand-in for UnityEngine.ISerializationCallbackReceiver (Unity is not here).
namespace UnityEngine
{
    /// <summary>Hooks around serialization (JsonUtility, Resources data assets, Instantiate).</summary>
    public interface ISerializationCallbackReceiver
    {
        /// <summary>Before the serialized fields are read.</summary>
        void OnBeforeSerialize();

        /// <summary>After the serialized fields were written.</summary>
        void OnAfterDeserialize();
    }
}
