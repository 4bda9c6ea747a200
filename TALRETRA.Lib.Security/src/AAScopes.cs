/*
 * Defines the set of permission scopes: Names holds the scope strings, and Info maps each of them
 * to a ScopeInfo. Each ScopeInfo carries the scope's localized display name and description,
 * whether user consent is required, whether third-party use is allowed, and which token kinds may
 * carry it. Info has exactly one entry for each of the 32 constants in Names, obsolete ones
 * included, so any name can be looked up without a missing-key check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TALRETRA.Lib.Security {
	/// <summary>
	/// Holds no instance state; Info is built from its initializer before its first use.
	/// </summary>
	public static class AAScopes {

		/// <summary>
		/// In each entry the two booleans are RequireUserPermission then AllowThirdPartyUse,
		/// followed by the token kinds the scope supports. Display name and description are passed
		/// as lambdas, so the resource lookup runs on every read of the ScopeInfo property rather
		/// than once here. Keys must stay unique: a repeated key makes the initializer throw during
		/// type initialization, and Info then cannot be read. Adding or removing through Info
		/// throws NotSupportedException. Lookups use the default ordinal, case-sensitive
		/// comparison, so "Query_Zone" does not find QueryZone.
		/// </summary>
		public static IDictionary<string, ScopeInfo> Info = new ReadOnlyDictionary<string, ScopeInfo>(new Dictionary<string, ScopeInfo>() {
			{ Names.TalkToTower, new ScopeInfo(Names.TalkToTower, () => Properties.Resources.AAScopes_TalkToTower_Name, () => Properties.Resources.AAScopes_TalkToTower_Description, true, true, TokenType.Flags.All) },
			{ Names.AccessArchive, new ScopeInfo(Names.AccessArchive, () => Properties.Resources.AAScopes_AccessArchive_Name, () => Properties.Resources.AAScopes_AccessArchive_Description, true, true, TokenType.Flags.User | TokenType.Flags.Organization) },
			{ Names.AAAdministrator, new ScopeInfo(Names.AAAdministrator, () => Properties.Resources.AAScopes_AAAdministrator_Name, () => Properties.Resources.AAScopes_AAAdministrator_Description, true, false, TokenType.Flags.Client | TokenType.Flags.Organization) },
			{ Names.QueryMapData, new ScopeInfo(Names.QueryMapData, () => Properties.Resources.AAScopes_QueryMapData_Name, () => Properties.Resources.AAScopes_QueryMapData_Description, false, true, TokenType.Flags.All) },
			{ Names.QueryMapAirData, new ScopeInfo(Names.QueryMapAirData, () => Properties.Resources.AAScopes_QueryMapAirData_Name, () => Properties.Resources.AAScopes_QueryMapAirData_Description, false, true, TokenType.Flags.All) },
			{ Names.Plan, new ScopeInfo(Names.Plan, () => Properties.Resources.AAScopes_Plan_Name, () => Properties.Resources.AAScopes_Plan_Description, true, true, TokenType.Flags.User | TokenType.Flags.Organization) },
			{ Names.DevQueryNotam, new ScopeInfo(Names.DevQueryNotam, () => Properties.Resources.AAScopes_QueryNotam_Name, () => Properties.Resources.AAScopes_QueryNotam_Description, false, false, TokenType.Flags.OAuth) },
			{ Names.QueryNotam, new ScopeInfo(Names.QueryNotam, () => Properties.Resources.AAScopes_QueryNotam_Name, () => Properties.Resources.AAScopes_QueryNotam_Description, true, false, TokenType.Flags.All) },
			{ Names.ManageAlertSubscriptions, new ScopeInfo(Names.ManageAlertSubscriptions, () => Properties.Resources.AAScopes_ManageSubscriptions_Name, () => Properties.Resources.AAScopes_ManageSubscriptions_Description, true, true, TokenType.Flags.User | TokenType.Flags.Organization | TokenType.Flags.ApiKey) },
			{ Names.ManageFlightReports, new ScopeInfo(Names.ManageFlightReports, () => Properties.Resources.AAScopes_ManageFlightReports_Name, () => Properties.Resources.AAScopes_ManageFlightReports_Description, true, true, TokenType.Flags.User | TokenType.Flags.Organization | TokenType.Flags.ApiKey) },
			{ Names.RequestFlightApprovals, new ScopeInfo(Names.RequestFlightApprovals, () => Properties.Resources.AAScopes_RequestFlightApprovals_Name, () => Properties.Resources.AAScopes_RequestFlightApprovals_Description, true, true, TokenType.Flags.OAuth) },
			{ Names.AAInternalApi, new ScopeInfo(Names.AAInternalApi, () => Properties.Resources.AAScopes_AAInternalApi_Name, () => Properties.Resources.AAScopes_AAInternalApi_Description, false, false, TokenType.Flags.Client) },
			{ Names.QueryUserInfo, new ScopeInfo(Names.QueryUserInfo, () => Properties.Resources.AAScopes_QueryUserInfo_Name, () => Properties.Resources.AAScopes_QueryUserInfo_Description, true, true, TokenType.Flags.User) },
			{ Names.ManageUserInfo, new ScopeInfo(Names.ManageUserInfo, () => Properties.Resources.AAScopes_ManageUserInfo_Name, () => Properties.Resources.AAScopes_ManageUserInfo_Description, true, true, TokenType.Flags.User) },
			{ Names.GeoLocation, new ScopeInfo(Names.GeoLocation, () => Properties.Resources.AAScopes_GeoLocation_Name, () => Properties.Resources.AAScopes_GeoLocation_Description, false, false, TokenType.Flags.Client | TokenType.Flags.User | TokenType.Flags.Organization | TokenType.Flags.ApiKey) },
			{ Names.Regulations, new ScopeInfo(Names.Regulations, () => Properties.Resources.AAScopes_Regulations_Name, () => Properties.Resources.AAScopes_Regulations_Description, false, false, TokenType.Flags.Client | TokenType.Flags.User | TokenType.Flags.Organization | TokenType.Flags.ApiKey) },
			{ Names.TalkToUtmExchange, new ScopeInfo(Names.TalkToUtmExchange, () => Properties.Resources.AAScopes_TalkToUtmExchange_Name, () => Properties.Resources.AAScopes_TalkToUtmExchange_Description, false, false, TokenType.Flags.Client | TokenType.Flags.ApiKey) },
			{ Names.ManageDcz, new ScopeInfo(Names.ManageDcz, () => Properties.Resources.AAScopes_ManageDCZ_Name, () => Properties.Resources.AAScopes_ManageDCZ_Description, false, false, TokenType.Flags.Client | TokenType.Flags.User | TokenType.Flags.Organization | TokenType.Flags.ApiKey) },
			{ Names.MonitorAirspace, new ScopeInfo(Names.MonitorAirspace, () => Properties.Resources.AAScopes_MonitorAirspace_Name, () => Properties.Resources.AAScopes_MonitorAirspace_Description, false, false, TokenType.Flags.All) },
			{ Names.QueryTenants, new ScopeInfo(Names.QueryTenants, () => Properties.Resources.AAScopes_QueryTenants_Name, () => Properties.Resources.AAScopes_QueryTenants_Description, false, false, TokenType.Flags.Client) },
			{ Names.QueryWms, new ScopeInfo(Names.QueryWms, () => Properties.Resources.AAScopes_QueryWMS_Name, () => Properties.Resources.AAScopes_QueryWMS_Description, false, false, TokenType.Flags.All) },
			{ Names.ManageWms, new ScopeInfo(Names.ManageWms, () => Properties.Resources.AAScopes_ManageWMS_Name, () => Properties.Resources.AAScopes_ManageWMS_Description, false, false, TokenType.Flags.All) },

			{ Names.StrategicConflictResolution, new ScopeInfo(Names.StrategicConflictResolution, () => Properties.Resources.AAScopes_Strategic_CRS_Name, () => Properties.Resources.AAScopes_Strategic_CRS_Description, false, true, TokenType.Flags.Client | TokenType.Flags.User | TokenType.Flags.Organization | TokenType.Flags.ApiKey) },
			{ Names.TacticalConflictResolution, new ScopeInfo(Names.TacticalConflictResolution, () => Properties.Resources.AAScopes_Tactical_CRS_Name, () => Properties.Resources.AAScopes_Tactical_CRS_Description, false, true, TokenType.Flags.Client | TokenType.Flags.User | TokenType.Flags.Organization | TokenType.Flags.ApiKey) },

			{ Names.PairDevices, new ScopeInfo(Names.PairDevices, () => Properties.Resources.AAScopes_Pair_Device_Name, () => Properties.Resources.AAScopes_Pair_Device_Description, true, true, TokenType.Flags.User) },
			{ Names.SurveillanceApi, new ScopeInfo(Names.SurveillanceApi, () => Properties.Resources.AAScopes_Surveillance_Api_Name, () => Properties.Resources.AAScopes_Surveillance_Api_Description, false, true, TokenType.Flags.User | TokenType.Flags.Device ) },
			{ Names.QueryZone, new ScopeInfo(Names.QueryZone, () => Properties.Resources.AAScopes_QueryZone_Api_Name, () => Properties.Resources.AAScopes_QueryZone_Api_Description, true, true, TokenType.Flags.Client| TokenType.Flags.User | TokenType.Flags.Organization | TokenType.Flags.ApiKey) },
			{ Names.ManageZone, new ScopeInfo(Names.ManageZone, () => Properties.Resources.AAScopes_ManageZone_Api_Name, () => Properties.Resources.AAScopes_ManageZone_Api_Description, true, true, TokenType.Flags.Client | TokenType.Flags.User | TokenType.Flags.Organization | TokenType.Flags.ApiKey) },

			{ Names.ManageOrganizations, new ScopeInfo(Names.ManageOrganizations, () => Properties.Resources.AAScopes_ManageOrganizations_Api_Name, () => Properties.Resources.AAScopes_ManageOrganizations_Api_Description, true, true, TokenType.Flags.User) },
			{ Names.ManageWorkflow, new ScopeInfo(Names.ManageWorkflow, () => Properties.Resources.AAScopes_ManageWorkflow_Name, () => Properties.Resources.AAScopes_ManageWorkflow_Description, false, true, TokenType.Flags.OAuth) },
			{ Names.AzureMaps, new ScopeInfo(Names.AzureMaps, () => Properties.Resources.AAScopes_AzureMaps_Name, () => Properties.Resources.AAScopes_AzureMaps_Description, false, true, TokenType.Flags.Client | TokenType.Flags.User | TokenType.Flags.Organization | TokenType.Flags.ApiKey) },
			{ Names.AirspaceBulkImport, new ScopeInfo(Names.AirspaceBulkImport, () => Properties.Resources.AAScopes_AirspaceBulkImport_Name, () => Properties.Resources.AAScopes_AirspaceBulkImport_Description, false, true, TokenType.Flags.Client) },
		});

		/// <summary>
		/// These are the keys of Info, and Info is built from the same constants, so changing a
		/// value changes which strings Info recognizes while keeping each entry and its key in
		/// step.
		/// </summary>
		public static class Names {
			/// <summary>
			/// Marked obsolete but still registered in Info, requiring consent and allowing User
			/// and Organization tokens (4|2 = 6).
			/// </summary>
			[System.Obsolete]
			public const string AccessArchive = "access_archive";
			public const string TalkToTower = "talk_tower";
			/// <summary>
			/// Its Info entry requires consent, disallows third-party use, and accepts only Client
			/// and Organization tokens (1|2 = 3).
			/// </summary>
			public const string AAAdministrator = "aa_administrator";
			public const string QueryMapData = "query_mapdata";
			public const string QueryMapAirData = "query_mapairdata";
			/// <summary>
			/// Shares QueryNotam's display name and description resources, so the two look
			/// identical to a user. This one needs no consent and is limited to OAuth tokens
			/// (Client|Organization|User = 7) rather than All.
			/// </summary>
			public const string DevQueryNotam = "dev_query_notam";
			public const string QueryNotam = "query_notam";
			/// <summary>
			/// Obsolete like AccessArchive, and registered with the same consent, third-party and
			/// token settings.
			/// </summary>
			[System.Obsolete]
			public const string Plan = "plan";
			/// <summary>
			/// Its Info entry adds ApiKey to User and Organization, giving 4|2|8 = 14, and
			/// ManageFlightReports uses the same settings.
			/// </summary>
			public const string ManageAlertSubscriptions = "manage_alertsubs";
			/// <summary>
			/// Client tokens only, with neither a consent prompt nor third-party use.
			/// </summary>
			public const string AAInternalApi = "aa_internalapi";
			public const string QueryUserInfo = "query_userinfo";
			public const string ManageUserInfo = "manage_userinfo";
			public const string ManageOrganizations = "manage_organizations";
			public const string GeoLocation = "geo_location";
			public const string Regulations = "regs_lookup";
			public const string ManageFlightReports = "manage_flightreports";
			/// <summary>
			/// Limited to OAuth = Client|Organization|User = 7, so ApiKey (8) and Device (16) are
			/// not among its token kinds, though consent and third-party use are both enabled.
			/// </summary>
			public const string RequestFlightApprovals = "request_flightapprovals";
			public const string TalkToUtmExchange = "talk_utmexchange";
			/// <summary>
			/// Obsolete yet still in Info, accepting every token kind through All, with no consent
			/// and no third-party use.
			/// </summary>
			[System.Obsolete]
			public const string MonitorAirspace = "monitor_airspace";
			/// <summary>
			/// Obsolete yet still in Info for Client, User, Organization and ApiKey tokens (15),
			/// leaving out Device.
			/// </summary>
			[System.Obsolete]
			public const string ManageDcz = "manage_dcz";
			/// <summary>
			/// Client tokens only, with no consent and no third-party use, the same settings as
			/// AAInternalApi.
			/// </summary>
			public const string QueryTenants = "query_tenants";
			/// <summary>
			/// QueryWms and ManageWms share identical settings: no consent, no third-party use, all
			/// token kinds.
			/// </summary>
			public const string QueryWms = "query_wms";
			public const string ManageWms = "manage_wms";
			public const string QueryZone = "query_zone";
			public const string ManageZone = "manage_zone";
			/// <summary>
			/// Strategic and tactical conflict resolution share the same settings: no consent,
			/// third-party use allowed, and token kinds 15, which excludes Device.
			/// </summary>
			public const string StrategicConflictResolution = "strategic_crs";
			public const string TacticalConflictResolution = "tactical_crs";
			public const string PairDevices = "pair_devices";
			/// <summary>
			/// The only entry that names Device among its token kinds: User|Device = 4|16 = 20, so
			/// Client, Organization and ApiKey are not included.
			/// </summary>
			public const string SurveillanceApi = "surveillance_api";
			/// <summary>
			/// Limited to OAuth tokens like RequestFlightApprovals, but without the consent
			/// requirement.
			/// </summary>
			public const string ManageWorkflow = "manage_workflow";
			public const string AzureMaps = "azure_maps";
			/// <summary>
			/// Client tokens only; third-party use is allowed, and user consent is not required.
			/// </summary>
			public const string AirspaceBulkImport = "airspace_bulkimport";
		}

	}
}
