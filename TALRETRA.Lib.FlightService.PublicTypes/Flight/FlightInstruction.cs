/*
 * Records an instruction sent to a flight, who issued it and when, and the pilot's answer. The
 * answer is kept as a NodaTime acknowledgement instant and a nullable Accepted flag, and an error
 * type sits beside it.
 */
using NodaTime;

namespace TALRETRA.Lib.FlightService.PublicTypes.Flight
{
    public class FlightInstruction
    {
        public string Id { get; set; }

        public string FlightId { get; set; }

        public string Instruction { get; set; }

        public string InstructorId { get; set; }

        public Instant? IssuedAt { get; set; }

        /// <summary>
        /// Null while the pilot has not answered.
        /// </summary>
        public Instant? AcknowledgedAt { get; set; }

        public bool? Accepted { get; set; }
    }

    public class FlightInstructionError
    {
    }
}
