/*
 * Converts one access control entry to and from a JSON object with a principal key and a
 * permission key. Reading scans property names until the object closes, and writing emits both
 * keys in a fixed order using the same name fields.
 */
using System;
using Newtonsoft.Json;

namespace TALRETRA.Lib.AccessControlList.Serialization.Newtonsoft
{
    public class AccessControlEntryConverter : JsonConverter<AccessControlEntry>
    {
        /// <summary>
        /// PropertyName simply returns the string passed in, so these are the literal keys used by
        /// both reading and writing.
        /// </summary>
        private readonly string _principalUrnName = new JsonPropertyAttribute("princ").PropertyName;
        private readonly string _permissionUrn = new JsonPropertyAttribute("perm").PropertyName;

        public override AccessControlEntry ReadJson(JsonReader reader, Type objectType, AccessControlEntry existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            string principalUrn = null;
            string permissionUrn = null;

            void ProcessProperty()
            {

                if (reader.Value.ToString() == _principalUrnName)
                {
                    principalUrn = reader.ReadAsString();
                    return;
                }

                if (reader.Value.ToString() == _permissionUrn)
                {
                    permissionUrn = reader.ReadAsString();
                }
            }

            // Starts at the current token, usually StartObject, and ends on the entry's EndObject;
            // keys may come in any order, and a missing key leaves its value null.
            do
            {
                if (reader.TokenType == JsonToken.PropertyName)
                {
                    ProcessProperty();
                }

            } while (reader.Read() && reader.TokenType != JsonToken.EndObject);
            // The constructor takes permission first, the reverse of the written key order.
            return new AccessControlEntry(permissionUrn, principalUrn);
        }

        public override void WriteJson(JsonWriter writer, AccessControlEntry value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName(_principalUrnName);
            writer.WriteValue(value.Principal);
            writer.WritePropertyName(_permissionUrn);
            writer.WriteValue(value.Permission);
            writer.WriteEndObject();
        }
    }
}
