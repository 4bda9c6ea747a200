/*
 * Carries the single timestamp returned for a clock request.
 */
using System;

namespace TALRETRA.Guardian.Common.Models
{
    public class ClockResponse
    {
        public DateTime TimeStamp { get; set; }
    }
}
