using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using TALRETRA.Guardian.Common.Attributes;
using TALRETRA.Guardian.Common.Settings;

namespace TALRETRA.Guardian.Common.Extensions
{
    public static class ObjectExtensions
    {
        private const string XamarinProfilePrefix = "profile.";
        /// <summary>
        /// Converts object properties and the entries of dictionary properties to a dictionary
        /// Uses DisplayNameAttribute name if supplied, otherwise uses the property name as an identifier for Azure authentication (Xamarin.Auth limitation)
        /// </summary>
        public static IDictionary<string, string> ToPropertyDictionary(this object source)
        {
            return source.GetType().GetRuntimeProperties().SelectMany(i =>
            {
                var displayName = i.GetCustomAttribute<DisplayNameAttribute>()?.Name ?? i.Name;
                if (i.PropertyType == typeof(Dictionary<string, string>))
                {
                    //FlightSettings.VehicleInfoSettings dictionary property needs to be uniquely converted
                    //https://stackoverflow.com/questions/18673296/c-sharp-serializing-class-with-dictionary-property
                    var dictionary = (Dictionary<string, string>?) i.GetValue(source);
                    // Each entry becomes its own key, for example "profile.Name.Key". A null
                    // dictionary contributes no entries.
                    return dictionary?.Select(kvp => new KeyValuePair<string, string>(XamarinProfilePrefix + displayName + "." + kvp.Key, kvp.Value)).ToList() ?? new List<KeyValuePair<string, string>>();
                }
                return new List<KeyValuePair<string, string>> {
                    new KeyValuePair<string, string>(XamarinProfilePrefix + displayName, i.GetValue(source)?.ToString())
                };
            }).ToDictionary(i => i.Key, i => i.Value);
        }
       
    }
}
