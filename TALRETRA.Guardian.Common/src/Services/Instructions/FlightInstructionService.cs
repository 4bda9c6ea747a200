/*
 * Keeps the active flight's instruction list and its unanswered count current. Active-flight
 * changes, instruction pushes, poll ticks while a flight is active and direct calls all end in
 * CheckNow, which refetches the whole list under a one-slot lock and emits the count through
 * InstructionsUpdated; a response event patches one entry locally instead. Settings.Current must
 * be set before this type is first used, because Instance runs the constructor, which reads the
 * poll interval.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services.Flight.Model.Flight;
using TALRETRA.Lib.FlightService.Client;
using ActiveFlightService = TALRETRA.Guardian.Common.Services.Flight.FlightService;

namespace TALRETRA.Guardian.Common.Services.Instructions
{
    /// <summary>
    /// Keeps the instructions sent to the active flight: they are fetched again when the active
    /// flight changes, when an instruction push arrives, on every poll interval while a flight is
    /// active, and on CheckNow. Each refresh emits the number of unanswered instructions.
    /// </summary>
    public class FlightInstructionService : IFlightInstructionService
    {
        public static FlightInstructionService Instance = new FlightInstructionService();

        /// <summary>
        /// Lets only one CheckNow run at a time, so overlapping triggers queue and each assigns a
        /// complete list rather than interleaving.
        /// </summary>
        private readonly SemaphoreSlim _checkLock = new SemaphoreSlim(1, 1);

        public FlightInstructionService()
        {
            PubSubEventBase<ActiveFlightEvent>.Subscribe(_ => CheckNow().FireAndForgetSafeAsync());

            PubSubEventBase<PushNotificationEvent>.Subscribe(e =>
            {
                var data = e.Notification?.AdditionalData;
                // Only received pushes count, and only when the data has an instructionId key or
                // an alertId of exactly Instruction; other pushes and pushes without data are
                // ignored.
                if (e.Status == PushEvent.Received && data != null
                    && (data.ContainsKey("instructionId") || (data.TryGetValue("alertId", out var alertId) && alertId == "Instruction")))
                {
                    CheckNow().FireAndForgetSafeAsync();
                }
            });

            PubSubEventBase<InstructionRespondedToEvent>.Subscribe(e =>
            {
                var answered = e.FlightInstructionModel;
                // Matches by Id; if no loaded instruction has that Id, the list and count stay
                // unchanged. Example: three instructions, two New, one of them answered, emits 1.
                var index = Instructions.FindIndex(i => i.Id == answered?.Id);
                if (index >= 0)
                {
                    Instructions[index] = answered;
                    InstructionsUpdated.OnNext(CountUnanswered());
                }
            });

            // Ticks keep coming for the service's lifetime; the Where filter makes them no-ops
            // while there is no active flight.
            Observable.Interval(Settings.Settings.Current.NotificationPollInterval)
                .Where(_ => ActiveFlightService.ActiveFlight != null)
                .Subscribe(_ => CheckNow().FireAndForgetSafeAsync());
        }

        public List<FlightInstructionModel> Instructions { get; private set; } = new List<FlightInstructionModel>();

        public Subject<int> InstructionsUpdated { get; } = new Subject<int>();

        /// <summary>
        /// Newest first.
        /// </summary>
        public async Task<List<FlightInstructionModel>> GetInstructionsForFlight(FlightSummary flight, CancellationToken token = default)
        {
            // flight must not be null here; CheckNow checks the active flight before calling this.
            var result = await Client().GetInstructions(flight.FlightId, null, token);
            return result.Items
                .Select(i => new FlightInstructionModel(i))
                .OrderByDescending(i => i.IssuedAt)
                .ToList();
        }

        public async Task CheckNow()
        {
            await _checkLock.WaitAsync();
            try
            {
                var flight = ActiveFlightService.ActiveFlight;
                // With no active flight or no FlightId the list is emptied, so the emitted count
                // becomes 0; the list is replaced as a whole, not edited.
                Instructions = flight?.FlightId == null
                    ? new List<FlightInstructionModel>()
                    : await GetInstructionsForFlight(flight);
                InstructionsUpdated.OnNext(CountUnanswered());
            }
            catch (Exception ex)
            {
                // On failure the previous list stays and no count is emitted; the error is only
                // broadcast, so callers that fire and forget see no exception.
                new TrackErrorEvent("CheckFlightInstructions", ex, nameof(FlightInstructionService)).Broadcast();
            }
            finally
            {
                _checkLock.Release();
            }
        }

        public async Task<FlightInstructionModel> GetInstruction(string instructionId, CancellationToken token = default)
        {
            return new FlightInstructionModel(await Client().Get(instructionId, token));
        }

        /// <summary>
        /// Counts only entries in state New; any other state is left out of the count.
        /// </summary>
        private int CountUnanswered() => Instructions.Count(i => i.State == FlightInstructionState.New);

        /// <summary>
        /// A client is built on every call from the current Env's base URL, so a switch of
        /// environment applies to the next request.
        /// </summary>
        private static IFlightInstructionClient Client() =>
            RefitClientFactory.ForUser<IFlightInstructionClient>(Settings.Settings.Env.FlightServiceBaseUrl);
    }
}
