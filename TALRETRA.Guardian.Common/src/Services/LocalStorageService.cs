/*
 * Stores values as JSON strings in the Xamarin.Forms application property dictionary and saves
 * that dictionary after each change. Reads deserialize back to the requested type. Most failures
 * are caught, reported as a TrackErrorEvent, and turned into false or a default value. Because
 * exceptions don't escape, callers can't tell a missing key from a failed read.
 */
using TALRETRA.Guardian.Common.Interfaces;
using TALRETRA.Guardian.Common.PubSub;
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Services
{
    public class LocalStorageService : ILocalStorageService
    {
        public static LocalStorageService Instance = new LocalStorageService();

        public async Task ClearLocalStorage()
        {
            Application.Current.Properties.Clear();
            await Application.Current.SavePropertiesAsync();
        }

        public bool HasKey(string key)
        {
            try
            {
                // A null Application.Current gives false instead of throwing.
                return Application.Current?.Properties.ContainsKey(key) ?? false;
            }
            catch (Exception e)
            {
                new TrackErrorEvent("HasKeyFailed", e, typeof(LocalStorageService).Name);
                return false;
            }
        }

        public async Task<bool> Remove(string key)
        {
            try
            {
                // A missing key returns false without saving.
                if (!HasKey(key)) return false;

                var response = Application.Current.Properties.Remove(key);

                await Application.Current.SavePropertiesAsync();

                return response;
            }
            catch (Exception e)
            {
                new TrackErrorEvent("RemoveFailed", e, typeof(LocalStorageService).Name);
                return false;
            }
        }

        public T Get<T>(string key)
        {
            try
            {
                // A missing key gives default(T). For example, InsertOrReplace("n", 5) stores the
                // string "5", and Get<int>("n") turns it back into 5.
                return Application.Current.Properties.ContainsKey(key) ? JsonConvert.DeserializeObject<T>(Application.Current.Properties[key].ToString()) : default;
            }
            catch (Exception e)
            {
                new TrackErrorEvent("GetFailed", e, typeof(LocalStorageService).Name);
                return default;
            }
        }

        public async Task InsertOrReplace<T>(string key, T item)
        {
            try
            {
                string serialized = JsonConvert.SerializeObject(item);

                // The indexer replaces an existing value. Add is used only for a new key.
                if (Application.Current.Properties.ContainsKey(key))
                {
                    Application.Current.Properties[key] = serialized;
                }
                else
                {
                    Application.Current.Properties.Add(key, serialized);
                }

                await Application.Current.SavePropertiesAsync();
            }
            catch (Exception e)
            {
                try
                {
                    // On failure the key is taken out of the in-memory dictionary. Any error from
                    // that removal is ignored, so only the original error is reported.
                    Application.Current.Properties.Remove(key);
                }
                catch (Exception)
                {
                }
                new TrackErrorEvent("InsertOrReplaceFailed", e, typeof(LocalStorageService).Name);
            }
        }

        public async Task ForceSave()
        {
            await Application.Current.SavePropertiesAsync();
        }
    }
}
