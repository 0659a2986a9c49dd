// Stand-in for Easy Save 3 (ES3): which members of an object are saved.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

/// <summary>
/// Saves fields only, as ES3 does: public ones and those marked [SerializeField], not
/// [NonSerialized] ones, delegates or properties. Objects without a parameterless constructor are
/// made without running one.
/// </summary>
internal class ES3ContractResolver : DefaultContractResolver
{
    private const BindingFlags Fields =
        BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    protected override JsonObjectContract CreateObjectContract(Type objectType)
    {
        var contract = base.CreateObjectContract(objectType);
        if (!objectType.IsValueType && !objectType.IsAbstract &&
            objectType.GetConstructor(Fields & ~BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null) == null)
        {
            contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(objectType);
            contract.DefaultCreatorNonPublic = false;
        }
        return contract;
    }

    protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
    {
        var properties = new List<JsonProperty>();
        var names = new HashSet<string>();
        for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
        {
            foreach (var field in t.GetFields(Fields))
            {
                bool saved = field.IsPublic || field.IsDefined(typeof(UnityEngine.SerializeField), true);
                if (!saved || field.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(field.FieldType) ||
                    !names.Add(field.Name))
                {
                    continue;
                }
                var property = CreateProperty(field, memberSerialization);
                property.Readable = true;
                property.Writable = true;
                properties.Add(property);
            }
        }
        return properties;
    }
}
