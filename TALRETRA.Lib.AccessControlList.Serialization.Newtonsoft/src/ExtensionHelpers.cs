/*
 * Registers the list converter on serializer settings and returns the same settings, so calls can
 * be chained.
 */
using Newtonsoft.Json;

namespace TALRETRA.Lib.AccessControlList.Serialization.Newtonsoft
{
    public static class ExtensionHelpers
    {
        public static JsonSerializerSettings CreateJsonAclConverters(this JsonSerializerSettings jsonSerializerOptions)
        {
            jsonSerializerOptions.Converters.Add(new AccessControlListConverter());

            return jsonSerializerOptions;
        }
    }
}
