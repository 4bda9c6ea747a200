/*
 * Decides once per process whether the app runs for the first time, by checking whether a
 * first-run timestamp key exists in local storage. On the first run StartLaunchExperience stores
 * the current UTC time under that key without waiting for the write and, when the setting allows
 * it, opens the welcome modal without animation. Initialize must come first; before it IsFirstRun
 * is false and StartLaunchExperience does nothing.
 */
using System;
using System.Collections.Generic;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Settings;

namespace TALRETRA.Guardian.Common.Services
{
    public class WelcomeExperienceService
    {
        private const string FirstRunDateSettingName = "FirstRunDateUtc";
        private LocalStorageService localStorageService;

        public static WelcomeExperienceService Instance = new WelcomeExperienceService();
        bool initialized = false;

        public bool IsFirstRun { get; private set; }
        public List<string> WelcomeExperienceImages {get; set;}

        public void Initialize()
        {
            if(this.initialized)
                return;

            this.localStorageService = LocalStorageService.Instance;

            // IsFirstRun is set only here and keeps its value for the rest of the process, even
            // after the key has been written.
            this.IsFirstRun = false == this.localStorageService.HasKey(FirstRunDateSettingName);
                        
            this.initialized = true;
        }

        public void StartLaunchExperience()
        {
            if (this.IsFirstRun)
            {
                // fire-and-forget task to update setting.
                this.localStorageService.InsertOrReplace(FirstRunDateSettingName, DateTime.UtcNow).FireAndForgetSafeAsync(null);

                if (Settings.Settings.ShowWelcomePages)
                {
                    new NavigationEvent
                    {
                        NavigateToModal = typeof(WelcomeExperiencePage),
                        AnimatePageTransition = false
                    }.Broadcast();

                }
            }
            
        }
    }
}
