/*
 * Supplies the Guardian variant's fixed values over BaseSettings: bundle identifier, app name,
 * variant, a default filter colour and several feature switches, all set to true. The constructor
 * runs the base selected-environment check.
 */
using System;
using TALRETRA.Guardian.Common.Models;

namespace TALRETRA.Guardian.Common.Settings
{
    public class GuardianSettings : BaseSettings
    {
        public const string GuardianBundleId = "com.skyops.guardian";

        public GuardianSettings()
        {
            CheckSecureStorageForSelectedEnvironment();
        }

        public override string BundleId => GuardianBundleId;
        public override AppVariant AppVariant => AppVariant.Guardian;
        public override string AppName => "Guardian";
        public override string FilterOffDefaultColor { get; } = "#a9a9a9";
        public override bool EnableManualTakeOffRequestApproval => true;
        public override bool EnableOperationalAuthorisationId => true;
        public override bool EnableEditFlightPlans => true;
        public override bool EnableECommerce => true;
        public override bool EnableEditPlanAreaInCreationFlow => true;
        /// <summary>
        /// Builds a new fixed timestamp on each read, carrying a one-hour offset from UTC.
        /// </summary>
        public override DateTimeOffset? SunsetDate => new DateTimeOffset(2024, 04, 30, 23, 59, 59, TimeSpan.FromHours(1));
    }
}
