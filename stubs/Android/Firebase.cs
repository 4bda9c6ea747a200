// Stand-in for Firebase (Firebase.Iid, Firebase.Messaging; not on this machine): only the members this app calls; messages come from the push server the device is set to.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text.Json;
using System.Threading;
using Android.App;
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
            Firebase.Messaging.FirebaseMessagingService.Connect(parts[0] + ":" + parts[1]);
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
        const string MessagingEvent = "com.google.firebase.MESSAGING_EVENT";
        static bool _connected;

        /// <summary>
        /// Stand-in for the connection to FCM, made once the app has its token: a worker thread fetches the messages
        /// queued for the token at StandInDevice.PushServer (waiting up to 20 s for one) and hands each to a new
        /// instance of the app's [Service] for MESSAGING_EVENT, as Android does. Without a push server, nothing arrives.
        /// </summary>
        internal static void Connect(string token)
        {
            if (_connected || StandInDevice.PushServer == null)
                return;
            _connected = true;
            var app = StandInDevice.AppAssembly;
            var service = app.GetReferencedAssemblies().Select(Assembly.Load).Prepend(app).SelectMany(a => a.GetTypes())
                .First(t => typeof(FirebaseMessagingService).IsAssignableFrom(t) && t.GetCustomAttribute<ServiceAttribute>() != null
                    && t.GetCustomAttributes<IntentFilterAttribute>().Any(f => f.Actions.Contains(MessagingEvent)));
            var url = $"https://{StandInDevice.PushServer}/operator/push/pending?wait=20&token={Uri.EscapeDataString(token)}";
            var connection = new Thread(() =>
            {
                using var http = new HttpClient();
                while (true)
                {
                    List<Dictionary<string, string>> messages;
                    try { messages = JsonSerializer.Deserialize<List<Dictionary<string, string>>>(http.GetStringAsync(url).Result); }
                    catch (Exception) { Thread.Sleep(1000); continue; }
                    foreach (var message in messages)
                    {
                        var bundle = new Bundle();
                        foreach (var (key, value) in message)
                            bundle.PutString(key, value);
                        try { ((FirebaseMessagingService)Activator.CreateInstance(service)).OnMessageReceived(new RemoteMessage(bundle)); }
                        catch (Exception e) { StandInMainThread.Post(() => ExceptionDispatchInfo.Throw(e)); } // the app crashes
                    }
                }
            }) { IsBackground = true, Name = "fcm" };
            MainLoop.Post(connection.Start); // once the app's callback that asked for the token has returned
        }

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
