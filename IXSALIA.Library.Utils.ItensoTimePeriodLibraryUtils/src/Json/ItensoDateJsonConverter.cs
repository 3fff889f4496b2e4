/*
 * Converts an Itenso Date to and from a JSON object with Year, Month and Day properties. Writing
 * serializes Month through the YearMonth enum, while reading parses every property's text as an
 * integer, so reading succeeds only when the month was written as a number.
 */
using System;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using Itenso.TimePeriod;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

using Date = Itenso.TimePeriod.Date;

namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Json
{
    public class ItensoDateJsonConverter : JsonConverter
    {
        public ItensoDateJsonConverter()
        {
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            
            // The cast throws when value is not a Date.
            var date = (Date)value;
            writer.WriteStartObject();
            writer.WritePropertyName("Year");
            serializer.Serialize(writer, date.Year);
            writer.WritePropertyName("Month");
            serializer.Serialize(writer, (YearMonth)date.Month);
            writer.WritePropertyName("Day");
            serializer.Serialize(writer, date.Day);
            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.StartObject)
            {
                JObject jsonObject = JObject.Load(reader);

                // A missing property becomes 0, and that 0 is passed on to the Date constructor;
                // non-numeric text makes int.Parse throw FormatException.
                int calendarYear = int.Parse(jsonObject.Property("Year")?.Value.ToString() ?? "0");
                int calendarMonth = int.Parse(jsonObject.Property("Month")?.Value.ToString() ?? "0");
                int calendarDay = int.Parse(jsonObject.Property("Day")?.Value.ToString() ?? "0");
                
                return new Date(calendarYear, calendarMonth, calendarDay);
            }
            throw new JsonSerializationException($"{objectType} could not be parsed.");

        }

        public override bool CanConvert(Type objectType)
        {
            return typeof(Date).IsAssignableFrom(objectType);
        }
    }
}
