// Stand-in for the Jayrock JSON library (not served by NuGet): the few members the Event library
// calls, written from its callers. Parsing and writing are handed to Newtonsoft.Json.
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;

namespace Jayrock.Json
{
    /// <summary>A parsed JSON array; ToString gives its JSON text back.</summary>
    public class JsonArray : ArrayList
    {
        public int Length
        {
            get { return Count; }
        }

        public override string ToString()
        {
            return Conversion.JsonConvert.ExportToString(this);
        }
    }

    /// <summary>A parsed JSON object; reading a missing member throws; ToString gives its JSON text back.</summary>
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString()
        {
            return Conversion.JsonConvert.ExportToString(this);
        }
    }
}

namespace Jayrock.Json.Conversion
{
    public static class JsonConvert
    {
        public static string ExportToString(object vValue)
        {
            return Newtonsoft.Json.JsonConvert.SerializeObject(vValue);
        }

        /// <summary>Objects come back as JsonObject, arrays as JsonArray, the rest as plain values.</summary>
        public static object Import(string vText)
        {
            return FromToken(JToken.Parse(vText));
        }

        public static T Import<T>(string vText)
        {
            return (T)Import(vText);
        }

        private static object FromToken(JToken vToken)
        {
            if (vToken is JObject)
            {
                JsonObject oObject = new JsonObject();
                foreach (JProperty oMember in ((JObject)vToken).Properties())
                {
                    oObject[oMember.Name] = FromToken(oMember.Value);
                }
                return oObject;
            }
            if (vToken is JArray)
            {
                JsonArray oArray = new JsonArray();
                foreach (JToken oItem in (JArray)vToken)
                {
                    oArray.Add(FromToken(oItem));
                }
                return oArray;
            }
            return ((JValue)vToken).Value;
        }
    }
}
