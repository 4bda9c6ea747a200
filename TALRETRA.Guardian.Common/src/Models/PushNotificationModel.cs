/*
 * A push notification payload with a message, a subscription id and extra key-value data, which
 * starts as an empty dictionary.
 */
using System.Collections.Generic;

namespace TALRETRA.Guardian.Common.Models
{
    public class PushNotificationModel
    {
        public string Message { get; set; }

        public string AlertSubscriptionId { get; set; }

        public IDictionary<string, string> AdditionalData { get; set; } = new Dictionary<string, string>();
    }

    public static class PushNotificationModelExtensions
    {
        public static bool IsFlightRequiresCompletionReminder(this IDictionary<string, string> additionalData)
        {
            // True only for a non-null dictionary whose "action" value equals
            // "flightRequiresCompletion" exactly, including case; how the key is matched follows
            // the dictionary's own comparer.
            return additionalData != null && additionalData
                .TryGetValue("action", out string action) && action == "flightRequiresCompletion";
        }

    }
}
