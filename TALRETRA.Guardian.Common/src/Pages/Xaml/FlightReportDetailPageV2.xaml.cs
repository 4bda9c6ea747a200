using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.ViewModels;
using TALRETRA.Guardian.Common.Views;
using TALRETRA.Lib.Geo;
using NetTopologySuite.Geometries;
using Newtonsoft.Json.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FlightReportDetailPageV2 : ContentPage
    {
        #region Fields

        #endregion

        #region Constructor

        public FlightReportDetailPageV2()
        {
            InitializeComponent();
        }

        #endregion

        #region Templates

        /// <summary>
        /// Each read of this property builds a new DataTemplate instance.
        /// </summary>
        private DataTemplate InstructionItemTemplate => new DataTemplate(() =>
        {
            var item = new FlightInstructionListItemView
            {
                Margin = new Thickness(0, 0, 0, 12)
            };
            item.SetBinding(FlightInstructionListItemView.SubtitleProperty, "IssuedAt");
            item.SetBinding(FlightInstructionListItemView.StateProperty, "State");
            item.SetBinding(FlightInstructionListItemView.DescriptionProperty, "Instruction");
            // If the converter key is not found, the cast yields null and the raw State value
            // reaches the hazard background unconverted.
            item.SetBinding(FlightInstructionListItemView.HazardBackgroundProperty,
                new Binding("State", converter: FindResource("InstructionStateToColorConverter") as IValueConverter));

            var tapGesture = new TapGestureRecognizer();
            tapGesture.Tapped += InstructionTapped;
            // The whole bound item becomes the CommandParameter, which the Tapped handler receives
            // as TappedEventArgs.Parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            item.GestureRecognizers.Add(tapGesture);

            return item;
        });

        private DataTemplate FrameLabelTemplate => new DataTemplate(() =>
        {
            var label = new Label
            {
                StyleClass = new List<string> { "FrameLabel" }
            };
            // "." binds the item itself, so each list entry is shown as its own text.
            label.SetBinding(Label.TextProperty, ".");
            return label;
        });

        private object FindResource(string key)
        {
            // Page resources are searched before the application's, so a page entry shadows an app
            // entry with the same key; null comes back when neither holds it.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;

            var appResources = Application.Current?.Resources;
            return appResources != null && appResources.TryGetValue(key, out value) ? value : null;
        }

        #endregion

#if false // InstructionTapped is built once: FlightReportDetailPageV2.ViewModelAndLifecycle.cs holds the copy that forwards to the view model
        private void InstructionTapped(object? sender, EventArgs e)
        {
            Console.WriteLine(e);
        }
#endif
    }
}
