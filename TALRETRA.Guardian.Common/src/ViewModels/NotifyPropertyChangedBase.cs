using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Runtime.CompilerServices;

namespace TALRETRA.Guardian.Common.ViewModels
{
    /// <summary>
    /// Base of the view models: raises PropertyChanged and owns the event subscriptions, which are
    /// disposed with the view model.
    /// </summary>
    public abstract class NotifyPropertyChangedBase : INotifyPropertyChanged, IDisposable
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public CompositeDisposable Subscriptions { get; set; } = new CompositeDisposable();

        protected void OnPropChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                Subscriptions?.Dispose();
            }
        }
    }
}
