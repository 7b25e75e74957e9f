// XUPorterJSON 的替身（stand-in）：MiniJSON 的两个入口，交给 Newtonsoft.Json 做
using System.Collections;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace XUPorterJSON
{
    public static class MiniJSON
    {
        public static string jsonEncode(object json)
        {
            return JsonConvert.SerializeObject(json);
        }

        internal static object Convert(JToken t)
        {
            switch (t.Type)
            {
                case JTokenType.Object:
                    Hashtable h = new Hashtable();
                    foreach (JProperty p in ((JObject)t).Properties()) h[p.Name] = Convert(p.Value);
                    return h;
                case JTokenType.Array:
                    ArrayList a = new ArrayList();
                    foreach (JToken c in (JArray)t) a.Add(Convert(c));
                    return a;
                case JTokenType.Integer:
                case JTokenType.Float:
                    return t.Value<double>();
                case JTokenType.Null:
                    return null;
                default:
                    return ((JValue)t).Value;
            }
        }
    }

    public static class MiniJsonExtensions
    {
        public static Hashtable hashtableFromJson(this string json)
        {
            try
            {
                JsonTextReader reader = new JsonTextReader(new System.IO.StringReader(json));
                reader.DateParseHandling = DateParseHandling.None;
                return MiniJSON.Convert(JToken.ReadFrom(reader)) as Hashtable;
            }
            catch (System.Exception)
            {
                return null;
            }
        }
    }
}
