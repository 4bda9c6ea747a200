// Stand-in for the Xamarin.Auth sign-in SDK (not served here): the authenticator bases, their events and the browser step (an HTTP GET of the sign-in page that follows its redirects, with the SDK's error alert).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Android.Content;

namespace Xamarin.Auth
{
    public delegate Task<string> GetUsernameAsyncFunc(IDictionary<string, string> accountProperties);

    public abstract class Authenticator
    {
        public string Title { get; set; }

        public bool HasCompleted { get; private set; }

        public bool IgnoreErrorsWhenCompleted { get; set; }

        public event EventHandler<AuthenticatorCompletedEventArgs> Completed;

        public event EventHandler<AuthenticatorErrorEventArgs> Error;

        public Intent GetUI(Context context) => GetPlatformUI(context);

        protected abstract Intent GetPlatformUI(Context context);

        public void OnSucceeded(string username, IDictionary<string, string> accountProperties) =>
            OnSucceeded(new Account(username, accountProperties));

        public void OnSucceeded(Account account) => Complete(account);

        public void OnCancelled() => Complete(null);

        public void OnError(string message) => RaiseError(new AuthenticatorErrorEventArgs(message));

        public void OnError(Exception exception) => RaiseError(new AuthenticatorErrorEventArgs(exception));

        void Complete(Account account)
        {
            if (HasCompleted)
                return;
            HasCompleted = true;
            Completed?.Invoke(this, new AuthenticatorCompletedEventArgs(account));
        }

        void RaiseError(AuthenticatorErrorEventArgs e)
        {
            if (HasCompleted && IgnoreErrorsWhenCompleted)
                return;
            Error?.Invoke(this, e);
        }
    }

    public abstract class WebAuthenticator : Authenticator
    {
        public bool ClearCookiesBeforeLogin { get; set; } = true;

        public abstract Task<Uri> GetInitialUrlAsync();

        public virtual void OnPageLoading(Uri url)
        {
        }

        public virtual void OnPageLoaded(Uri url)
        {
        }

        protected override Intent GetPlatformUI(Context context)
        {
            var intent = new Intent(context, typeof(WebAuthenticatorActivity));
            intent.PutExtra("ClearCookies", ClearCookiesBeforeLogin);
            intent.PutExtra("StateKey", WebAuthenticatorActivity.StateRepo.Add(new WebAuthenticatorActivity.State { Authenticator = this }));
            return intent;
        }

        /// <summary>Whether the authenticator takes over at this address (its redirect), so the browser stops there.</summary>
        internal virtual bool Handles(Uri url) => false;

        /// <summary>
        /// The browser step: loads the sign-in page and follows its redirects (a fresh client, so no cookies are
        /// kept), telling the authenticator of each page, until the authenticator takes over; then waits for it to
        /// complete. A page that does not send the browser on ends it as a user closing the browser would (a page
        /// in error is an error); an error is shown in an alert first, as the SDK's sign-in screen does.
        /// </summary>
        internal async Task BrowseAsync()
        {
            var ended = new TaskCompletionSource<bool>();
            string error = null;
            EventHandler<AuthenticatorCompletedEventArgs> completed = (s, e) => ended.TrySetResult(true);
            EventHandler<AuthenticatorErrorEventArgs> failed = (s, e) => { error = e.Message; ended.TrySetResult(false); };
            Completed += completed;
            Error += failed;
            try
            {
                using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
                for (var url = await GetInitialUrlAsync(); ;)
                {
                    OnPageLoading(url);
                    if (HasCompleted || Handles(url))
                    {
                        await ended.Task;
                        break;
                    }
                    var response = await http.GetAsync(url);
                    if (response.Headers.Location == null)
                    {
                        OnPageLoaded(url);
                        if (!response.IsSuccessStatusCode)
                            throw new AuthException($"The sign-in page {url} answered {(int)response.StatusCode}.");
                        break;
                    }
                    url = new Uri(url, response.Headers.Location);
                }
            }
            catch (Exception e)
            {
                OnError(e);
            }
            finally
            {
                Completed -= completed;
                Error -= failed;
            }
            if (error != null && Xamarin.Forms.Application.Current?.MainPage is { } page)
                await page.DisplayAlert("Authentication Error", error, "OK");
            OnCancelled();
        }

        internal static Dictionary<string, string> FormDecode(string encoded) =>
            encoded.TrimStart('?', '#').Split('&', StringSplitOptions.RemoveEmptyEntries)
                .Select(pair => pair.Split('=', 2))
                .ToDictionary(kv => Decode(kv[0]), kv => kv.Length > 1 ? Decode(kv[1]) : string.Empty);

        static string Decode(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));
    }

    public class AuthenticatorCompletedEventArgs : EventArgs
    {
        public AuthenticatorCompletedEventArgs(Account account) => Account = account;

        public bool IsAuthenticated => Account != null;

        public Account Account { get; }
    }

    public class AuthenticatorErrorEventArgs : EventArgs
    {
        public AuthenticatorErrorEventArgs(string message) => Message = message;

        public AuthenticatorErrorEventArgs(Exception exception) : this(exception.Message) => Exception = exception;

        public string Message { get; }

        public Exception Exception { get; }
    }

    public class AuthException : Exception
    {
        public AuthException(string message) : base(message)
        {
        }
    }
}
