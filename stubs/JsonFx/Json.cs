// Stands in for JsonFx (JsonFx.Json.JsonWriter / JsonReader), handing on to System.Text.Json.
using System;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Text.Json.Serialization.Metadata;

namespace JsonFx.Json
{
	/// <summary>
	/// The settings both sides share: public fields and public read/write properties (as JsonFx writes
	/// them; get-only properties such as Vector3.normalized are left out), enums by name, non-ASCII text
	/// kept as it is.
	/// </summary>
	internal static class JsonFxSettings
	{
		internal static readonly JsonSerializerOptions Options = Create();

		static JsonSerializerOptions Create()
		{
			var resolver = new DefaultJsonTypeInfoResolver();
			resolver.Modifiers.Add(OnlyReadWriteMembers);

			var options = new JsonSerializerOptions
			{
				IncludeFields = true,
				TypeInfoResolver = resolver,
				Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
				NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals,
			};
			options.Converters.Add(new JsonStringEnumConverter());
			return options;
		}

		static void OnlyReadWriteMembers(JsonTypeInfo info)
		{
			if (info.Kind != JsonTypeInfoKind.Object) return;
			for (int i = info.Properties.Count - 1; i >= 0; i--)
			{
				JsonPropertyInfo property = info.Properties[i];
				if (property.Get == null || property.Set == null)
				{
					info.Properties.RemoveAt(i);
				}
			}
		}
	}

	public class JsonWriter
	{
		/// <summary>Writes <paramref name="value"/> (its runtime type) as JSON text; null gives "null".</summary>
		public static string Serialize(object value)
		{
			if (value == null) return "null";
			return JsonSerializer.Serialize(value, value.GetType(), JsonFxSettings.Options);
		}
	}

	public class JsonReader
	{
		/// <summary>Reads JSON text into a new T; empty text gives default(T).</summary>
		public static T Deserialize<T>(string value)
		{
			if (string.IsNullOrWhiteSpace(value)) return default(T);
			return JsonSerializer.Deserialize<T>(value, JsonFxSettings.Options);
		}
	}
}
