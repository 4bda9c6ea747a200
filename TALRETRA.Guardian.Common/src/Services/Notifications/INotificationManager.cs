/*
 * Contract for local notifications: initialize with an activity type, detect duplicates, schedule
 * a notification and ask for permission to post.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace TALRETRA.Guardian.Common.Services.Notifications;

public interface INotificationManager
{
    void Initialize(Type mainActivity);
    bool Deduped(IDictionary<string, string> data, ConcurrentDictionary<string, IDictionary<string, string>> overrideInstructionDictionary = null);
    void ScheduleNotification(string title, string message, IDictionary<string, string> additionalData, DateTime? notifyTime = null);
    void GetPermissionForPostNotifications();
}
