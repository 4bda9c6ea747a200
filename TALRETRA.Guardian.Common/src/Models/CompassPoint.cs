/*
 * Two compass enums that each start at Unknown: sixteen points in clockwise order from North, and
 * the four cardinal points.
 */
namespace TALRETRA.Guardian.Common.Models
{
	public enum CompassPoint
	{
		Unknown,
		North,
		NorthNorthEast,
		NorthEast,
		EastNorthEast,
		East,
		EastSouthEast,
		SouthEast,
		SouthSouthEast,
		South,
		SouthSouthWest,
		SouthWest,
		WestSouthWest,
		West,
		WestNorthWest,
		NorthWest,
		NorthNorthWest,
	}

	public enum FourPointCompassPoints
	{
		Unknown,
		North,
		East,
		South,
		West
	}
}
