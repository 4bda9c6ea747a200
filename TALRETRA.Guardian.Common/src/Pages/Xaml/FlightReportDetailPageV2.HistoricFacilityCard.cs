using System;

using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    /// <summary>
    /// Flight Report Detail
    /// </summary>
    public partial class FlightReportDetailPageV2 : ContentPage
    {
#if false // ctor() is built once: the same code is in FlightReportDetailPageV2.xaml.cs
        /// <summary>
        /// Constructor
        /// </summary>
        public FlightReportDetailPageV2()
        {
            InitializeComponent();
        }
#endif

        /// <summary>
        /// Layout children method
        /// </summary>
        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            base.LayoutChildren(x, y, width, height);
        }

        /// <summary>
        /// Builds the summary shown for a facility of the report
        /// </summary>
        private View CreateFacilitySummaryView()
        {
            // Bindings that name this source resolve against the nearest ancestor whose
            // BindingContext is a FlightReportDetailVM, while the plain string bindings below
            // resolve against the facility item that is this view's own BindingContext.
            var reportSource = new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlightReportDetailVM));

            var frame = new Frame
            {
                Opacity = 0.5,
                Background = (Brush)GetResource("BackgroundColor"),
                Padding = new Thickness(12),
            };
            // The border colour comes from the report-level summary, so every facility frame
            // shares the same colour.
            frame.SetBinding(Frame.BorderColorProperty, new Binding("Summary.SummaryColor", source: reportSource));

            var facilityName = new Label { FontAttributes = FontAttributes.Bold };
            facilityName.SetBinding(Label.TextProperty, "FacilityName");

            var administeredBy = new Label { FontAttributes = FontAttributes.Bold, FontSize = 12 };
            administeredBy.SetBinding(Label.TextProperty, "AdministeredBy");

            var facilityHeader = new StackLayout { Children = { facilityName, administeredBy } };
            // Grid attached properties take effect only when the element's parent is a Grid; here
            // the parent is a StackLayout.
            Grid.SetColumnSpan(facilityHeader, 1);
            Grid.SetColumn(facilityHeader, 0);

            var serviceLevel = new Label
            {
                Text = TextResources.FlyNow_ECommerce_SelectedServiceLevelText,
                FontAttributes = FontAttributes.Bold,
                Margin = AAStyles.ElementSpacingSingle_Padding_Top,
            };

            var items = new StackLayout();
            Grid.SetColumnSpan(items, 2);
            Grid.SetRow(items, 2);
            items.SetBinding(BindableLayout.ItemsSourceProperty, "Items");
            // Each element of Items is rendered with CreateFacilityItemView and takes that element
            // as its BindingContext.
            BindableLayout.SetItemTemplate(items, new DataTemplate(CreateFacilityItemView));

            var statusValue = new Span();
            statusValue.SetBinding(Span.TextProperty, "ApprovalPaymentStatusDisplayText");
            statusValue.SetBinding(Span.TextColorProperty, "ApprovalPaymentStatusDisplayColor");

            var paymentStatus = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = TextResources.FlyNow_Ecommerce_PaymentSummary_Status },
                        statusValue,
                    },
                },
            };

            var termsLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12,
                Margin = AAStyles.ElementSpacingSingle_Padding_Top,
                IsVisible = false,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = TextResources.FlyNow_ECommerce_ViewZone },
                        new Span
                        {
                            Text = TextResources.FlyNow_ECommerce_TermsAndConditionsText,
                            FontAttributes = FontAttributes.Bold,
                            FontSize = 12,
                            TextColor = (Color)GetResource("AccentColor"),
                        },
                    },
                },
            };
            Grid.SetColumn(termsLabel, 1);

            var emailTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The command lives on the report view model rather than on the facility, so the tap
            // has to reach up through the ancestor source; the facility's own e-mail is passed as
            // the parameter.
            emailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenEmailLink", source: reportSource));
            emailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "FacilityEmail");

            var emailValue = new Span
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                TextColor = (Color)GetResource("AccentColor"),
            };
            emailValue.SetBinding(Span.TextProperty, "FacilityEmail");
            // The recognizer sits on the span, so only a tap on the address text runs the command,
            // not a tap on the label prefix.
            emailValue.GestureRecognizers.Add(emailTap);

            var contactLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12,
                Margin = AAStyles.ElementSpacingHalf_Padding_Top,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = TextResources.FlyNow_ECommerce_Contact },
                        new Span { Text = " " },
                        emailValue,
                    },
                },
            };
            Grid.SetColumn(contactLabel, 1);
            // When ShowFacilityEmail is false the whole contact line is hidden, prefix included.
            contactLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowFacilityEmail");

            frame.Content = new StackLayout
            {
                Children = { facilityHeader, serviceLevel, items, paymentStatus, termsLabel, contactLabel },
            };

            return frame;
        }

        /// <summary>
        /// Looks up a resource on the page, then on the application
        /// </summary>
        private object GetResource(string key)
        {
            // Page resources take precedence over application resources with the same key; a key
            // found in neither makes the application indexer throw.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            return Application.Current.Resources[key];
        }
    }
}
