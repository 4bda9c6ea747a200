using System;
using System.Windows.Input;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.PubSub;
using Xamarin.Essentials;

namespace TALRETRA.Guardian.Common.Commands
{
    /// <summary>
    /// Opens a link in the system browser: the link given to the constructor, or else the command
    /// parameter. A missing or malformed link shows an alert instead.
    /// </summary>
    public class OpenLinkCommand : ICommand
    {
        private readonly string _url;

        public OpenLinkCommand()
        {
        }

        public OpenLinkCommand(string url)
        {
            _url = url;
        }

        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter) => true;

        public void Execute(object parameter)
        {
            var url = _url ?? parameter?.ToString();
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                new UserAlertEvent
                {
                    Title = TextResources.OpenUrlCommand_InvalidLinkAlert_Title,
                    Message = TextResources.OpenUrlCommand_InvalidLinkAlert_Body
                }.Broadcast();
                return;
            }

            Launcher.OpenAsync(uri).FireAndForgetSafeAsync(ex =>
                new TrackErrorEvent("OpenLink", ex, nameof(OpenLinkCommand)).Broadcast());
        }
    }
}
