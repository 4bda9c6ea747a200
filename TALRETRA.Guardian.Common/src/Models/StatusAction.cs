using System;

namespace TALRETRA.Guardian.Common.Models
{
    /// <summary>
    /// None and Default share the high bit and are not zero, so checking for None with HasFlag also
    /// matches any value with that bit set.
    /// </summary>
    [Flags]
    public enum StatusAction : byte
    {
        None = 0b_1000_0000,
        Default = 0b_1000_0000,
        Logout =            0b_0000_0001,
        ClearStorage = 0b_0000_0010
    }


    /// <summary>
    /// The numbers follow the order of the steps, starting at FlightDetail = 0.
    /// </summary>
    public enum FlyNowStep
    {
        FlightDetail = 0,
        PilotDetail,
        AircraftDetail,
        ECommerceDetail,
        Confirm
    }

	public enum StepMode
	{
        /// <summary>
        /// To be used in AddFlyNow (flightplanner) flow
        /// </summary>
        Default = 0,
		DefaultWithECommerceStep,
		/// <summary>
		/// To be used in ApprovalFlow (notifications) flow
		/// </summary>
		ApprovalFlow,
	    ApprovalFlowWithConfirm,
		ApprovalFlowWithECommerceStep
	}

    public enum FeatureStatus
    {
        Available,
        Unavailable
    }

}
