/*
 * Sends every broadcast object through one shared Rx subject, and each subscriber filters for its
 * own type.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace TALRETRA.Guardian.Common.PubSub
{
	public class PubSubBus : IDisposable
	{
		private Subject<object> _bus = new Subject<object>();

		public static PubSubBus Instance = new PubSubBus();

		protected PubSubBus()
		{
		}

		public IObservable<T> EventStream<T>()
		{
			// OfType also lets subclasses of T through.
			return _bus.OfType<T>();
		}

		public IObservable<object> EventStream()
		{
			return _bus;
		}

		public void BroadcastEvent<T>(T obj)
		{
			// OnNext calls each matching subscriber in turn on the caller's thread before it
			// returns.
			_bus.OnNext(obj);
		}

		public void Dispose()
		{
			_bus.Dispose();
		}
	}
}
