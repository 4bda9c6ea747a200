/*
 * Enrolls, unenrolls, checks enrollment status and returns QR code data as bytes.
 */
using System.Threading.Tasks;

namespace TALRETRA.Guardian.Common.Services.DroneRegistrationScheme;

public interface IDroneRegistrationSchemeService
{
    bool ShownEnroll { get; set; }
    Task Enroll();
    Task Unenroll();
    Task<bool> GetEnrollmentStatus();
    Task<byte[]> ViewQRCode();
}
