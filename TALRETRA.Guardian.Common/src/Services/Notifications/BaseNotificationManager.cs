/*
 * Base for platform notification managers that adds a shared duplicate check over notification
 * data. A payload is matched by instruction id, by whether anything observes instruction updates,
 * or by a hash of all its key/value pairs. Nothing in this class removes entries from its two
 * maps, so a key stays seen for the object's lifetime.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using TALRETRA.Guardian.Common.Services.Instructions;

namespace TALRETRA.Guardian.Common.Services.Notifications
{
    public abstract class BaseNotificationManager : INotificationManager
    {
        private readonly ConcurrentDictionary<int, IDictionary<string, string>> _seenHashes = new ConcurrentDictionary<int, IDictionary<string, string>>();
        private readonly ConcurrentDictionary<string, IDictionary<string, string>> _seenInstructions = new ConcurrentDictionary<string, IDictionary<string, string>>();

        public abstract void Initialize(Type mainActivity);
        public abstract void ScheduleNotification(string title, string message, IDictionary<string, string> additionalData, DateTime? notifyTime = null);
        public abstract void GetPermissionForPostNotifications();

        /// <summary>
        /// Returns true when the payload counts as a duplicate. TryAdd fails for a key already
        /// present, so the first payload with a given instructionId returns false and every later
        /// one returns true.
        /// </summary>
        public bool Deduped(IDictionary<string, string> data, ConcurrentDictionary<string, IDictionary<string, string>> overrideInstructionDictionary = null)
        {
            var seenInstructionsCollection = _seenInstructions;
            if (overrideInstructionDictionary != null)
            {
                //this overload is used for testing
                seenInstructionsCollection = overrideInstructionDictionary;
            }

            if (data.TryGetValue("instructionId", out var instructionId) && !string.IsNullOrEmpty(instructionId))
            {
                var hasSeen = seenInstructionsCollection.TryAdd(instructionId, data) == false;
                return hasSeen;
            }

            // Instruction alerts are never stored; they count as handled while anything subscribes
            // to InstructionsUpdated.
            if (data.TryGetValue("alertId", out var alertId) && alertId == "Instruction")
            {
                return FlightInstructionService.Instance.InstructionsUpdated.HasObservers;
            }

            // Pairs are joined in the dictionary's enumeration order, so the same pairs in another
            // order give another hash and are not matched, and distinct payloads whose hashes
            // collide are treated as the same.
            var hash = String.Join(Environment.NewLine, data.Select(x => x.Key + ":" + x.Value)).GetHashCode();
            var deduped = _seenHashes.TryAdd(hash, data) == false;
            return deduped;
        }
    }
}
