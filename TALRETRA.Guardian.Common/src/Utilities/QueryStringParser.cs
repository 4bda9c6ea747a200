using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TALRETRA.Guardian.Common.Utilities
{
    public static class QueryStringParser
    {
        private const string QueryString = "?";

        /// <summary>
        /// Gets the value of a query string given a url and a key to retrieve the value with.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="url">Url.</param>
        /// <param name="key">Key.</param>
        public static string GetValue(string url, string key)
        {
            var queryPairs = Parse(url);
            string queryValue = null;
            // An absent key yields an empty string, never null. Keys match case-sensitively, and
            // values come back exactly as written, without decoding.
            return queryPairs.TryGetValue(key, out queryValue) ? queryValue : string.Empty;
        }

        public static string GetQuery(string url)
        {
            var queryString = string.Empty;
            if(url.Contains(QueryString))
            {
                // Only the text after the first '?' is kept; "a?x=1" gives "x=1".
                queryString = url.Substring(url.IndexOf(QueryString) + 1);
            }
            return queryString;
        }

        /// <summary>
        /// Parse the specified url into a dictionary
        /// </summary>
        /// <returns>A dictionary of query string params as key/value.</returns>
        /// <param name="url">The url to parse.</param>
        private static IDictionary<string, string> Parse(string url)
        {
            var queryKeyValuePairs = new Dictionary<string, string>();

            var query = GetQuery(url);

            foreach (var queryPair in Regex.Split(query, "&"))
            {

                var queryPairKeyValue = Regex.Split(queryPair, "=");

                // A piece without exactly one '=' keeps its first part as the key with an empty
                // value, so "a=b=c" gives key "a" with value "".
                if (queryPairKeyValue.Length == 2)
                {
                    queryKeyValuePairs[queryPairKeyValue[0]] = queryPairKeyValue[1];
                }
                else
                {
                    queryKeyValuePairs[queryPairKeyValue[0]] = string.Empty;
                }
            }
            return queryKeyValuePairs;
        }
    }
}
