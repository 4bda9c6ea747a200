// The host runner: does Android's part for the stand-in device. It launches the app's launcher activity
// as Android does, then reads commands from standard input, one a line, and prints what the app shows.
using System;
using System.IO;
using System.Linq;
using Android.StandIn;

namespace Host
{
    public static class Program
    {
        public const string Usage = "usage: Host [--app nats|guardian] [--state DIR] [--location LAT,LNG]";

        public static int Main(string[] args) => Run(args, null);

        /// <summary>Runs the app whose launcher activity the assembly holds (or the one --app names) and takes commands.</summary>
        public static int Run(string[] args, System.Reflection.Assembly launcher)
        {
            var app = "nats";
            for (var i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--app" when args[i + 1] is "nats" or "guardian": app = args[i + 1]; break;
                    case "--state": StandInDevice.DataDir = Path.GetFullPath(args[i + 1]); break;
                    case "--location":
                        var parts = args[i + 1].Split(',');
                        StandInDevice.Latitude = double.Parse(parts[0], System.Globalization.CultureInfo.InvariantCulture);
                        StandInDevice.Longitude = double.Parse(parts[1], System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    default: Console.Error.WriteLine(Usage); return 2;
                }
            }
            // The stand-in device gets its pushes from the app's server (the stand-in server queues them per token).
            StandInDevice.PushServer = Environment.GetEnvironmentVariable("GUARDIAN_SERVER");
            var device = new Device(Console.Out);
            device.Start(launcher ?? (app == "guardian" ? typeof(TALRETRA.Guardian.Droid.SplashActivity).Assembly : typeof(Nats.Droid.SplashActivity).Assembly));
            Console.WriteLine(device.Run("screen"));
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim() == "quit")
                    break;
                if (line.Trim().Length == 0)
                    continue;
                Console.WriteLine("> " + line);
                Console.WriteLine(device.Run(line));
            }
            return 0;
        }
    }
}
