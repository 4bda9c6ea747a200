/*
 * Wraps a flight instruction record in a view model that copies its fields and derives a state and
 * display strings from them. State depends only on AcknowledgedAt and Accepted. StateDescription
 * and AcknowledgedAtText switch on that state to pick resource texts, and timestamps are shown as
 * UTC local date-times.
 */
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Lib.FlightService.PublicTypes.Flight;
using NodaTime;
using System;

namespace TALRETRA.Guardian.Common.Services.Instructions
{
    public class FlightInstructionModel
    {
        /// <summary>
        /// Each field is copied once, so later changes to the source record are not seen here,
        /// while the derived properties follow any change made through these setters.
        /// </summary>
        public FlightInstructionModel(FlightInstruction instruction)
        {
            Id = instruction.Id;
            FlightId = instruction.FlightId;
            Instruction = instruction.Instruction;
            IssuedAt = instruction.IssuedAt;
            AcknowledgedAt = instruction.AcknowledgedAt;
            Accepted = instruction.Accepted;
            InstructorId = instruction.InstructorId;
        }

        public string InstructorId { get; set; }
        public string Id { get; set; }
        public string FlightId { get; set; }
        public string Instruction { get; set; }
        public Instant? IssuedAt { get; set; }
        public Instant? AcknowledgedAt { get; set; }
        public bool? Accepted { get; set; }

        /// <summary>
        /// Acknowledgement is checked first: with no AcknowledgedAt the state is New whatever
        /// Accepted holds. Once acknowledged, only Accepted == true gives Accepted, so both false
        /// and null give Rejected.
        /// </summary>
        public FlightInstructionState State
        {
            get
            {
                if (!AcknowledgedAt.HasValue)
                    return FlightInstructionState.New;
                if (Accepted == true)
                    return FlightInstructionState.Accepted;
                return FlightInstructionState.Rejected;
            }
        }

        public string StateDescription
        {
            get => GetStateDescription();
        }

        /// <summary>
        /// State yields only the three handled values, so this code never reaches the default
        /// branch. The chosen text is upper-cased using the current culture's rules.
        /// </summary>
        private string GetStateDescription()
        {
            string stateText;

            switch (State)
            {
                case FlightInstructionState.New:
                    stateText = TextResources.FlightInstructionState_New;
                    break;
                case FlightInstructionState.Accepted:
                    stateText = TextResources.FlightInstructionState_Accepted;
                    break;
                case FlightInstructionState.Rejected:
                    stateText = TextResources.FlightInstructionState_Rejected;
                    break;
                default:
                    stateText = string.Empty;
                    break;
            }

            return stateText.ToUpper();
        }

        public string IssuedAtText
        {
            // A null IssuedAt puts an empty string into the resource format rather than throwing;
            // a value is converted to UTC and printed with LocalDateTime's default format.
            get => string.Format(TextResources.FlightInstruction_IssuedAt, IssuedAt?.InUtc().LocalDateTime.ToString() ?? string.Empty);
        }

        public string AcknowledgedAtText
        {
            get
            {
                // New returns a fixed text with no time; the other two states format
                // AcknowledgedAt, which State guarantees is set in those cases.
                switch (State)
                {
                    case FlightInstructionState.New:
                        return TextResources.FlightInstruction_NotResponded;
                    case FlightInstructionState.Accepted:
                        return string.Format(TextResources.FlightInstruction_AcceptedAt, AcknowledgedAt?.InUtc().LocalDateTime.ToString() ?? string.Empty);
                    case FlightInstructionState.Rejected:
                        return string.Format(TextResources.FlightInstruction_RejectedAt, AcknowledgedAt?.InUtc().LocalDateTime.ToString() ?? string.Empty);
                    default:
                        return string.Empty;
                }
            }
        }

        public string InstructorName
        {
            // Only one instructor id has a display name; any other id, including null, gives null.
            get => InstructorId switch
            {
                "aa:frq:fims" => "Alrevel",
                _ => null
            };
        }
    }
}
