// Stands in for the SimpleJSON parser, over System.Text.Json: a missing key reads as an empty node that equals null.
using System.Text.Json;

namespace SimpleJSON
{
	public class JSON
	{
		public static JSONNode Parse(string aJSON)
		{
			using (JsonDocument doc = JsonDocument.Parse(aJSON))
			{
				return new JSONNode(doc.RootElement.Clone());
			}
		}
	}

	public class JSONNode
	{
		private JsonElement m_Element;

		internal JSONNode(JsonElement element)
		{
			m_Element = element;
		}

		/// <summary>
		/// Read-only in this stub, unlike SimpleJSON, whose key indexer can also be assigned to add
		/// or replace a child.
		/// </summary>
		public JSONNode this[string aKey]
		{
			get
			{
				JsonElement child;
				if (m_Element.ValueKind == JsonValueKind.Object && m_Element.TryGetProperty(aKey, out child))
				{
					return new JSONNode(child);
				}
				return new JSONNode(default(JsonElement));
			}
		}

		public string Value
		{
			get
			{
				switch (m_Element.ValueKind)
				{
					case JsonValueKind.String: return m_Element.GetString();
					case JsonValueKind.Number: return m_Element.GetRawText();
					case JsonValueKind.True: return "true";
					case JsonValueKind.False: return "false";
					default: return string.Empty;
				}
			}
		}

		public bool AsBool
		{
			get
			{
				bool v;
				if (bool.TryParse(Value, out v))
				{
					return v;
				}
				return !string.IsNullOrEmpty(Value);
			}
		}

		public static implicit operator string(JSONNode d)
		{
			return (d == null) ? null : d.Value;
		}

		// A missing key (an undefined element) and a JSON null both equal null.
		public static bool operator ==(JSONNode a, object b)
		{
			if (b == null)
			{
				return ReferenceEquals(a, null) || a.m_Element.ValueKind == JsonValueKind.Undefined || a.m_Element.ValueKind == JsonValueKind.Null;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(JSONNode a, object b)
		{
			return !(a == b);
		}

		public override bool Equals(object obj)
		{
			return this == obj;
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}
	}
}
