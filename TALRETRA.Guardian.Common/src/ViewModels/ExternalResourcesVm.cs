/*
 * Builds the list of named commands shown as external resources from app settings. When welcome
 * pages are enabled, it appends one more command that broadcasts a navigation event to open
 * WelcomeExperiencePage modally. The list is built once, in the constructor.
 */
using TALRETRA.Guardian.Common.Commands;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Pages.Xaml;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Settings;
using System.Collections.ObjectModel;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class ExternalResourcesVm : NotifyPropertyChangedBase
    {
        private ObservableCollection<NamedCommand> _commands;
        public ObservableCollection<NamedCommand> Commands
        {
            get { return _commands; }
            set
            {
                _commands = value;
                OnPropChanged(nameof(Commands));
            }
        }

        public ExternalResourcesVm()
        {
            CreateCommands();
        }

        private void CreateCommands()
        {
            // The new collection holds the configured items, so the Add below does not change the
            // settings list.
            Commands = new ObservableCollection<NamedCommand>(Settings.Settings.ExternalResources);

            if (Settings.Settings.ShowWelcomePages)
            {
                // The title is formatted with the app name through a function instead of a fixed
                // string.
                Commands.Add(new NamedCommand(
                    () => string.Format(TextResources.Command_ReRunTutorial_Title, Settings.Settings.AppName),
                    new BroadcastEventCommand(new NavigationEvent
                    {
                        NavigateToModal = typeof(WelcomeExperiencePage)
                    })
                ));
            }
        }
    }
}
