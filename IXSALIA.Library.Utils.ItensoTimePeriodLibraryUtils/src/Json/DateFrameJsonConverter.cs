/*
 * Writes any IDateFrame as an object with FirstDate and LastDate properties and reads such an
 * object back into a new DateFrame. Each date is read through ItensoDateJsonConverter, so dates
 * are expected in its Year, Month and Day object form.
 */
using System;
using Itenso.TimePeriod;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.DateInterval;
using Date = Itenso.TimePeriod.Date;
namespace IXSALIA.Library.Utils.ItensoTimePeriodLibraryUtils.Json
{
    public class DateFrameJsonConverter : JsonConverter
    {
         /// <summary>
         /// Claims every type it is asked about.
         /// </summary>
         public override bool CanConvert(Type objectType)
         {
             return true;
         }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.StartObject)
            {   
                JObject jsonObject = JObject.Load(reader);

                // Each date's JSON is turned back into text and parsed separately with
                // ItensoDateJsonConverter; a missing property yields null from Property, so the
                // Value access throws.
                Date firstDate = JsonConvert.DeserializeObject<Date>(jsonObject.Property("FirstDate").Value.ToString(), new ItensoDateJsonConverter());
                Date lastDate = JsonConvert.DeserializeObject<Date>(jsonObject.Property("LastDate").Value.ToString(), new ItensoDateJsonConverter());

                return new DateFrame(firstDate, lastDate);
            }

            // Any other token, including JSON null, is rejected.
            throw new InvalidOperationException();
        
        }     

        

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            
            var dateFrame = value as IDateFrame;

            if (dateFrame != null)
            {
                writer.WriteStartObject();

                writer.WritePropertyName("FirstDate");
                serializer.Serialize(writer, dateFrame.FirstDate);

                writer.WritePropertyName("LastDate");
                serializer.Serialize(writer, dateFrame.LastDate);


                writer.WriteEndObject();
            }
            else
            {
                // A value that is not an IDateFrame, null included, is written as an empty object.
                writer.WriteStartObject();
                writer.WriteEndObject();
            }
        }
    }
}
