using System;
using Itenso.TimePeriod;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Converter {
    /// <summary>
    /// Writes an Itenso Time as its parts plus Duration, and reads it back from Hour, Minute,
    /// Second and Millisecond only.
    /// </summary>
    public class TimeJsonConverter : JsonConverter {
        /// <summary>
        /// Writes the JSON representation of the object.
        /// </summary>
        /// <param name="writer">The <see cref="JsonWriter"/> to write to.</param><param name="value">The value.</param><param name="serializer">The calling serializer.</param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            // Direct cast: a null or non-Time value throws here rather than being written as
            // empty.
            Time time = (Time) value;

            writer.WriteStartObject();

            writer.WritePropertyName(@"Hour");
            // Whole hours from the total duration, so values of a day or more stay intact; e.g.
            // 25:30 writes Hour 25, Minute 30.
            serializer.Serialize(writer, (int) time.TotalHours);

            writer.WritePropertyName(@"Minute");
            serializer.Serialize(writer, time.Minute);

            writer.WritePropertyName(@"Second");
            serializer.Serialize(writer, time.Second);

            writer.WritePropertyName(@"Millisecond");
            serializer.Serialize(writer, time.Millisecond);

            writer.WritePropertyName(@"Duration");
            // Written for consumers only; ReadJson ignores Duration.
            serializer.Serialize(writer, time.Duration);

            writer.WriteEndObject();
        }

        /// <summary>
        /// Reads the JSON representation of the object.
        /// </summary>
        /// <param name="reader">The <see cref="JsonReader"/> to read from.</param><param name="objectType">Type of the object.</param><param name="existingValue">The existing value of object being read.</param><param name="serializer">The calling serializer.</param>
        /// <returns>
        /// The object value.
        /// </returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // Any token other than an object throws JsonSerializationException below.
            if (reader.TokenType == JsonToken.StartObject) {
                JObject jsonObject = JObject.Load(reader);

                // A missing part counts as 0, e.g. {"Hour":8} reads as 08:00:00.000; a present but
                // non-integer value makes int.Parse throw.
                int hour = int.Parse(jsonObject.Property(@"Hour")?.Value.ToString() ?? "0");
                int minute = int.Parse(jsonObject.Property(@"Minute")?.Value.ToString() ?? "0");
                int second = int.Parse(jsonObject.Property(@"Second")?.Value.ToString() ?? "0");
                int millisecond = int.Parse(jsonObject.Property(@"Millisecond")?.Value.ToString() ?? "0");

                // Hour can exceed 23 here because WriteJson writes total hours.
                return new Time(hour, minute, second, millisecond);
            }

            throw new JsonSerializationException(string.Format("{0} could not be parsed.", objectType));
        }

        /// <summary>
        /// Determines whether this instance can convert the specified object type.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns>
        /// 	<c>true</c> if this instance can convert the specified object type; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanConvert(Type objectType) {
            // Matches Time and any type assignable to it.
            return typeof(Time).IsAssignableFrom(objectType);
        }
    }
}
