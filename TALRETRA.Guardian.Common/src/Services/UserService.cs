/*
 * Manages the signed-in user. OAuth tokens and profile values live in an account kept by the
 * platform account store, and profile and drone details live in local storage under fixed keys.
 * Login exchanges an authorization code for tokens, saves them with UpsertUserAccount, then
 * fetches the profile and merges it into the same account. RefreshUserAccount trades the refresh
 * token for a new access token and logs out on rejection. Most methods catch exceptions, broadcast
 * a TrackErrorEvent and return a default value, and store access blocks on tasks under a lock on
 * the lazy store holder.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using System.Web;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.Utilities;
using TALRETRA.IdentityManager.Client;
using TALRETRA.Lib.FlightService.PublicTypes.FlightPlan;
using Newtonsoft.Json;
using Refit;
using Xamarin.Auth;
using TALRETRA.Guardian.Common.Services.Instructions;
using Xamarin.Essentials;
using TALRETRA.Guardian.Common.Services.Notifications;

namespace TALRETRA.Guardian.Common.Services
{
    using Settings = TALRETRA.Guardian.Common.Settings.Settings;

    public class UserService : IUserService
    {
        /// <summary>
        /// These strings are the storage keys, and stored values are read back only under the exact
        /// same key. Changing one, including the spelling of the drone serial number key, stops
        /// earlier saved values from being found.
        /// </summary>
        private const string OrganizationNameSettingName = "OrganizationName";
        private const string OrganizationPhoneSettingName = "OrganizationPhone";
        private const string OrganizationEmailSettingName = "OrganizationEmail";
        private const string PilotLicenseNumberSettingName = "PilotLicenseNumber";
        private const string PfcoNumberSettingName = "PfcoNumber";
        private const string MobileNumberSettingName = "MobileNumber";
        private const string IcaoAddressSettingName = "IcaoAddress";
        private const string DroneRegistrationSettingName = "DroneRegistration";
        private const string DroneSerialNumberSettingName = "DroneSerialNumnber";
        private const string DroneMakeSettingName = "DroneMake";
        private const string DroneModelSettingName = "DroneModel";
        private const string DroneWeightSettingName = "DroneWeight";
        private const string DroneAirframeSettingName = "DroneAirframe";

        private readonly ILocalStorageService _localStorage;
        /// <summary>
        /// Created on first use, so the account store for the app name is built only when an
        /// account operation first runs; the Lazy object itself is also the lock target for store
        /// writes.
        /// </summary>
        private readonly Lazy<IAccountStore> _accountStore;
        private readonly Lazy<HttpClientFactory> _httpClientFactory;
        /// <summary>
        /// Only set by IgnoreNextUserStoreClear and read by ShouldNextUserStoreClearBeIgnored;
        /// nothing else in this class acts on it.
        /// </summary>
        private bool _shouldIgnoreNextUserStoreClear;

        public UserService(ILocalStorageService localStorage)
        {
            _localStorage = localStorage;
            _httpClientFactory = new Lazy<HttpClientFactory>(() => HttpClientFactory.Instance);
            _accountStore = new Lazy<IAccountStore>(() => AccountStoreFactory.Create(Settings.AppName));
        }

        /// <summary>
        /// Each setter starts the storage write and returns without waiting, so the caller neither
        /// waits for the write nor sees its outcome.
        /// </summary>
        public string OrganizationName
        {
            get => _localStorage.Get<string>(OrganizationNameSettingName);
            set => _localStorage.InsertOrReplace(OrganizationNameSettingName, value).FireAndForgetSafeAsync();
        }

        public string OrganizationEmail
        {
            get => _localStorage.Get<string>(OrganizationEmailSettingName);
            set => _localStorage.InsertOrReplace(OrganizationEmailSettingName, value).FireAndForgetSafeAsync();
        }

        public string OrganizationPhone
        {
            get => _localStorage.Get<string>(OrganizationPhoneSettingName);
            set => _localStorage.InsertOrReplace(OrganizationPhoneSettingName, value).FireAndForgetSafeAsync();
        }

        public string PilotLicenseNumber
        {
            get => _localStorage.Get<string>(PilotLicenseNumberSettingName);
            set => _localStorage.InsertOrReplace(PilotLicenseNumberSettingName, value).FireAndForgetSafeAsync();
        }

        public string PfcoNumber
        {
            get => _localStorage.Get<string>(PfcoNumberSettingName);
            set => _localStorage.InsertOrReplace(PfcoNumberSettingName, value).FireAndForgetSafeAsync();
        }

        public string MobileNumber
        {
            get => _localStorage.Get<string>(MobileNumberSettingName);
            set => _localStorage.InsertOrReplace(MobileNumberSettingName, value).FireAndForgetSafeAsync();
        }

        public string IcaoAddress
        {
            get => _localStorage.Get<string>(IcaoAddressSettingName);
            set => _localStorage.InsertOrReplace(IcaoAddressSettingName, value).FireAndForgetSafeAsync();
        }

        public string DroneRegistration
        {
            get => _localStorage.Get<string>(DroneRegistrationSettingName);
            set => _localStorage.InsertOrReplace(DroneRegistrationSettingName, value).FireAndForgetSafeAsync();
        }

        public string DroneMake
        {
            get => _localStorage.Get<string>(DroneMakeSettingName);
            set => _localStorage.InsertOrReplace(DroneMakeSettingName, value).FireAndForgetSafeAsync();
        }

        public string DroneModel
        {
            get => _localStorage.Get<string>(DroneModelSettingName);
            set => _localStorage.InsertOrReplace(DroneModelSettingName, value).FireAndForgetSafeAsync();
        }

        public double? DroneWeight
        {
            get => _localStorage.Get<double?>(DroneWeightSettingName);
            set => _localStorage.InsertOrReplace(DroneWeightSettingName, value).FireAndForgetSafeAsync();
        }

        public AirFrameType DroneAirframe
        {
            get => _localStorage.Get<AirFrameType>(DroneAirframeSettingName);
            set => _localStorage.InsertOrReplace(DroneAirframeSettingName, value).FireAndForgetSafeAsync();
        }

        public string DroneSerialNumber
        {
            get => _localStorage.Get<string>(DroneSerialNumberSettingName);
            set => _localStorage.InsertOrReplace(DroneSerialNumberSettingName, value).FireAndForgetSafeAsync();
        }

        public async void LogoutIfLoggedIn()
        {
            if (IsLoggedIn())
            {
                await Logout();
            }
        }

        /// <summary>
        /// True whenever the store yields any account. Because GetAccount returns null on store
        /// errors, a failed read looks the same as being logged out.
        /// </summary>
        public bool IsLoggedIn() => GetAccount() != null;

        /// <summary>
        /// Returns false when there is no account or no access_token, so a logged-out user is never
        /// reported as missing a scope. A token that cannot be parsed as a JWT counts as missing
        /// it. Otherwise each claim value gets a substring test, so asking for flights is satisfied
        /// by a claim value flights.read, and claim types are not checked.
        /// </summary>
        public bool DoesUsersTokenMissScope(string scopeName)
        {
            var userAccount = GetAccount();

            if (userAccount == null)
                return false;

            if (!userAccount.Properties.TryGetValue("access_token", out var accessToken))
                return false;

            System.IdentityModel.Tokens.Jwt.JwtSecurityToken jwtToken;
            try
            {
                jwtToken = new System.IdentityModel.Tokens.Jwt.JwtSecurityToken(accessToken);
            }
            catch(ArgumentException)
            {
                //Some arena apps aren't getting back valid jwt tokens
                return true;
            }

            return jwtToken.Claims.Any(claim => claim.Value.Contains(scopeName)) == false;
        }

        /// <summary>
        /// If no account exists the error is tracked and nothing is cleared. Otherwise eight
        /// profile and drone values are set to null, while OrganizationEmail, OrganizationPhone,
        /// PfcoNumber, DroneWeight and DroneAirframe keep their stored values.
        /// </summary>
        private async Task Logout()
        {
            Account userAccount;
            try
            {
                userAccount = GetUserAccount();
            }
            catch (UnauthorizedAccessException uae)
            {
                new TrackErrorEvent("Logout", uae, "UserService").Broadcast();
                return;
            }


            MobileNumber = null;
            IcaoAddress = null;
            DroneSerialNumber = null;
            DroneRegistration = null;
            PilotLicenseNumber = null;
            OrganizationName = null;
            DroneMake = null;
            DroneModel = null;

            // BeforeLogOut is broadcast while the account still exists; the account is deleted and
            // LoggedOut broadcast only in a continuation after a 500 ms delay.
            new AuthenticationEvent { EventType = AuthenticationEventType.BeforeLogOut }.Broadcast();
            await Task.Delay(500).ContinueWith(async e =>
                {
                    await _accountStore.Value.Delete(userAccount);
                    new AuthenticationEvent { EventType = AuthenticationEventType.LoggedOut }.Broadcast();
                }
            );
        }

        public bool ShouldNextUserStoreClearBeIgnored()
        {
            return _shouldIgnoreNextUserStoreClear;
        }

        public DateTime? GetLastLoginTime()
        {
            // A missing key gives null; the stored value is the UTC time written at login.
            return !_localStorage.HasKey("lastLoginTime") ? (DateTime?)null : _localStorage.Get<DateTime>("lastLoginTime");
        }

        /// <summary>
        /// Only the exact string 1 counts as verified; AddPropertiesFromAccessToken decides what
        /// that property holds.
        /// </summary>
        public bool IsVerifiedAccount()
        {
            var account = GetAccount();
            return account != null &&
                account.Properties.ContainsKey("verified") &&
                account.Properties["verified"] == "1";
        }

        /// <summary>
        /// Throws UnauthorizedAccessException instead of returning null; Logout and
        /// RefreshUserAccount rely on this to stop early.
        /// </summary>
        public Account GetUserAccount()
        {
            var account = GetAccount();
            if (account == null)
            {
                throw new UnauthorizedAccessException("User not logged in");
            }
            return account;
        }

        /// <summary>
        /// Verification is derived from the token before saving. A failed save is tracked but not
        /// rethrown, and lastLoginTime is still written and the account returned, so the caller
        /// cannot tell that the save failed.
        /// </summary>
        public Account AddUserAccount(Account account)
        {
            try
            {
                AddPropertiesFromAccessToken(account.Properties);

                // Locking the Lazy holder serializes store writes across threads, and Wait blocks
                // the caller until the store finishes.
                lock (_accountStore)
                    _accountStore.Value.SetAccount(account).Wait();
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("AddUserAccount", ex, "UserService").Broadcast();
            }

            _localStorage.InsertOrReplace("lastLoginTime", DateTime.UtcNow).FireAndForgetSafeAsync();

            return account;
        }

        /// <summary>
        /// Merges profile values into the given account before saving it. Unlike AddUserAccount, it
        /// neither re-derives verification nor touches lastLoginTime.
        /// </summary>
        public void UpdateUserAccountWithProfile(Account account, UserProfileInfo userProfileInfo)
        {
            account.Properties.AddRange(userProfileInfo.ToPropertyDictionary());

            try
            {
                lock (_accountStore)
                    _accountStore.Value.SetAccount(account).Wait();
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("UpdateUserAccountWithProfile", ex, "UserService").Broadcast();
            }
        }

        /// <summary>
        /// Replaces every stored account with this one, so afterwards GetAccount's first account is
        /// this one. Any failure is tracked and not rethrown.
        /// </summary>
        public void UpsertUserAccount(Account account)
        {
            try
            {
                AddPropertiesFromAccessToken(account.Properties);

                lock (_accountStore)
                {
                    //DO NOT USE SetAccount - this makes a iOS key exchange issue where deserialization of Account objects, fails on an iPhone 13 running iOS 15+ becomes **VERY** slow!
                    //very important to maintain this functionality.

                    var accounts = _accountStore.Value.FindAccounts().Result;
                    foreach (var a in accounts)
                    {
                        _accountStore.Value.Delete(a).Wait();
                    }

                    _accountStore.Value.Save(account).Wait();
                }
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("UpsertUserAccount", ex, "UserService").Broadcast();
            }
        }

        /// <summary>
        /// A null profile returns at once without touching lastLoginTime. Otherwise the current
        /// account is read, merged and upserted under the same lock. Monitor locks are re-entrant,
        /// so UpsertUserAccount taking the lock again on this thread does not deadlock.
        /// lastLoginTime is written even if the merge failed.
        /// </summary>
        public async Task UpdateAccountWithUserProfile(UserProfileInfo userProfile)
        {
            if (userProfile == null)
            {
                return;
            }

            try
            {
                lock (_accountStore)
                {
                    var currentAccount = GetUserAccount();
                    currentAccount.Properties.AddRange(userProfile.ToPropertyDictionary());
                    UpsertUserAccount(currentAccount);
                }
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("UpdateAccountWithUserProfile", ex, "UserService").Broadcast();
            }

            await _localStorage.InsertOrReplace("lastLoginTime", DateTime.UtcNow);
        }

        /// <summary>
        /// Errors from the main profile request and its deserialization reach the caller. When the
        /// identity manager is enabled its values replace five fields, with MobileNumber falling
        /// back to PhoneNumber; a failure there is tracked and the unmerged profile is returned.
        /// </summary>
        public async Task<UserProfileInfo> GetUserProfile()
        {
            var clientWrapper = await _httpClientFactory.Value.GetUserAuthenticatedAsync();
            var userProfileJson = await clientWrapper.HttpClient.GetStringAsync(Settings.Env.UserProfileEndpoint);
            var userProfile = JsonConvert.DeserializeObject<UserProfileInfo>(userProfileJson);

            if (Settings.UseIdentityManager)
            {
                try
                {
                    var imUserProfileService = CreateIdentityManagerUserProfileClient();
                    var identManagerUserProfile = (await imUserProfileService.GetUserAsync("me")).Content;
                    if (identManagerUserProfile != null)
                    {
                        userProfile.Preferences = identManagerUserProfile.Preferences;
                        userProfile.EmailAddress = identManagerUserProfile.Email;
                        userProfile.FirstName = identManagerUserProfile.FirstName;
                        userProfile.LastName = identManagerUserProfile.LastName;
                        userProfile.MobileNumber = identManagerUserProfile.MobileNumber ?? identManagerUserProfile.PhoneNumber;
                    }
                }
                catch (Exception ex)
                {
#pragma warning disable CS0612 // Type or member is obsolete
                    new TrackErrorEvent("GetIdentityServicePreferences", ex, "UserService").Broadcast();
#pragma warning restore CS0612 // Type or member is obsolete
                }
            }

            return userProfile;
        }

        /// <summary>
        /// Takes a user-authenticated client and points its base address at the identity manager
        /// domain, against which Refit resolves the interface's requests.
        /// </summary>
        private IUserProfileService CreateIdentityManagerUserProfileClient()
        {
            var httpClient = _httpClientFactory.Value.GetUserAuthenticatedHttpClient();
            httpClient.BaseAddress = new Uri(Settings.Env.IdentityManagerDomain);
            return RestService.For<IUserProfileService>(httpClient);
        }

        /// <summary>
        /// Blocks on the store's task and takes the first account. A null list gives null, and any
        /// exception is tracked and also gives null.
        /// </summary>
        private Account GetAccount()
        {
            try
            {
                var accounts = _accountStore.Value.FindAccounts().Result;
                return accounts?.FirstOrDefault();
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("GetAccount", ex, "UserService").Broadcast();
                return null;
            }
        }

        /// <summary>
        /// Performs an OAuth authorization code grant as a form post carrying the client
        /// credentials. The account must be saved before the profile step, because
        /// UpdateAccountWithUserProfile reads it back through GetUserAccount. Any failure is
        /// tracked and swallowed, so the caller learns of success only by checking IsLoggedIn.
        /// </summary>
        public async Task UpsertUserAccountWithAuthCode(string code)
        {
            try
            {
                var clientWrapper = await _httpClientFactory.Value.GetClientAuthenticatedAsync();
                var formPost = new FormUrlEncodedContent(new Dictionary<string, string>
                {
                    ["client_id"] = Settings.Env.ClientId,
                    ["client_secret"] = Settings.Env.ClientSecret,
                    ["grant_type"] = "authorization_code",
                    ["code"] = code,
                    ["redirect_uri"] = Settings.Env.RedirectUrl
                });
                var response = await clientWrapper.HttpClient.PostAsync(Settings.Env.AccessTokenUrl, formPost);
                response.EnsureSuccessStatusCode();
                var responseString = await response.Content.ReadAsStringAsync();
                var properties = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseString);
                // The account is created with an empty username. A failed token request throws
                // above and leaves the stored account untouched.
                UpsertUserAccount(new Account(string.Empty, properties));

                var userProfile = await GetUserProfile();
                await UpdateAccountWithUserProfile(userProfile);
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("UpsertUserAccountWithAuthCode", ex, "UserService").Broadcast();
            }
        }

        /// <summary>
        /// Requests a transfer token using the ecommerce client id and the encoded redirect, then
        /// builds a transfer URL carrying the token and a payment action. A non-success status, a
        /// response without token (its KeyNotFoundException is caught) or any other error gives an
        /// empty string.
        /// </summary>
        public async Task<string> GetTransferUrlForPayment(string orderId)
        {
            var env = Settings.Env;

            try
            {
                var client = _httpClientFactory.Value.GetUserAuthenticatedHttpClient();
                var url = $"{env.TransferTokenUrl}?clientId={env.EcommerceClientId}&redirectUri={HttpUtility.UrlEncode(env.EcommerceAuthRedirectUrl)}";
                var response = await client.GetAsync(url);

                if (response.IsSuccessStatusCode)
                {
                    var responseString = await response.Content.ReadAsStringAsync();
                    var result = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseString);

                    var transferToken = result["token"];
                    var returnUrl = Settings.Env.EcommercePaymentReturnUrl;
                    var transferUrl = env.EcommerceTransferUrl;

                    transferUrl += $"?token={transferToken}";
                    // The whole action path is URL-encoded once, with orderId and returnUrl
                    // inserted unencoded before that. Spaces in the app name become hyphens, so My
                    // App becomes My-App.
                    transferUrl += "&action=" + HttpUtility.UrlEncode("/payment/method?orderId=" + orderId + "&returnUrl=" + returnUrl + "&returnButtonText=" + Settings.AppName.Replace(' ', '-'));
                    return transferUrl;
                }
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("RequestTransferToken", ex, "UserService").Broadcast();
            }

            return string.Empty;
        }

        /// <summary>
        /// Uses an unauthenticated client because the request itself carries the client credentials
        /// and refresh token. A missing token property or a non-success response starts a logout
        /// and throws. That exception, like every other one here, is caught below and tracked, so
        /// the method does not throw.
        /// </summary>
        public async Task RefreshUserAccount()
        {
            try
            {
                //Authenticated client cannot be used in this config and refreshing authentication
                var clientWrapper = await _httpClientFactory.Value.GetUnauthenticatedClient();


                var authAccount = GetUserAccount();
                if (!authAccount.Properties.ContainsKey("access_token") ||
                    !authAccount.Properties.ContainsKey("refresh_token"))
                {
                    LogoutIfLoggedIn();
                    throw new UnauthorizedAccessException("User not authenticated");
                }

                var postData = new Dictionary<string, string>
                {
                    ["grant_type"] = "refresh_token",
                    ["client_id"] = Settings.Env.ClientId,
                    ["client_secret"] = Settings.Env.ClientSecret,
                    ["refresh_token"] = authAccount.Properties["refresh_token"],
                    ["scope"] = Settings.UserScopes
                };

                var formPost = new FormUrlEncodedContent(postData);
                var response = await clientWrapper.HttpClient.PostAsync(Settings.Env.AccessTokenUrl, formPost);
                // The body is read and parsed before the status check, so an error body that
                // cannot be read as a string dictionary throws here and is tracked without the
                // logout below.
                var responseString = await response.Content.ReadAsStringAsync();
                var properties = JsonConvert.DeserializeObject<Dictionary<string, string>>(responseString);

                if (!response.IsSuccessStatusCode)
                {
                    LogoutIfLoggedIn();
                    throw new UnauthorizedAccessException("User not authenticated");
                }

                // A successful response without access_token throws KeyNotFoundException before
                // anything is assigned, so the error is tracked and the stored account stays
                // unchanged.
                authAccount.Properties["access_token"] = properties["access_token"];
                // A response without a new refresh_token keeps the stored refresh token.
                if (properties.TryGetValue("refresh_token", out var refreshToken))
                    authAccount.Properties["refresh_token"] = refreshToken;
                UpsertUserAccount(authAccount);
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("RefreshUserAccount", ex, "UserService").Broadcast();
            }
        }

        /// <summary>
        /// Sets verified to 1 whenever an access token exists, then in JWT mode overwrites it with
        /// the urn:aa:verified claim value. For example, a claim value of true stores true, which
        /// IsVerifiedAccount rejects because it accepts only 1. Without an access token the
        /// properties are left untouched, and a token that fails to parse keeps the 1.
        /// </summary>
        private void AddPropertiesFromAccessToken(Dictionary<string, string> properties)
        {
            if (!properties.TryGetValue("access_token", out var accessToken))
                return;

            properties["verified"] = "1";

            if (!Settings.Env.UseJwtTokens)
                return;

            try
            {
                var jwtToken = new System.IdentityModel.Tokens.Jwt.JwtSecurityToken(accessToken);
                var verifiedClaim = jwtToken.Claims.FirstOrDefault(c => c.Type == "urn:aa:verified");
                if (verifiedClaim != null)
                {
                    properties["verified"] = verifiedClaim.Value;
                }
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("AddPropertiesFromAccessToken", ex, "UserService").Broadcast();
            }
        }

        /// <summary>
        /// Reads the ec value from the error description and parses it as a login error code. If
        /// parsing fails, loginError keeps the enum's default value and goes to the case for that
        /// value. Only ExpiredAccessToken triggers a refresh, so true means a refresh was tried,
        /// not that it succeeded, since RefreshUserAccount swallows its own errors.
        /// </summary>
        public async Task<bool> HandleAppAuthError(string errorDesc)
        {
            var refreshedAuth = false;

            try
            {
                var errorCode = QueryStringParser.GetValue(errorDesc, "ec");
                Enum.TryParse(errorCode, out AppAuthLoginErrorCode loginError);

                switch (loginError)
                {
                    case AppAuthLoginErrorCode.pfctorttms:
                    case AppAuthLoginErrorCode.CouldNotExchangeAuthorizationCodeForToken:
                    case AppAuthLoginErrorCode.CouldNotRetrieveResource:
                        new TrackErrorEvent($"AppAuth.{loginError}", null, "ProductStoreVM").Broadcast();
                        break;
                    case AppAuthLoginErrorCode.ExpiredAccessToken:
                        new TrackErrorEvent("AppAuth.ExpiredAccessToken", null, "ProductStoreVM").Broadcast();
                        await RefreshUserAccount();
                        refreshedAuth = true;
                        break;
                    case AppAuthLoginErrorCode.UnregisteredDevice:
                    default:
                        new TrackErrorEvent($"AppAuth.{loginError}", null, "ProductStoreVM").Broadcast();
                        break;
                }
            }
            catch (Exception ex)
            {
                new TrackErrorEvent("WebEvent." + errorDesc, ex, "ProductStoreVM").Broadcast();
            }

            return refreshedAuth;
        }

        /// <summary>
        /// Shared instance built over the shared local storage service; the field is public and not
        /// read-only.
        /// </summary>
        public static IUserService Instance = new UserService(LocalStorageService.Instance);

        public void IgnoreNextUserStoreClear(bool userStoreClearShouldBeIgnored)
        {
            _shouldIgnoreNextUserStoreClear = userStoreClearShouldBeIgnored;
        }
    }
}
