// Stand-in for SimpleJSON: nodes read through Newtonsoft.Json's JToken.
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SimpleJSON {
	public static class JSON {
		public static JSONNode Parse(string aJSON) {
			// Strings stay as written: no dates are read out of them.
			return new JSONNode(JsonConvert.DeserializeObject<JToken>(aJSON, new JsonSerializerSettings { DateParseHandling = DateParseHandling.None }));
		}
	}

	/// <summary>
	/// A missing key or index gives a node with no token: its string is null and its Count is 0.
	/// </summary>
	public class JSONNode {
		protected readonly JToken token;

		public JSONNode(JToken token) {
			this.token = token;
		}

		public JSONNode this[string aKey] {
			get { return new JSONNode((this.token as JObject)?[aKey]); }
		}

		public JSONNode this[int aIndex] {
			get {
				JArray array = this.token as JArray;
				return new JSONNode(array != null && aIndex >= 0 && aIndex < array.Count ? array[aIndex] : null);
			}
		}

		public int Count {
			get { return this.token is JContainer container ? container.Count : 0; }
		}

		/// <summary>
		/// A missing node reads as an empty array; a node that holds something else is not one.
		/// </summary>
		public JSONArray AsArray {
			get {
				if (this.token == null) {
					return new JSONArray(new JArray());
				}
				return this.token is JArray ? new JSONArray(this.token) : null;
			}
		}

		/// <summary>
		/// Numbers and bools give their plain invariant text, e.g. "1250", "0.5", "True".
		/// </summary>
		public static implicit operator string(JSONNode d) {
			return (d?.token as JValue)?.ToString(CultureInfo.InvariantCulture);
		}
	}

	public class JSONArray : JSONNode {
		public JSONArray(JToken token) : base(token) {
		}
	}
}
