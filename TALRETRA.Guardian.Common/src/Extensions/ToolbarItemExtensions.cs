/*
 * Adds the map page's toolbar buttons (advisory, map filter, fly now and emergency) to a toolbar
 * item list, each identified by an AutomationId. Each insert first removes an earlier item with
 * the same id, so calling it again replaces the button and its command instead of adding a second
 * one. Advisory and map filter go in at index 0, so whichever is inserted last ends up first. Fly
 * now and emergency are appended at the end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using TALRETRA.Guardian.Common.Settings;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Extensions
{
    public static class ToolbarItemExtensions
    {
        /// <summary>
        /// These ids are the keys the insert methods use to find and replace existing items.
        /// </summary>
        private const string FlyNowAutomationId = "FlyNow";
        private const string EmergencyAutomationId = "FlightEmergency";
        private const string ViewAdvisoryAutomationId = "Advisories";
        private const string MapFilterAutomationId = "MapFilter";
        
        public static void InsertAdvisoryToolbarItem(this IList<ToolbarItem> items, ICommand advisoryCommand)
        {
            var existingAdvisoryItem =
                items.FirstOrDefault(t => t.AutomationId == ViewAdvisoryAutomationId);
            // Only the first earlier match is removed; if the list already held two, one remains.
            if (existingAdvisoryItem != null)
                items.Remove(existingAdvisoryItem);

            items.Insert(0, new ToolbarItem
            {
                AutomationId = ViewAdvisoryAutomationId,
                IconImageSource = ImageSource.FromFile("checklist_info.png"),
                Order = ToolbarItemOrder.Primary,
                Priority = 1,
                Command = advisoryCommand
            });
        }
        public static void InsertMapFilterToolbarItem(this IList<ToolbarItem> items, ICommand command)
        {
            var existingItem =
                items.FirstOrDefault(t => t.AutomationId == MapFilterAutomationId);
            if (existingItem != null)
                items.Remove(existingItem);

            // Also placed at index 0, so calling this after InsertAdvisoryToolbarItem puts the
            // filter ahead of the advisory button.
            items.Insert(0, new ToolbarItem
            {
                AutomationId = MapFilterAutomationId,
                IconImageSource = ImageSource.FromFile("filter_icon.png"),
                Order = ToolbarItemOrder.Primary,
                Text = TextResources.Menu_LayerSwitches,
                Priority = 0,
                Command = command,
             });
        }
        
        public static void InsertFlyNowToolbarItem(this IList<ToolbarItem> items, ICommand flyNowCommand)
        {
            // When the updated mission button setting is on, nothing is added and any existing
            // fly-now item is left in place.
            if (Settings.Settings.UseUpdatedMissionButton)
            {
                return;
            }
            var existingFlyNowItem =
                items.FirstOrDefault(t => t.AutomationId == FlyNowAutomationId);
            if (existingFlyNowItem != null)
                items.Remove(existingFlyNowItem);

            // Appended rather than inserted, so it follows items already in the list.
            items.Add(new ToolbarItem
            {
                AutomationId = FlyNowAutomationId,
                IconImageSource = ImageSource.FromFile("flight_report.png"),
                Order = ToolbarItemOrder.Primary,
                Text = TextResources.FlyNow_MapPage_FlyNow,
                Priority = 0,
                Command = flyNowCommand,
            });
        }
        
        public static void InsertEmergencyToolbarItem(this IList<ToolbarItem> items, ICommand emergencyCommand)
        {
            var existingEmergencyItem =
                items.FirstOrDefault(t => t.AutomationId == EmergencyAutomationId);
            if (existingEmergencyItem != null)
                items.Remove(existingEmergencyItem);

            var toolbarItem = new ToolbarItem
            {
                AutomationId = EmergencyAutomationId,
                IconImageSource = Application.Current.Resources["EmergencyIcon"] as ImageSource,
                Order = ToolbarItemOrder.Primary,
                Text = TextResources.FlyNow_MapPage_FlightEmergency,
                Priority = 0,
                Command = emergencyCommand
            };

            items.Add(toolbarItem);
        }
    }
}
