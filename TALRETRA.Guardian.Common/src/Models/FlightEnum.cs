/*
 * FlightTypeEnum carries short EnumMember values for serialization. FlightPermissionState lists
 * the permission outcomes the state aggregator switches on.
 */
using System.Runtime.Serialization;

namespace TALRETRA.Guardian.Common.Models
{
	public enum FlightTypeEnum
	{
		[EnumMember(Value = "rec")]
		Recreational,
		[EnumMember(Value = "com")]
		Commercial,
		[EnumMember(Value = "tra")]
		Training
	}

	public enum FlightPermissionState
	{
		PermissionRejected,
		PermissionPending,
		PermissionGranted,
		ManualPermissionRequired,
		PermissionWithdrawn
	}

}
