// Stand-in for the Xamarin.Auth sign-in SDK (not served here): the sign-in activity; instead of a web view it runs the authenticator's browser step and finishes when that ends.
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;

namespace Xamarin.Auth
{
    public class WebAuthenticatorActivity : Activity
    {
        public class State
        {
            public WebAuthenticator Authenticator { get; set; }
        }

        public static readonly ActivityStateRepository<State> StateRepo = new ActivityStateRepository<State>();

        protected override async void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var state = StateRepo.Remove(Intent.GetStringExtra("StateKey"));
            await state.Authenticator.BrowseAsync();
            Finish();
        }
    }

    /// <summary>Keeps objects an Intent cannot carry, under a key that it can.</summary>
    public class ActivityStateRepository<T>
    {
        readonly Dictionary<string, T> _states = new Dictionary<string, T>();

        public string Add(T state)
        {
            var key = Guid.NewGuid().ToString("N");
            lock (_states)
                _states[key] = state;
            return key;
        }

        public T Remove(string key)
        {
            lock (_states)
            {
                _states.Remove(key, out var state);
                return state;
            }
        }
    }
}
