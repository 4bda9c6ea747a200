using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using NodaTime;
using NodaTime.Serialization.JsonNet;
using Refit;

namespace TALRETRA.Guardian.Common.Services
{
    /// <summary>
    /// Builds Refit clients on the signed-in user's HTTP client, for a base URL taken from the
    /// current environment at each call. Bodies go through Newtonsoft.Json like the app's other
    /// services, with NodaTime and NetTopologySuite geometries handled.
    /// </summary>
    public static class RefitClientFactory
    {
        public static readonly JsonSerializerSettings SerializerSettings = CreateSerializerSettings();

        private static readonly RefitSettings RefitSettings = new RefitSettings(new NewtonsoftJsonContentSerializer(SerializerSettings));

        public static T ForUser<T>(string baseUrl)
        {
            var httpClient = HttpClientFactory.Instance.GetUserAuthenticatedHttpClient();
            httpClient.BaseAddress = new Uri(baseUrl);
            return RestService.For<T>(httpClient, RefitSettings);
        }

        private static JsonSerializerSettings CreateSerializerSettings()
        {
            var settings = new JsonSerializerSettings
            {
                // Feature properties and registration ids are dictionaries whose keys are data,
                // so only member names are camel-cased.
                ContractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new CamelCaseNamingStrategy { ProcessDictionaryKeys = false }
                },
                NullValueHandling = NullValueHandling.Ignore
            };
            settings.Converters.Add(new StringEnumConverter());
            settings.Converters.Add(new NetTopologySuite.IO.Converters.GeometryConverter());
            settings.ConfigureForNodaTime(DateTimeZoneProviders.Tzdb);
            return settings;
        }
    }
}
