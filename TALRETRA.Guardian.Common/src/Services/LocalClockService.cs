using System;

namespace TALRETRA.Guardian.Common.Services
{
    public class LocalClockService
    {
        public static LocalClockService Instance = new LocalClockService();
        private static TimeSpan _offset;

        public void SetOffSet(DateTime serverDateTimeUtc)
        {
            // Positive when the server is ahead; for example a server time of 12:00:05 read at
            // device time 12:00:00 gives +5 seconds.
            _offset = serverDateTimeUtc - DateTime.UtcNow;
        }

        // Returns the device clock adjusted by the offset to the server clock
        public DateTime GetCurrentTimeUTC()
        {
            // Until an offset is set this is the plain device time, since the offset starts at
            // zero.
            return DateTime.UtcNow + _offset;
        }
    }
}
