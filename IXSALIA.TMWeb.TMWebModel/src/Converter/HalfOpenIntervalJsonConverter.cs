using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.TimeInterval;
using Itenso.TimePeriod;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Converter {
    /// <summary>
    /// Writes an ITimeFrame as an object with Start and End, and reads it back as a TimeFrame with
    /// open edges.
    /// </summary>
    public class HalfOpenIntervalJsonConverter : JsonConverter {
        /// <summary>
        /// Writes the JSON representation of the object.
        /// </summary>
        /// <param name="writer">The <see cref="JsonWriter"/> to write to.</param><param name="value">The value.</param><param name="serializer">The calling serializer.</param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            // Any value that is not an ITimeFrame, including null, is written as an empty object.
            ITimeFrame halfOpenInterval = value as ITimeFrame;

            if (halfOpenInterval != null) {
                writer.WriteStartObject();

                writer.WritePropertyName(@"Start");
                // The serializer formats Start and End, so ReadJson has to parse whatever date
                // format those settings produce.
                serializer.Serialize(writer, halfOpenInterval.Start);

                writer.WritePropertyName(@"End");
                serializer.Serialize(writer, halfOpenInterval.End);

                writer.WriteEndObject();
            } else {
                // Produces {} with no Start or End.
                writer.WriteStartObject();
                writer.WriteEndObject();
            }
        }

        /// <summary>
        /// Reads the JSON representation of the object.
        /// </summary>
        /// <param name="reader">The <see cref="JsonReader"/> to read from.</param><param name="objectType">Type of the object.</param><param name="existingValue">The existing value of object being read.</param><param name="serializer">The calling serializer.</param>
        /// <returns>
        /// The object value.
        /// </returns>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) {
            // A null token reads as null; any other token that is not an object throws
            // InvalidOperationException below.
            if (reader.TokenType == JsonToken.Null) {
                return null;
            }

            if (reader.TokenType == JsonToken.StartObject) {
                JObject jsonObject = JObject.Load(reader);

                // Both properties are required; a missing one makes Property return null and
                // dereferencing it throws, so the {} written for a non-ITimeFrame cannot be read
                // back. Parsing uses the current culture.
                DateTime start = DateTime.Parse(jsonObject.Property(@"Start").Value.ToString());
                DateTime end = DateTime.Parse(jsonObject.Property(@"End").Value.ToString());

                // Always built with IntervalEdge.Open, whatever edge the written frame had.
                return new TimeFrame(start, end, IntervalEdge.Open);
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// Determines whether this instance can convert the specified object type.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns>
        /// 	<c>true</c> if this instance can convert the specified object type; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanConvert(Type objectType) {
            // Claims every type, so it is only usable when attached directly to a member, not
            // added to a serializer's converter list.
            return true;
        }
    }
}
