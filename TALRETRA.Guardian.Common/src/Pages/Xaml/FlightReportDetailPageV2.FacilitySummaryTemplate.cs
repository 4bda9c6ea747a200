/*
 * Builds, in code, the view for one facility in a flight report's detail page: a framed vertical
 * stack with the facility name and administrator, a service-level caption, a list of service
 * items, a payment status line and a tappable contact email. Most bindings resolve against the
 * facility item the template is applied to. The border colour and the email command instead look
 * up the element tree to the nearest binding context of type FlightReportDetailVM. A DataTemplate
 * calls LoadDataTemplate each time it needs a view, so every item gets its own element tree.
 */
using System;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlightReportDetailPageV2 : ContentPage
    {
        private sealed partial class FacilitySummaryTemplate
        {
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    Background = (Brush)Application.Current.Resources["BackgroundColor"],
                    Padding = 12
                };
                // The colour comes from the page view model, not the item, so every facility frame
                // shares one border colour. The binding has no value until the frame is attached
                // beneath an element whose binding context is a FlightReportDetailVM.
                frame.SetBinding(Frame.BorderColorProperty, new Binding("Summary.SummaryColor",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlightReportDetailVM))));

                var content = new StackLayout();

                var headerLayout = new StackLayout();
                Grid.SetColumnSpan(headerLayout, 1);
                Grid.SetColumn(headerLayout, 0);

                var facilityNameLabel = new Label { FontAttributes = FontAttributes.Bold };
                facilityNameLabel.SetBinding(Label.TextProperty, "FacilityName");
                headerLayout.Children.Add(facilityNameLabel);

                var administeredByLabel = new Label { FontAttributes = FontAttributes.Bold, FontSize = 12 };
                administeredByLabel.SetBinding(Label.TextProperty, "AdministeredBy");
                headerLayout.Children.Add(administeredByLabel);

                content.Children.Add(headerLayout);

                var serviceLevelLabel = new Label
                {
                    Text = TextResources.FlyNow_ECommerce_SelectedServiceLevelText,
                    FontAttributes = FontAttributes.Bold,
                    Margin = AAStyles.ElementSpacingSingle_Padding_Top
                };
                content.Children.Add(serviceLevelLabel);

                var itemsLayout = new StackLayout();
                Grid.SetColumnSpan(itemsLayout, 2);
                Grid.SetRow(itemsLayout, 2);
                // Each element of the item's Items collection becomes one child. The
                // ServiceItemTemplate factory builds that child with the element as its binding
                // context.
                itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Items");
                BindableLayout.SetItemTemplate(itemsLayout, new DataTemplate(new ServiceItemTemplate().LoadDataTemplate));
                content.Children.Add(itemsLayout);

                var statusLabel = new Label { FontAttributes = FontAttributes.Bold };
                // The caption span is fixed text. The second span takes both its text and its
                // colour from the item, so the status value can be coloured apart from the
                // caption.
                var statusText = new FormattedString();
                statusText.Spans.Add(new Span { Text = TextResources.FlyNow_Ecommerce_PaymentSummary_Status });
                var statusValueSpan = new Span();
                statusValueSpan.SetBinding(Span.TextProperty, "ApprovalPaymentStatusDisplayText");
                statusValueSpan.SetBinding(Span.TextColorProperty, "ApprovalPaymentStatusDisplayColor");
                statusText.Spans.Add(statusValueSpan);
                statusLabel.FormattedText = statusText;
                content.Children.Add(statusLabel);

                var contactLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 12,
                    Margin = AAStyles.ElementSpacingHalf_Padding_Top
                };
                Grid.SetColumn(contactLabel, 1);
                // When ShowFacilityEmail is false the whole contact line is hidden, caption
                // included.
                contactLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowFacilityEmail");

                var contactText = new FormattedString();
                contactText.Spans.Add(new Span { Text = TextResources.FlyNow_ECommerce_Contact });
                contactText.Spans.Add(new Span { Text = " " });

                var emailSpan = new Span
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 12,
                    TextColor = (Color)Application.Current.Resources["AccentColor"]
                };
                emailSpan.SetBinding(Span.TextProperty, "FacilityEmail");

                // The tap recognizer sits on the email span alone, so tapping the caption does
                // nothing. The command comes from the page view model, and the item's
                // FacilityEmail is passed to it as the parameter.
                var emailTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                emailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenEmailLink",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlightReportDetailVM))));
                emailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "FacilityEmail");
                emailSpan.GestureRecognizers.Add(emailTap);

                contactText.Spans.Add(emailSpan);
                contactLabel.FormattedText = contactText;
                content.Children.Add(contactLabel);

                frame.Content = content;
                // The method returns object so that it fits the Func<object> factory that
                // DataTemplate expects, as used for ServiceItemTemplate above.
                return frame;
            }
        }
    }
}
