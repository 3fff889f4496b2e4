using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace IXSALIA.TMWeb.TMWebModel.Converter {
    /// <summary>
    /// Writes a dictionary as a JSON array of key/value pairs, which also allows keys that are not
    /// strings; reading turns that array back into a dictionary.
    /// </summary>
    public class DictionaryJsonConverter<TKey, TValue> : JsonConverter {
        /// <summary>
        /// Writes the JSON representation of the object.
        /// </summary>
        /// <param name="writer">The <see cref="JsonWriter"/> to write to.</param><param name="value">The value.</param><param name="serializer">The calling serializer.</param>
        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) {
            // A value that is not an IDictionary<TKey, TValue>, including null, goes to the
            // empty-object branch below.
            var dict = value as IDictionary<TKey, TValue>;

            if (dict != null) {
                // Each entry is written as one array element in the dictionary's enumeration
                // order.
                writer.WriteStartArray();

                foreach (var keyValuePair in dict) {
                    // The serializer writes each KeyValuePair itself, so keys and values use its
                    // settings and converters.
                    serializer.Serialize(writer, keyValuePair);
                }

                writer.WriteEndArray();
            } else {
                // Writes {} rather than null, so a missing dictionary still produces an object
                // token.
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
            // Only an array is read as content; every other token yields an empty dictionary
            // below.
            if (reader.TokenType == JsonToken.StartArray) {
                JArray a = JArray.Load(reader);

                List<KeyValuePair<TKey, TValue>> list = new List<KeyValuePair<TKey, TValue>>();
                // Deserialized into a list first, because a list accepts the same key more than
                // once.
                serializer.Populate(a.CreateReader(), list);

                Dictionary<TKey, TValue> dict = new Dictionary<TKey, TValue>();

                foreach (KeyValuePair<TKey, TValue> kvp in list) {
                    // On duplicate keys the first occurrence wins and later ones are dropped,
                    // instead of Add throwing.
                    if (dict.ContainsKey(kvp.Key) == false) {
                        dict.Add(kvp.Key, kvp.Value);
                    }
                }

                return dict;
            }

            // Any non-array token, including null or the {} written for a missing dictionary,
            // reads back as an empty dictionary.
            return new Dictionary<TKey, TValue>();
        }

        /// <summary>
        /// Determines whether this instance can convert the specified object type.
        /// </summary>
        /// <param name="objectType">Type of the object.</param>
        /// <returns>
        /// 	<c>true</c> if this instance can convert the specified object type; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanConvert(Type objectType) {
            // Matches any type assignable to IDictionary<TKey, TValue>, but ReadJson always
            // returns a plain Dictionary<TKey, TValue>.
            return typeof(IDictionary<TKey, TValue>).IsAssignableFrom(objectType);
        }
    }
}
