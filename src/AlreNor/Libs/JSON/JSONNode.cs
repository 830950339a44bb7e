/*
 * Wraps a Newtonsoft.Json token behind a small node interface. Parse reads text, the indexer walks
 * object keys, AsObject narrows to an object, and Value or ToString return text.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlreNor.Libs.JSON
{
    /// <summary>
    /// A parsed JSON value, handed on to Newtonsoft.Json.
    /// </summary>
    public class JSONNode
    {
        protected readonly JToken token;

        public JSONNode(JToken token)
        {
            this.token = token;
        }

        public static JSONNode Parse(string text)
        {
            return new JSONNode(JToken.Parse(text));
        }

        /// <summary>
        /// Arrays and scalars give null rather than throwing.
        /// </summary>
        public JSONObject AsObject => token is JObject o ? new JSONObject(o) : null;

        /// <summary>
        /// A missing key gives null instead of an empty node.
        /// </summary>
        public JSONNode this[string key] => token[key] == null ? null : new JSONNode(token[key]);

        /// <summary>
        /// Scalars come out bare and culture-invariant: a string without quotes, and 1.5 as "1.5".
        /// Objects and arrays come out as compact JSON.
        /// </summary>
        public string Value => token is JValue v ? v.ToString(System.Globalization.CultureInfo.InvariantCulture) : token.ToString(Formatting.None);

        public override string ToString()
        {
            return token.ToString(Formatting.None);
        }
    }

    public class JSONObject : JSONNode
    {
        public JSONObject(JObject token) : base(token)
        {
        }
    }
}
