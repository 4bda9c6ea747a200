using TALRETRA.Guardian.Common.Services.Instructions;

namespace TALRETRA.Guardian.Common.PubSub
{
	/// <summary>
	/// Carries the instruction as updated by the user's accept or reject.
	/// </summary>
	public class InstructionRespondedToEvent : PubSubEventBase<InstructionRespondedToEvent>
	{
		public InstructionRespondedToEvent(FlightInstructionModel flightInstructionModel)
		{
			FlightInstructionModel = flightInstructionModel;
		}

		public FlightInstructionModel FlightInstructionModel { get; }
	}
}
