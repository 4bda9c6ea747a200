/*
 * Groups the service levels for one zone. TitleText formats a resource text with the zone name and
 * owner, then adds a line break and the supporting text; it is rebuilt on every read and raises no
 * change notification.
 */
using TALRETRA.Guardian.Common.ViewModels;
using System;
using System.Collections.Generic;

namespace TALRETRA.Guardian.Common.Models
{
    public class ServiceLevelOption : NotifyPropertyChangedBase
    {
        public String ZoneName { get; set; }

        public string ZoneOwner { get; set; }

        public string SupportingText { get; set; }

        public List<ServiceLevel> ServiceLevels { get; set; }

        public String TitleText
        {
            get { return string.Format(TextResources.FlyNow_Summary_ECommerceText4, ZoneName, ZoneOwner) + Environment.NewLine + SupportingText; }
        }
    }
}
