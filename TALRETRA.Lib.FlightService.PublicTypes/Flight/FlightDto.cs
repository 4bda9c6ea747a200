/*
 * Declares the flight, flight geography, flight identifier and detailed flight information types.
 */
namespace TALRETRA.Lib.FlightService.PublicTypes.Flight
{
    public class FlightDto
    {
    }

    public class FlightGeographyDto
    {
    }

    public class FlightIdentifier
    {
    }

    public class DetailedFlightInformationModel
    {
    }
}
