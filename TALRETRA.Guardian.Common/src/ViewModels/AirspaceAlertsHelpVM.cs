/*
 * Drives the airspace alerts help screen: a live compass bearing, two sample alerts, and commands
 * to close the screen or open the documentation. Compass readings flow through a reactive pipeline
 * that starts the sensor on subscribe and stops it on unsubscribe, rounds and negates each
 * heading, averages each 300 ms batch and pushes the result into CompassBearing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Input;
using TALRETRA.Guardian.Common.Commands;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class AirspaceAlertsHelpVM : NotifyPropertyChangedBase
    {
        private double _compassBearing = default;

        public AirspaceAlertsHelpVM()
        {
            CloseWindowCmd = new Command(() => new NavigationEvent() { GoBackOrClearLastModal = true }.Broadcast());

            // Subscribing attaches the handler and starts the compass with low-pass filtering;
            // disposing the subscription detaches it and stops the sensor, and the subscription is
            // added to Subscriptions.
            Observable.FromEventPattern<CompassChangedEventArgs>(
                          ev => {
                              Compass.ReadingChanged += ev;
                              Compass.Start(SensorSpeed.Default, true);
                          },
                          ev => {
                              Compass.ReadingChanged -= ev;
                              Compass.Stop();
                          })
                      .Select(x => x.EventArgs.Reading)
                      .Select(ConvertHeading)
                      .Buffer(TimeSpan.FromMilliseconds(300))
                      .Select(Average)
                      .Subscribe(SetCompass).AddToCompositeDisposable(Subscriptions);

            OpenAlertsDocsCmd = new OpenLinkCommand("https://docs.example/docs/airspace-alerts-in-mobile-apps");
        }

        public ICommand CloseWindowCmd { get; set; }

        public ICommand OpenAlertsDocsCmd { get; set; }

        /// <summary>
        /// Recomputed on every read by inserting the enable-alerts label into the explanation
        /// template.
        /// </summary>
        public string ExplanationText { get => string.Format(TextResources.AirspaceAlertsHelp_ExplainText, TextResources.FlightDetails_EnableAirspaceAlerts); }

        public string AppNameForNotification { get => Settings.Settings.AppName.ToUpper(); }

        /// <summary>
        /// Builds a new list on every read, so arrival times are 2 minutes and 20 seconds after
        /// that read; both samples share name, heading and position and differ only in message and
        /// arrival time.
        /// </summary>
        public List<AirspaceAlertItemVM> ExampleAlerts
        {
            get
            {
                return new List<AirspaceAlertItemVM>
                {
                    new AirspaceAlertItemVM()
                    {
                        NameOfAlertingItem = "GDSPZ",
                        ExpectedArrivalUtc = DateTime.UtcNow.AddMinutes(2),
                        AlertMsg = $"{TextResources.Example_Alert_Distance_Long}{Environment.NewLine}{TextResources.Example_Alert_NearestPass_Long}",
                        CompassPointToClosestPoint = TextResources.Example_Alert_East,
                        HeadingDegrees = 88,
                        Point = new Models.Alert.LatLon()
                        {
                            Lat =  51.455691041887671,
                            Lng =  -0.96648869021267271
                        }
                    },
                    new AirspaceAlertItemVM()
                    {
                        NameOfAlertingItem = "GDSPZ",
                        ExpectedArrivalUtc = DateTime.UtcNow.AddSeconds(20),
                        AlertMsg = $"{TextResources.Example_Alert_Distance_Short}{Environment.NewLine}{TextResources.Example_Alert_NearestPass_Short}",
                        CompassPointToClosestPoint = TextResources.Example_Alert_East,
                        HeadingDegrees = 88,
                        Point = new Models.Alert.LatLon()
                        {
                            Lat =  51.455691041887671,
                            Lng =  -0.96648869021267271
                        }
                    }
                };
            }
        }

        /// <summary>
        /// Rounds the magnetic heading to the nearest integer and negates it: 10.4 gives -10 and
        /// 12.6 gives -13.
        /// </summary>
        private static int ConvertHeading(CompassData arg)
        {
            return -Convert.ToInt32(arg.HeadingMagneticNorth);
        }

        /// <summary>
        /// A 300 ms window with no readings yields null, so SetCompass leaves the bearing
        /// unchanged; -10 and -13 average to -11.5.
        /// </summary>
        private static double? Average(IList<int> arg)
        {
            if (arg == null || !arg.Any())
            {
                return null;
            }

            return arg.Average();
        }
        /// <summary>
        /// Non-null averages are rounded again with Convert.ToInt32, which rounds halves to even,
        /// so -11.5 becomes -12.
        /// </summary>
        public void SetCompass(double? d)
        {
            if (d != null)
            {
                CompassBearing = Convert.ToInt32(d);
            }
        }

        public double CompassBearing
        {
            get
            {
                return _compassBearing;
            }
            set
            {
                _compassBearing = value;
                OnPropChanged(nameof(CompassBearing));
            }
        }
    }
}
