/*
 * Holds the previous, current and next state text of a flight, and turns its fixed
 * FlightStateStyles value into a hex colour and a frame style name for the view.
 */
using TALRETRA.Guardian.Common.PubSub;

namespace TALRETRA.Guardian.Common.ViewModels
{
    public class FlightStateVM
    {
        public const string red = "#C9302C";
        public const string orange = "#EC971F";
        public const string green = "#449D44";
        public const string grey = "#808080";
        public const string blue = "#4898bf";

        private string _displayName;

        public FlightStateVM(FlightStateStyles style)
        {
            CurrentStyle = style;
        }

        public string PreviousStateText { get; set; }
        public string CurrentStateText { get; set; }
        public string NextStateText { get; set; }

        /// <summary>
        /// The next-state frame is hidden when the next state text is null or empty.
        /// </summary>
        public string NextStateStyle => string.IsNullOrEmpty(NextStateText) ? "FrameInvisible" : "FrameSubtle";

        public bool ShowX { get; set; }

        /// <summary>
        /// Returns CurrentStateText until a display name is set; setting null brings that fallback
        /// back.
        /// </summary>
        public string DisplayName
        {
            get => _displayName ?? CurrentStateText;
            set => _displayName = value;
        }

        /// <summary>
        /// Danger maps to #C9302C, for example. Unlisted styles fall back to grey, matching
        /// CurrentStateStyleName.
        /// </summary>
        public string Color
        {
            get
            {
                return CurrentStyle switch
                {
                    FlightStateStyles.Danger => red,
                    FlightStateStyles.Warning => orange,
                    FlightStateStyles.Success => green,
                    FlightStateStyles.Grey => grey,
                    FlightStateStyles.Blue => blue,
                    _ => grey
                };
            }
        }

        public string CurrentStateStyleName
        {
            get
            {
                return this.CurrentStyle switch
                {
                    FlightStateStyles.Danger => "FrameDanger",
                    FlightStateStyles.Warning => "FrameWarning",
                    FlightStateStyles.Success => "FrameSuccess",
                    FlightStateStyles.Grey => "FrameGrey",
                    FlightStateStyles.Blue => "FrameBlue",
                    _ => "FrameGrey"
                };
            }
        }

        public FlightStateStyles CurrentStyle { get; }
    }
}
