// Stand-in for Firebase (Firebase.Iid, Firebase.Messaging; not on this machine, and no push service to reach): only the members this app calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.OS;
using Android.StandIn;

namespace Firebase.Iid
{
    public interface IInstanceIdResult
    {
        string Id { get; }
        string Token { get; }
    }

    public class FirebaseInstanceId : Java.Lang.Object
    {
        public static FirebaseInstanceId Instance { get; } = new FirebaseInstanceId();

        /// <summary>This install's id and push token, made on first use and kept in the device's data folder.</summary>
        public Android.Gms.Tasks.Task GetInstanceId()
        {
            var file = Path.Combine(StandInDevice.DataDir, "firebase-instance-id");
            if (!File.Exists(file))
            {
                Directory.CreateDirectory(StandInDevice.DataDir);
                var id = Guid.NewGuid().ToString("N").Substring(0, 22);
                File.WriteAllText(file, id + ":" + Convert.ToBase64String(Guid.NewGuid().ToByteArray().Concat(Guid.NewGuid().ToByteArray()).ToArray()));
            }
            var parts = File.ReadAllText(file).Split(':', 2);
            return new Android.Gms.Tasks.Task(new Result(parts[0], parts[0] + ":" + parts[1]));
        }

        class Result : Java.Lang.Object, IInstanceIdResult
        {
            public Result(string id, string token)
            {
                Id = id;
                Token = token;
            }

            public string Id { get; }
            public string Token { get; }
        }
    }
}

namespace Firebase.Messaging
{
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }

    public class RemoteMessage : Java.Lang.Object
    {
        const string TitleKey = "gcm.notification.title";
        const string BodyKey = "gcm.notification.body";

        readonly Notification _notification;

        /// <summary>A message as it arrives: the notification's title and body under gcm.notification.*, the rest is data.</summary>
        public RemoteMessage(Bundle bundle)
        {
            var keys = bundle.KeySet();
            Data = keys.Where(k => !k.StartsWith("gcm.")).ToDictionary(k => k, bundle.GetString);
            if (keys.Contains(TitleKey) || keys.Contains(BodyKey))
                _notification = new Notification(bundle.GetString(TitleKey), bundle.GetString(BodyKey));
        }

        public IDictionary<string, string> Data { get; }

        public Notification GetNotification() => _notification;

        public class Notification : Java.Lang.Object
        {
            internal Notification(string title, string body)
            {
                Title = title;
                Body = body;
            }

            public string Title { get; }
            public string Body { get; }
        }
    }
}
