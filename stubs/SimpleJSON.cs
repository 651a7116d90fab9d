// Stand-in for SimpleJSON, handing on to System.Text.Json.
using System.Text.Json;

namespace SimpleJSON
{
	/// <summary>
	/// A parsed value; a missing key gives an empty node.
	/// </summary>
	public class JSONNode
	{
		JsonElement element;

		public JSONNode(JsonElement element)
		{
			this.element = element;
		}

		public JSONNode this[string key]
		{
			get
			{
				JsonElement value = default;
				if (element.ValueKind == JsonValueKind.Object) element.TryGetProperty(key, out value);
				return new JSONNode(value);
			}
		}

		public bool AsBool { get { return element.ValueKind == JsonValueKind.True; } }
	}

	/// <summary>
	/// Parses JSON text.
	/// </summary>
	public static class JSON
	{
		public static JSONNode Parse(string text)
		{
			return new JSONNode(JsonDocument.Parse(text).RootElement);
		}
	}
}
