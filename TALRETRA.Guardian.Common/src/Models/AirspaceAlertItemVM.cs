using TALRETRA.Guardian.Common.Models.Alert;
using TALRETRA.Guardian.Common.Services;
using Humanizer;
using Newtonsoft.Json;
using System;
using System.Text.RegularExpressions;

namespace TALRETRA.Guardian.Common.Models
{
    /// <summary>
    /// Alert item whose display lines are parsed out of AlertMsg, and whose ETA and colour are
    /// computed against the local clock on each read.
    /// </summary>
    public class AirspaceAlertItemVM
    {
        public string NameOfAlertingItem { get; set; }

        string _alertMsg;
        //any time the alert text is set, parse out to isolate the line1,2,vel&alt, sent items
        public string AlertMsg
        {
            get { return _alertMsg; }
            // Setting null throws inside ParseMessageBody. Lines that are missing from a new
            // message keep their previous values.
            set { _alertMsg = value; ParseMessageBody(_alertMsg);}
        }

        //should be defaulted ""
        [JsonIgnore]
        public string AlertLine1 { get; set; } = string.Empty;//static - should never change

        //should be defaulted ""
        [JsonIgnore]
        public string AlertLine2 { get; set; } = string.Empty;//may change over time

        //should be defaulted ""
        [JsonIgnore]
        public string AlertVelocityAltitude { get; set; } = string.Empty;//may change over time
        
        [JsonIgnore]
        public string AlertSent { get; set; } = string.Empty;//may change over time

        public string CompassPointToClosestPoint{ get; set; }
        [JsonIgnore]
        public string CompassPointHuman => (CompassPointToClosestPoint ?? "")
                .ToUpper();//human readable -> n, nne, ne, ene, e, ese, se, sse, s, ssw, sw, wsw, w, wnw, nw, nnw
        
        public int? HeadingDegrees { get; set; }

        public DateTime? ExpectedArrivalUtc { get; set; }

        public LatLon Point { get; set; }


        [JsonIgnore]
        public string ExpectedArrival
        {
            get
            {
                // Returns empty when there is no ETA or the arrival time has already passed.
                if (ExpectedArrivalUtc is null || HasPassedNow) return "";

                var etaSinceUpdateSeconds = ((ExpectedArrivalUtc - LocalClockService.Instance.GetCurrentTimeUTC()) ?? TimeSpan.FromSeconds(0)).TotalSeconds;
                decimal etaSinceUpdateSecondsDecimal = Convert.ToDecimal(etaSinceUpdateSeconds);
                var unitGranularity = 30;
                // The ETA is rounded up to 30 s steps, for example 31 s becomes 60 s and 0.4 s
                // becomes 30 s.
                var roundedNearestUnit = (int)Math.Ceiling(etaSinceUpdateSecondsDecimal / unitGranularity);
                // Guards a positive ETA against showing as zero.
                if(etaSinceUpdateSecondsDecimal > 0 && roundedNearestUnit == 0)
                {
                    roundedNearestUnit = 1;
                }
                var etaSecondsRoundedNearestUnit = roundedNearestUnit * unitGranularity;
                var etaTimespan = TimeSpan.FromSeconds(Convert.ToDouble(etaSecondsRoundedNearestUnit));

                string etaString = string.Format(TextResources.AirspaceAlert_ETA, etaTimespan.Humanize(1, minUnit: TimeUnit.Second));
                // The word replacement only shortens English output from Humanizer.
                etaString = etaString.Replace("minutes", "min").Replace("seconds", "sec"); //shorten
                return etaString;
            }
        }

        [JsonIgnore]
        public bool HasPassedNow =>  LocalClockService.Instance.GetCurrentTimeUTC() > ExpectedArrivalUtc;

        [JsonIgnore]
        public bool IsActiveNow => !HasPassedNow;

        [JsonIgnore]
        public double EtaInSecondsNow
        {
            get
            {
                double dblEtaInSecondsNow;
                // double.MaxValue marks no ETA or an ETA already passed, which also keeps such
                // items last when sorting by ETA.
                if (ExpectedArrivalUtc is null || HasPassedNow)
                {
                    dblEtaInSecondsNow = double.MaxValue;
                }
                else
                {
                    dblEtaInSecondsNow = (
                            (ExpectedArrivalUtc - LocalClockService.Instance.GetCurrentTimeUTC()) ??
                            TimeSpan.MaxValue)
                        .TotalSeconds;
                }

                return dblEtaInSecondsNow;
            }
        }

        [JsonIgnore]
        public string AlertColor
        {
            get
            {
                // Grey is checked first, so a passed alert never shows as red.
                if (HasPassedNow) return "#D3D3D3"; //already passed - grey
                // A null ETA gives MaxValue, so an alert with no ETA shows yellow.
                if (EtaInSecondsNow > 30) return "#f7e162"; //more than 30 seconds away - yellow
                return "#fd2b40";//30 seconds or less - red
            }
        }

        [JsonIgnore]
        public string AlertText
        {
            get
            {
                // The result is ". " alone when neither line has been parsed.
                return AlertLine1 + ". " + AlertLine2;
            }
        }

        /// <summary>
        /// Each regex has a 1 second match timeout. If it is exceeded, IsMatch throws
        /// RegexMatchTimeoutException.
        /// </summary>
        static Regex regexLine1 = new Regex("^(((FAST\\s)?AIRCRAFT\\sALERT)|(UPDATE)):", RegexOptions.None, TimeSpan.FromSeconds(1));
        static Regex regexLine2 = new Regex("^Expected\\sto\\spass\\s.*\\sto\\s.*\\.", RegexOptions.None, TimeSpan.FromSeconds(1));
        static Regex regexVelAlt = new Regex("^\\d*\\s(mph|FT)(\\s@\\s\\d*\\sFT)?", RegexOptions.None, TimeSpan.FromSeconds(1));
        static Regex regexSent = new Regex("^Sent:", RegexOptions.None, TimeSpan.FromSeconds(1));

        //take original message from backend, parse out a few changed items
        //line1: A-L-E-R-T: <Your Flight Geo Name> -> 'TWILIGHT" flight within 8 NM of your flight
        //line2: Expected to pass within 5 NM to <The alerting object>.  -> Expected to pass within 5 NM to MAV (safety pilot here).
        //line3: <velocity in mph> mph @ <altitude in feet> ft. -> 77 mph @ 400 ft  (may not always exist)
        //line4: Sent: 07/22/19 07:22pm local time -> (may not always exist)
        private void ParseMessageBody(string messageBody)
        {
            // Only CRLF splits lines, so a message using bare LF stays one line and matches at
            // most one pattern.
            string[] strLines = messageBody.Split(new string[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            foreach (string strLine in strLines)
            {
                // Patterns are tried in order and each line fills at most one field. A later match
                // for the same field overwrites an earlier one.
                if (regexLine1.IsMatch(strLine))
                {
                    AlertLine1 = strLine;
                }
                else if (regexLine2.IsMatch(strLine))
                {
                    AlertLine2 = strLine;
                }
                else if (regexVelAlt.IsMatch(strLine))
                {
                    AlertVelocityAltitude = strLine;
                }
                else if (regexSent.IsMatch(strLine))
                {
                    AlertSent = strLine;
                }
                else { }
            }
        }
    }
}
