// Stand-in for Xamarin.Essentials (the projects reference this instead of the served package, whose netstandard build throws off-device): Launcher and Email record what they were asked to open in StandInDevice.Opened.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.StandIn;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            lock (StandInDevice.Opened)
                StandInDevice.Opened.Add("link " + uri.AbsoluteUri);
            return Task.CompletedTask;
        }
    }

    public static class Email
    {
        public static Task ComposeAsync(EmailMessage message)
        {
            lock (StandInDevice.Opened)
                StandInDevice.Opened.Add($"email to {string.Join(", ", message.To ?? new List<string>())} subject {message.Subject}");
            return Task.CompletedTask;
        }
    }

    public class EmailMessage
    {
        public List<string> To { get; set; } = new List<string>();
        public string Subject { get; set; }
        public string Body { get; set; }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
    }

    public class NotImplementedInReferenceAssemblyException : NotImplementedException
    {
    }
}
