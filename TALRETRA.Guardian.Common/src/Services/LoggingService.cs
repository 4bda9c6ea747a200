/*
 * Keeps the 50 most recent events from the pub/sub bus in a ring buffer for the current session.
 * When an unhandled error is tracked, the buffer is serialized to local storage under "LastLogs"
 * so it can be read back later. Initialize must be called before any events are recorded. Dispose
 * ends both bus subscriptions.
 */
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.PubSub;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;

namespace TALRETRA.Guardian.Common.Services
{
    public class LoggingService : IDisposable
    {
        const int _bufferSize = 50;

        public static LoggingService Instance = new LoggingService();

        object[] _circularBuffer = new object[_bufferSize];
        CompositeDisposable _subscription = new CompositeDisposable();

        /// <summary>
        /// Starting at -1 makes the first increment write slot 0.
        /// </summary>
        int _lastWrittenItem = -1;

        LocalStorageService _localStorage;
        PubSubBus _bus;

        public LoggingService()
            : this(LocalStorageService.Instance, PubSubBus.Instance)
        {
        }

        public LoggingService(LocalStorageService localStorage, PubSubBus bus)
        {
            _localStorage = localStorage;
            _bus = bus;
        }

        public void Initialize()
        {
            var subscription = _bus.EventStream()
                .Subscribe(telEvent =>
                {
                    try
                    {
                        int nextItem = Interlocked.Increment(ref _lastWrittenItem);

                        // After slot 49 the increment gives 50, so the index wraps to 0 and the
                        // oldest entry there is overwritten.
                        if (nextItem >= BufferSize)
                        {
                            _lastWrittenItem = 0;
                            nextItem = 0;
                        }

                        // Slots never written stay null.
                        _circularBuffer[nextItem] = telEvent;
                    }
                    catch (Exception)
                    {
                        // Logging should never fail and cause user disruption
                    }
                });

            _subscription.Add(subscription);

            // Only unhandled errors trigger a save, so the logs leading up to a crash are kept.
            var unhandledErrorSubscription =_bus.EventStream<TrackErrorEvent>()
                .Where(x=> x.IsUnhandled)
                .Subscribe(unhandledError =>
                {
                    SaveLogsToStorage();
                });

            _subscription.Add(unhandledErrorSubscription);
        }

        public List<object> GetSessionLogs()
        {
            var readFromBufferList = _circularBuffer.ToList();
            // The index is read once so both runs use the same split point. For example, with
            // lastWritten 2 the result is slots 2, 1, 0, then 49 down to 3.
            int lastWritten = _lastWrittenItem;

            // Items from the start up to the newest slot come first, then the slots after it,
            // each run reversed.
            var sessionLogsList = new List<object>(
               readFromBufferList.Take(lastWritten + 1)
               .Reverse());

            var reversedBeginningBufferItems = readFromBufferList.Except(sessionLogsList).Reverse();

            sessionLogsList.AddRange(reversedBeginningBufferItems);

            return sessionLogsList;
        }

        public string GetSessionLogsJson()
        {
            var logSnapShot = GetSessionLogs();

            return JsonConvert.SerializeObject(logSnapShot);
        }

        public string GetLastSessionLogsJson()
        {
            try
            {
                // The stored value is the JSON string produced by GetSessionLogsJson. It is read
                // back as a string, not parsed into events. A missing key returns null.
                return _localStorage.Get<string>("LastLogs");
            }
            catch (Exception)
            {
                return null;
            }
        }

        public void SaveLogsToStorage()
        {
            try
            {
                // The storage task is not awaited, so this returns before the save finishes. Any
                // exception thrown while the write is being started is ignored.
                _localStorage.InsertOrReplace("LastLogs", GetSessionLogsJson())
                    .FireAndForgetSafeAsync();
            }
            catch (Exception)
            {
            }
        }

        public int BufferSize
        {
            get
            {
                return _bufferSize;
            }
        }

        public void Dispose()
        {
            _subscription.Dispose();
        }
    }
}
