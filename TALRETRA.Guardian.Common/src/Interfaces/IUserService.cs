/*
 * Exposes the user's organisation, pilot and drone profile fields, and manages the user's
 * Xamarin.Auth account: login status, profile fetch and update, account upsert directly or from an
 * auth code, refresh and logout. It also keeps a flag for ignoring the next user-store clear.
 * Further members give a payment transfer URL for an order, handle app auth errors and check
 * whether the user's token lacks a named scope.
 */
using System;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.ViewModels;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using Newtonsoft.Json;
using Xamarin.Auth;

namespace TALRETRA.Guardian.Common.Interfaces
{
	public interface IUserService
	{
		string OrganizationName { get; set; }

		string OrganizationEmail { get; set; }

		string OrganizationPhone { get; set; }

		string IcaoAddress { get; set; }

		string PilotLicenseNumber { get; set; }

		string PfcoNumber { get; set; }
        string DroneRegistration { get; set; }

		string DroneSerialNumber { get; set; }

		string MobileNumber { get; set; }

		string DroneMake { get; set; }

		string DroneModel { get; set; }

		double? DroneWeight { get; set; }
		AirFrameType DroneAirframe { get; set; }


		Account GetUserAccount();

		Task<UserProfileInfo> GetUserProfile();

		bool IsLoggedIn();

		bool ShouldNextUserStoreClearBeIgnored();

		void IgnoreNextUserStoreClear(bool userStoreClearShouldBeIgnored);

		DateTime? GetLastLoginTime();

		bool IsVerifiedAccount();

		void LogoutIfLoggedIn();

		Task UpdateAccountWithUserProfile(UserProfileInfo userProfile);

		void UpsertUserAccount(Account account);

		Account AddUserAccount(Account account);

		void UpdateUserAccountWithProfile(Account account, UserProfileInfo userProfileInfo);

		Task UpsertUserAccountWithAuthCode(string code);

		Task<string> GetTransferUrlForPayment(string orderId);

		Task RefreshUserAccount();

		Task<bool> HandleAppAuthError(string errorDesc);
		bool DoesUsersTokenMissScope(string scopeName);
	}
}
