/*
 * Contract for push notifications: handling received and clicked notifications, registering and
 * unregistering, and holding the device registration id.
 */
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Models;

namespace TALRETRA.Guardian.Common.Services;

public interface IPushNotificationService
{

    void ReceivedNotification(PushNotificationModel notification);
        
    void ClickedNotification(PushNotificationModel notification);

    void SetRegistrationId(string registrationId);

    Task UnRegister();

    Task Register();

    string DeviceRegistrationId { get; }
}
