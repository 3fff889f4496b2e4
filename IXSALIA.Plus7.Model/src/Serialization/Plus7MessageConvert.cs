/*
 * Turns messages into JSON text or UTF-8 bytes and back again. Serialization uses Json.NET's
 * default settings, which write the Opcode property along with the other public properties.
 * Deserialization passes the text through Plus7MessageDtoJsonConverter, which reads that Opcode to
 * pick the concrete type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;

namespace IXSALIA.Plus7.Model.Serialization
{
    public static class Plus7MessageConvert
    {
        public static readonly Encoding Encoding = Encoding.UTF8;
        private static readonly Plus7MessageDtoJsonConverter plus7MessageDtoJsonConverter = new Plus7MessageDtoJsonConverter();

        public static string SerializeToString(Plus7MessageDto message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            return JsonConvert.SerializeObject(message);
        }

        public static IEnumerable<byte> Serialize(Plus7MessageDto message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }

            var messageAsString = SerializeToString(message);
            // Uses the same UTF-8 encoding that Deserialize decodes with, so a round trip keeps
            // non-ASCII names intact.
            return Encoding.GetBytes(messageAsString);
        }

        public static Plus7MessageDto Deserialize(IEnumerable<byte> messageAsBytes)
        {
            if (messageAsBytes == null)
            {
                throw new ArgumentNullException(nameof(messageAsBytes));
            }

            return DeserializeFromString(Encoding.GetString(messageAsBytes.ToArray()));
        }

        public static Plus7MessageDto DeserializeFromString(string messageAsString)
        {
            if (messageAsString == null)
            {
                throw new ArgumentNullException(nameof(messageAsString));
            }

            // The converter is passed explicitly because Json.NET cannot create the abstract base
            // type on its own.
            return JsonConvert.DeserializeObject<Plus7MessageDto>(messageAsString, plus7MessageDtoJsonConverter);
        }
    }
}
