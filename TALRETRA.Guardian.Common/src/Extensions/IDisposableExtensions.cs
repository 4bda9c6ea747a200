/*
 * Registers a subscription or other disposable with a CompositeDisposable and returns it, so the
 * call can be chained.
 */
using System;
using System.Reactive.Disposables;

namespace TALRETRA.Guardian.Common.Extensions
{
    public static class IDisposableExtensions
    {
        /// <summary>
        /// Adds the IDisposable to been Disposed when the CompositeDisposable is Disposed.
        /// </summary>
        public static IDisposable AddToCompositeDisposable(this IDisposable disposable, CompositeDisposable composite)
        {
            // An Rx composite disposes any item added after it is itself disposed. This check
            // turns that silent disposal into an ObjectDisposedException.
            if (composite.IsDisposed)
            {
                throw new ObjectDisposedException(
                    "The composite disposable that you're trying to add the subscription to has already been disposed and will cause undesirable behaviour!");
            }

            composite.Add(disposable);
            return disposable;
        }
    }
}
