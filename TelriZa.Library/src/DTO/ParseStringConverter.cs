/*
 * ParseStringConverter is a Json.NET converter for long and long? values that travel as JSON
 * strings. Reading parses the string into a number, and writing emits the number back as a string,
 * so "42" round-trips as 42 and back to "42".
 */
using System;
using Newtonsoft.Json;

namespace TelriZa.Library.DTO
{
    internal class ParseStringConverter : JsonConverter
    {
        public override bool CanConvert(Type t) => t == typeof(long) || t == typeof(long?);

        /// <summary>
        /// A JSON null returns null. Otherwise the token is read as a string and parsed. Parsing
        /// "42" gives 42, while an unparsable "abc" returns 0, since TryParse sets its out value to
        /// 0 on failure.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type t, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null) return null;
            var value = serializer.Deserialize<string>(reader);
            long l;
            if (long.TryParse(value, out l))
            {
                return l;
            }
            return l;
        }

        public override void WriteJson(JsonWriter writer, object untypedValue, JsonSerializer serializer)
        {
            if (untypedValue == null)
            {
                serializer.Serialize(writer, null);
                return;
            }
            // Non-null values are unboxed as long and written as their decimal string, so 42 is
            // written as "42".
            var value = (long)untypedValue;
            serializer.Serialize(writer, value.ToString());
            return;
        }

        /// <summary>
        /// A shared instance that callers can pass to serializer settings. The attribute usage
        /// elsewhere creates its own instances instead.
        /// </summary>
        public static readonly ParseStringConverter Singleton = new ParseStringConverter();
    }
}
