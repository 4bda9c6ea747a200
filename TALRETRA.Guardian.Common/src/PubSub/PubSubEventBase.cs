/*
 * Gives each event type a fluent Broadcast method and static subscribe helpers, all routed through
 * the PubSubBus singleton. An event pushes itself onto the bus, and subscribers get the stream
 * filtered to T. Their handlers run on the publisher's thread, on a given scheduler, or on the UI
 * thread, where exceptions are rebroadcast as a TrackErrorEvent.
 */
using Xamarin.Forms;
using System;
using System.Diagnostics;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace TALRETRA.Guardian.Common.PubSub
{
	public class PubSubEventBaseBroadcast
	{
		public void BroadcastEvent()
		{
			PubSubBus.Instance.BroadcastEvent(this);
		}
	}

   //this class takes subscribe instructions, and sets a static broadcast event and applys payload
	public class PubSubEventBase<T> : PubSubEventBaseBroadcast where T : class
	{
	    public T Broadcast()
	    {
	        BroadcastEvent();
	        // The double cast works only when T is the deriving class itself, as in class X :
	        // PubSubEventBase<X>.
	        return (T)(object)this;
	    }

	    public static IDisposable Subscribe(Action<T> func)
		{
               return PubSubBus.Instance.EventStream<T>().Subscribe(func);
		}

          public static IDisposable SubscribeOn(Action<T> func, IScheduler scheduler)//custom thread to run "func" in
          {
               return PubSubBus.Instance.EventStream<T>().ObserveOn(scheduler).Subscribe(func);
          }

          public static IDisposable SubscribeOnUIThread(Action<T> func)
		{
		    return PubSubBus.Instance.EventStream<T>().Subscribe(item =>
		    {
		        // Each item is queued on the main thread, so the handler runs after the
		        // publisher's call returns.
		        Device.BeginInvokeOnMainThread(() =>
		        {
		            try
		            {
		                func(item);
		            }
		            catch (Exception ex)
		            {
		                new TrackErrorEvent("SubscribeOnUIThread", ex, func.ToString()).Broadcast();
		                if (Debugger.IsAttached)
		                    throw ex;
		            }
		        });
		    });
		}

		/// <summary>
		/// Broadcasts the event from the UI thread; the task ends once every synchronous handler has run.
		/// </summary>
		public static Task PublishOnUIThreadAsync(T evt)
		{
			return Device.InvokeOnMainThreadAsync(() => PubSubBus.Instance.BroadcastEvent(evt));
		}

		public static IDisposable SubscribeOnUIThreadAsync(Func<T, Task> func)
		{
			return PubSubBus.Instance.EventStream<T>().Subscribe(item =>
			{
				// The awaited func lets the catch also see failures that happen after its first
				// await.
				Device.BeginInvokeOnMainThread(async () =>
				{
					try
					{
						await func(item);
					}
					catch (Exception ex)
					{
						new TrackErrorEvent("SubscribeOnUIThreadAsync", ex, func.ToString()).Broadcast();
					}
				});
			});
		}
	}
}
