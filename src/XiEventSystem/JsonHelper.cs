/*
 * Converts between JSON array text and List<T> with Unity's JsonUtility, which needs an object
 * rather than a bare list, so each method adds or strips a {"list": ...} wrapper.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace XiEventSystem
{
    public class JsonHelper
    {
        public static List<T> JsonToList<T>(string json)
        {
            // For example, [1,2] becomes { "list": [1,2]}, which matches Wrapper's single field.
            string newJson = "{ \"list\": " + json + "}";
            Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(newJson);
            return wrapper.list;
        }

        public static string ListToJson<T>(List<T> list)
        {
            string json = JsonUtility.ToJson(new Wrapper<T>() { list = list });

            // Output is {"list":[...]}; cutting after the first colon and before the last brace
            // leaves [...].
            int index = json.IndexOf(":");
            json = json.Substring(index + 1);

            index = json.LastIndexOf('}');
            json = json.Substring(0, index);

            return json;
        }

        public static string ListToJsonAndTrimmingEmptyFields<T>(List<T> list)
        {
            string json = JsonUtility.ToJson(new Wrapper<T>() { list = list });

            int index = json.IndexOf(":");
            json = json.Substring(index + 1);

            index = json.LastIndexOf('}');
            json = json.Substring(0, index);

            // Removes a "key":"", pair only together with its trailing comma, so an empty field
            // that ends an object stays.
            string pattern = "\"[0-9a-zA-Z_@]+?\":\"\",";

            return System.Text.RegularExpressions.Regex.Replace(json, pattern, string.Empty);
        }

        [Serializable]
        private class Wrapper<T>
        {
            public List<T> list;
        }
    }
}
