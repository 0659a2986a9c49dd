// Stand-in for the LitJson copy bundled in the Fyber ads plug-in: hands on to the LitJson package.
namespace FyberPlugin.LitJson
{
    /// <summary>
    /// JSON to object, with LitJson's rules.
    /// </summary>
    public static class JsonMapper
    {
        public static T ToObject<T>(string json)
        {
            return global::LitJson.JsonMapper.ToObject<T>(json);
        }
    }
}
