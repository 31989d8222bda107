// Stand-in for SimpleJSON (outside JSON library), handing on to System.Text.Json: JSON.Parse (null for malformed text), node[key] (null when absent), Value, AsInt.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
	public static class JSON
	{
		public static JSONNode Parse (string pText)
		{
			try {
				return new JSONNode (JsonSerializer.Deserialize<JsonElement> (pText));
			} catch (JsonException) {
				return null;
			}
		}
	}

	public class JSONNode
	{
		private readonly JsonElement _element;

		public JSONNode (JsonElement pElement) { _element = pElement; }

		public JSONNode this [string pKey] {
			get {
				JsonElement lChild;
				return _element.ValueKind == JsonValueKind.Object && _element.TryGetProperty (pKey, out lChild) ? new JSONNode (lChild) : null;
			}
		}

		// A string's text, or the raw JSON of anything else (as SimpleJSON's Value of a number).
		public string Value {
			get { return _element.ValueKind == JsonValueKind.String ? _element.GetString () : _element.GetRawText (); }
		}

		// The number in Value, 0 when it is none (as SimpleJSON's AsInt).
		public int AsInt {
			get {
				double lNumber;
				return double.TryParse (Value, NumberStyles.Float, CultureInfo.InvariantCulture, out lNumber) ? (int)lNumber : 0;
			}
		}
	}
}
