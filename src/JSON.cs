using System.Collections;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// JSON text to and from plain values: objects decode to Hashtable, arrays to ArrayList, whole
/// numbers to int (long when too big for int), other numbers to double.
/// </summary>
public static class JSON
{
    public static string JsonEncode(object json)
    {
        return JsonConvert.SerializeObject(json);
    }

    /// <summary>
    /// Returns null when the text is not valid JSON.
    /// </summary>
    public static object JsonDecode(string json)
    {
        try
        {
            using (JsonTextReader reader = new JsonTextReader(new StringReader(json)))
            {
                reader.DateParseHandling = DateParseHandling.None;
                return ToValue(JToken.ReadFrom(reader));
            }
        }
        catch (JsonReaderException)
        {
            return null;
        }
    }

    private static object ToValue(JToken token)
    {
        switch (token.Type)
        {
            case JTokenType.Object:
                Hashtable table = new Hashtable();
                foreach (JProperty property in ((JObject)token).Properties())
                {
                    table[property.Name] = ToValue(property.Value);
                }
                return table;
            case JTokenType.Array:
                ArrayList list = new ArrayList();
                foreach (JToken item in (JArray)token)
                {
                    list.Add(ToValue(item));
                }
                return list;
            case JTokenType.Integer:
                long number = token.Value<long>();
                if (number >= int.MinValue && number <= int.MaxValue)
                {
                    return (int)number;
                }
                return number;
            case JTokenType.Float:
                return token.Value<double>();
            case JTokenType.Null:
                return null;
            default:
                return ((JValue)token).Value;
        }
    }
}
