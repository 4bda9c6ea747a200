/*
 * Tracks progress through a multi-step flight request flow. Assigning StepMode picks one of five
 * fixed step lists and resets to that list's first step. NextStep and PreviousStep then move one
 * index at a time and stop at both ends. The index and the step are always updated together as one
 * pair. Until StepMode is first set, the list is empty, AmountOfSteps is 0 and both moves do
 * nothing.
 */
using System.Collections.Generic;
using System.Linq;

namespace TALRETRA.Guardian.Common.Models
{
    public class CurrentStepSummary
    {
        private readonly List<FlyNowStep> _default = new List<FlyNowStep> { FlyNowStep.FlightDetail };
        private readonly List<FlyNowStep> _defaultWithECommerce = new List<FlyNowStep> { FlyNowStep.FlightDetail, FlyNowStep.ECommerceDetail };
        private readonly List<FlyNowStep> _approvalFlowWithConfirm = new List<FlyNowStep> { FlyNowStep.FlightDetail, FlyNowStep.PilotDetail, FlyNowStep.AircraftDetail, FlyNowStep.Confirm };
        private readonly List<FlyNowStep> _approvalFlow = new List<FlyNowStep> { FlyNowStep.FlightDetail, FlyNowStep.PilotDetail, FlyNowStep.AircraftDetail };
        private readonly List<FlyNowStep> _approvalFlowWithECommerce = new List<FlyNowStep> { FlyNowStep.FlightDetail, FlyNowStep.PilotDetail, FlyNowStep.AircraftDetail, FlyNowStep.ECommerceDetail };
        /// <summary>
        /// This points at one of the fixed lists above, not a copy, so a change made through the
        /// result of GetCurrentModeSteps shows up here.
        /// </summary>
        private List<FlyNowStep> _currentSteps = new List<FlyNowStep>();
        private StepMode _stepMode = StepMode.Default;

        private KeyValuePair<int, FlyNowStep> _currentStep;
        public int CurrentStep => _currentStep.Key;
        public int CurrentStepType => (int)_currentStep.Value;

        public StepMode StepMode
        {
            get => _stepMode;
            set
            {
                _stepMode = value;
                _currentSteps = GetCurrentModeSteps(_stepMode);
                // Any assignment, even of the same mode, restarts at index 0, and every list
                // starts with FlightDetail.
                _currentStep = new KeyValuePair<int, FlyNowStep>(0, _currentSteps[0]);
            }
        }

        public void NextStep()
        {
            // This is the upper stop: in the four-step confirm flow, index 3 (Confirm) stays at 3.
            if (_currentStep.Key < _currentSteps.Count - 1)
            {
                var nextIndex = _currentStep.Key + 1;
                _currentStep = new KeyValuePair<int, FlyNowStep>(nextIndex, _currentSteps[nextIndex]);
            }
        }

        public void PreviousStep()
        {
            if (_currentStep.Key > 0)
            {
                var previousIndex = _currentStep.Key - 1;
                _currentStep = new KeyValuePair<int, FlyNowStep>(previousIndex, _currentSteps[previousIndex]);
            }
        }

        public bool IsLastStep
        {
            get
            {
                // This compares step values, not indexes, which matches position only because no
                // list repeats a step.
                return _currentStep.Value == _currentSteps.LastOrDefault();
            }
        }

        public bool IsFirstStep
        {
            get
            {
                return _currentStep.Value == _currentSteps.FirstOrDefault();
            }
        }

        public int AmountOfSteps
        {
            get
            {
                return _currentSteps.Count;
            }
        }

        public List<FlyNowStep> GetCurrentModeSteps(StepMode stepMode)
        {
            switch (stepMode)
            {
                case StepMode.DefaultWithECommerceStep:
                    return _defaultWithECommerce;

                case StepMode.ApprovalFlow:
                    return _approvalFlow;

                case StepMode.ApprovalFlowWithConfirm:
                    return _approvalFlowWithConfirm;

                case StepMode.ApprovalFlowWithECommerceStep:
                    return _approvalFlowWithECommerce;

                // Default and any value not listed fall back to the single FlightDetail step,
                // where IsFirstStep and IsLastStep are both true.
                default:
                    return _default;
            }
        }
    }
}
