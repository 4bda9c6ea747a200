using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace TALRETRA.IdentityManager.Types
{
    /// <summary>
    /// Generic collection object that represents data as an array of objects.
    /// </summary>
    [Serializable]
    public class DataCollection<T>
    {
        /// <summary>
        /// An array of returned objects
        /// </summary>
        [JsonProperty("data", Required = Required.Always)]
        public IList<T> Data { get; set; } = new List<T>();
    }
}
