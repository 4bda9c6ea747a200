/*
 * Converts a whole access control list to and from a JSON object holding a version number, an
 * owner URN and an array of entries, handing each entry to a shared entry converter. Reading
 * accepts the three keys in any order and rebuilds the list through CreateAclWithoutDefaultAces.
 * Writing always emits version 1, then the owner, then every entry, in that order.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace TALRETRA.Lib.AccessControlList.Serialization.Newtonsoft
{
    public class AccessControlListConverter : JsonConverter<AccessControlList>
    {
        private readonly string _ownerUrnName = new JsonPropertyAttribute("own").PropertyName;
        private readonly string _versionNumberName = new JsonPropertyAttribute("vn").PropertyName;
        private readonly string _accessControlEntriesName = new JsonPropertyAttribute("ace").PropertyName;
        private static readonly JsonConverter<AccessControlEntry> _entryConverter = new AccessControlEntryConverter();

        public override AccessControlList ReadJson(JsonReader reader, Type objectType, AccessControlList existingValue,
            bool hasExistingValue, JsonSerializer serializer)
        {
            // A JSON null yields a null list instead of an object with a null owner.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            string ownerId = null;
            uint versionNumber = 0;
            List<AccessControlEntry> accessControlEntries = null;
            void ProcessProperty()
            {

                if (reader.Value.ToString() == _versionNumberName)
                {
                    // A JSON null version falls back to 1, and a negative number makes
                    // Convert.ToUInt32 throw OverflowException.
                    versionNumber = Convert.ToUInt32(reader.ReadAsInt32() ?? 1);
                    return;

                }

                if (reader.Value.ToString() == _ownerUrnName)
                {
                    ownerId = reader.ReadAsString();
                    return;

                }

                if (reader.Value.ToString() == _accessControlEntriesName)
                {
                    // ProcessEntryArray advances the shared reader past the whole array, so the
                    // outer loop resumes after its EndArray.
                    accessControlEntries = ProcessEntryArray(reader, serializer);
                }
            }

            do
            {
                if (reader.TokenType == JsonToken.PropertyName)
                {
                    ProcessProperty();
                }

            } while (reader.Read() && reader.TokenType != JsonToken.EndObject);

            // Absent keys reach here as a null owner URN or a null entry list.
            return AccessControlList.CreateAclWithoutDefaultAces(new Owner(ownerId), accessControlEntries);
        }

        public override void WriteJson(JsonWriter writer, AccessControlList value, JsonSerializer serializer)
        {
            writer.WriteStartObject();
            writer.WritePropertyName(_versionNumberName);
            writer.WriteValue(1u);

            writer.WritePropertyName(_ownerUrnName);
            writer.WriteValue(value.Owner.Urn);

            writer.WritePropertyName(_accessControlEntriesName);

            writer.WriteStartArray();
            foreach (var ace in value.AccessControlEntries)
            {
                _entryConverter.WriteJson(writer, ace, serializer);
            }

            writer.WriteEndArray();

            writer.WriteEndObject();
        }

        /// <summary>
        /// Called with the reader on the array's property name: reading moves it to StartArray and
        /// then to each StartObject, which the entry converter consumes up to its EndObject, and
        /// the loop ends on EndArray. An empty array returns an empty list.
        /// </summary>
        private List<AccessControlEntry> ProcessEntryArray(JsonReader reader, JsonSerializer options)
        {
            var entries = new List<AccessControlEntry>();
            do
            {
                if (reader.TokenType == JsonToken.StartObject)
                {
                    entries.Add(_entryConverter.ReadJson(reader, typeof(AccessControlEntry), null, false, options));
                }
            } while (reader.Read() && reader.TokenType != JsonToken.EndArray);

            return entries;
        }
    }
}
