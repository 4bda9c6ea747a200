/*
 * An Rx scheduler that runs scheduled work on the Xamarin.Forms main thread, exposed through the
 * single instance Current.
 */
using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.PubSub
{
	/// <summary>
	/// Runs Rx work on the Xamarin.Forms UI thread (Device.BeginInvokeOnMainThread / Device.StartTimer).
	/// </summary>
	public class XamarinUIScheduler : LocalScheduler
	{
		public static XamarinUIScheduler Current { get; } = new XamarinUIScheduler();

		private XamarinUIScheduler()
		{
		}

		/// <summary>
		/// Due times at or below zero are posted straight to the main thread; longer ones use a
		/// one-shot timer, whose callback returns false. Disposing the result before the work runs
		/// sets cancel, so Run skips the action; disposing it afterwards disposes what the action
		/// returned.
		/// </summary>
		public override IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
		{
			var work = new SingleAssignmentDisposable();
			var cancel = new BooleanDisposable();
			void Run()
			{
				if (!cancel.IsDisposed)
					work.Disposable = action(this, state);
			}

			var due = Scheduler.Normalize(dueTime);
			if (due == TimeSpan.Zero)
			{
				Device.BeginInvokeOnMainThread(Run);
			}
			else
			{
				Device.StartTimer(due, () =>
				{
					Run();
					return false;
				});
			}
			return new CompositeDisposable(cancel, work);
		}
	}
}
