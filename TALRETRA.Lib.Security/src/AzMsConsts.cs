namespace TALRETRA.Lib.Security
{
    public class AzMsConsts
    {
        public class Domains
        {
            public const string
            Development = "localhost:4200",
            Demo = "demo-dev.sample.example",
            AzureAD = "login.microsoftonline.com";

            #region Production
#if (RELEASE)
            public const string
            AAScopes = "api://PRODUCTION_APP_ID_PLACEHOLDER",
            Tool = "tool.sample.example",
            ToolServices = "toolservice.sample.example",
            WebApp = "app.sample.example";
#else
            public const string
            AAScopes = "api://TEST_APP_ID_PLACEHOLDER",
            Tool = "tool-t.sample.example",
            ToolServices = "toolservice-t.sample.example",
            WebApp = "app-t.sample.example";
#endif
            #endregion
        }

        public class AAScope
        {
            public const string
            AccessArchive = $"{Domains.AAScopes}/AccessArchive",
            BulkImport = $"{Domains.AAScopes}/Airspace.Bulk.Import",
            AAAdministrator = $"{Domains.AAScopes}/AAAdministrator",
            AAInternalApi = $"{Domains.AAScopes}/ApiAccess",
            AzureMaps = $"{Domains.AAScopes}/AzureMaps",
            GeoLocation = $"{Domains.AAScopes}/GeoLocation",
            Workflow = $"{Domains.AAScopes}/Workflow",
            ManageDCZ = $"{Domains.AAScopes}/ManageDCZ",
            ManageFlightReports = $"{Domains.AAScopes}/ManageFlightReports",
            ManageOrganizations = $"{Domains.AAScopes}/ManageOrganizations",
            ManageSubscriptions = $"{Domains.AAScopes}/ManageSubscriptions",
            ManageUserInfo = $"{Domains.AAScopes}/ManageUserInfo",
            ManageZone = $"{Domains.AAScopes}/ManageZone",
            ManageWMS = $"{Domains.AAScopes}/ManageWMS",
            MonitorAirspace = $"{Domains.AAScopes}/MonitorAirspace",
            Plan = $"{Domains.AAScopes}/Plan",
            PairDevice = $"{Domains.AAScopes}/Pair-Device",
            QueryNotam = $"{Domains.AAScopes}/QueryNotam",
            QueryMapAirData = $"{Domains.AAScopes}/QueryMapAirData",
            QueryMapData = $"{Domains.AAScopes}/QueryMapData",
            QueryTenants = $"{Domains.AAScopes}/QueryTenants",
            QueryUserInfo = $"{Domains.AAScopes}/QueryUserInfo",
            QueryZone = $"{Domains.AAScopes}/QueryZone",
            QueryWMS = $"{Domains.AAScopes}/QueryWMS",
            Regulations = $"{Domains.AAScopes}/Regulations",
            RequestFlightApprovals = $"{Domains.AAScopes}/RequestFlightApprovals",
            StrategicCRS = $"{Domains.AAScopes}/Strategic.CRS",
            SurveillanceApi = $"{Domains.AAScopes}/Surveillance-Api",
            TacticalCRS = $"{Domains.AAScopes}/Tactical.CRS",
            TalkToTower = $"{Domains.AAScopes}/TalkToTower",
            TalkToUtmExchange = $"{Domains.AAScopes}/TalkToUtmExchange";
        }
    }
}
