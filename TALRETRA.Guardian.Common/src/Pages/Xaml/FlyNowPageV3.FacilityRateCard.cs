using System;
using System.Collections.Generic;

using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using XLabs.Forms.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlyNowPageV3 : ContentPage
    {
#if false // ctor() is built once: FlyNowPageV3.DefaultConstructor.cs holds the same code
        public FlyNowPageV3()
        {
            InitializeComponent();
        }
#endif

        /// <summary>
        /// Builds the facility rate card. The view's binding context supplies FacilityName,
        /// AdministeredBy, ShowAdministeredBy, FacilityEmail, ShowFacilityEmail and RateCard, so
        /// the same card can be bound to any object with these members.
        /// </summary>
        internal object CreateFacilityRateCardView()
        {
            // A page-level AccentColor takes precedence over the application one. If neither
            // dictionary has the key, the application lookup throws, and a non-Color value fails
            // the cast.
            var accentColor = Resources.TryGetValue("AccentColor", out var pageAccentColor)
                ? (Color)pageAccentColor
                : (Color)Application.Current.Resources["AccentColor"];

            var frame = new Frame
            {
                Padding = 12,
                StyleClass = new List<string> { "BorderedArea" }
            };

            var content = new StackLayout();

            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The help icon gets a fixed 20-unit column and the facility text takes the remaining
            // width.
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

            var facilityInfo = new StackLayout();
            Grid.SetColumnSpan(facilityInfo, 1);
            Grid.SetColumn(facilityInfo, 0);

            var facilityNameLabel = new Label { FontAttributes = FontAttributes.Bold };
            facilityNameLabel.SetBinding(Label.TextProperty, "FacilityName");
            facilityInfo.Children.Add(facilityNameLabel);

            var administeredByLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 12
            };
            // The administrator line is shown only when the view model asks for it, whatever text
            // AdministeredBy holds.
            administeredByLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowAdministeredBy");
            administeredByLabel.SetBinding(Label.TextProperty, "AdministeredBy");
            facilityInfo.Children.Add(administeredByLabel);

            headerGrid.Children.Add(facilityInfo);

            var helpButton = new IconButton
            {
                StyleClass = new List<string> { "Link" },
                FontSize = 16,
                HeightRequest = 25,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(helpButton, 1);
            Grid.SetRow(helpButton, 0);
            helpButton.SetValue(IconButton.IconProperty, "\uF29C");
            helpButton.SetValue(IconButton.IconSizeProperty, 16f);
            // The command lives on the ancestor FlyNowVMV2, not on this card's own binding
            // context, so the binding walks up to the nearest FlyNowVMV2 binding context. If no
            // FlyNowVMV2 ancestor exists, the button has no command.
            helpButton.SetBinding(Button.CommandProperty, new Binding("ECommerceHelpTextCmd",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlyNowVMV2))));
            headerGrid.Children.Add(helpButton);

            content.Children.Add(headerGrid);

            var explanatoryLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(0, 5)
            };
            // The whole block collapses when the rate card has no explanatory text, so its margin
            // leaves no gap.
            explanatoryLayout.SetBinding(VisualElement.IsVisibleProperty, "RateCard.HasExplanatoryText");

            // The explanatory text is rendered as HTML markup, not shown as literal text.
            var explanatoryLabel = new Label
            {
                TextType = TextType.Html,
                FontSize = 12
            };
            explanatoryLabel.SetBinding(Label.TextProperty, "RateCard.RateCardExplanatoryText");
            explanatoryLayout.Children.Add(explanatoryLabel);

            content.Children.Add(explanatoryLayout);

            var ratesLayout = new StackLayout();
            ratesLayout.SetBinding(BindableLayout.ItemsSourceProperty, "RateCard.Rates");
            Grid.SetColumnSpan(ratesLayout, 2);
            // Each entry in RateCard.Rates gets its own view from CreateRateItemView.
            BindableLayout.SetItemTemplate(ratesLayout, new DataTemplate(CreateRateItemView));

            var selectServiceLevelLabel = new Label
            {
                Text = TextResources.FlyNow_ECommerce_SelectServiceLevelText,
                FontAttributes = FontAttributes.Bold,
                Margin = AAStyles.ElementSpacingSingle_Padding_Top
            };
            content.Children.Add(selectServiceLevelLabel);

            content.Children.Add(ratesLayout);

            var termsLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12,
                Margin = AAStyles.ElementSpacingSingle_Padding_Top
            };
            Grid.SetColumn(termsLabel, 1);

            var termsText = new FormattedString();
            termsText.Spans.Add(new Span { Text = TextResources.FlyNow_ECommerce_ViewZone });

            var termsLinkSpan = new Span
            {
                Text = TextResources.FlyNow_ECommerce_TermsAndConditionsText,
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                TextColor = accentColor
            };
            // The tap is attached to the span alone, so only the terms text reacts and the leading
            // text does not.
            var termsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            termsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenTermsCmd",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlyNowVMV2))));
            // The command comes from the page view model, but its parameter is resolved against
            // the card's own binding context, so the tapped card's terms are the ones opened.
            termsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "RateCard.RateCardTerms");
            termsLinkSpan.GestureRecognizers.Add(termsTap);
            termsText.Spans.Add(termsLinkSpan);

            termsLabel.FormattedText = termsText;
            content.Children.Add(termsLabel);

            var contactLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12,
                Margin = AAStyles.ElementSpacingHalf_Padding_Top
            };
            Grid.SetColumn(contactLabel, 1);
            // The contact line is hidden as a whole, including the fixed "contact" prefix, when
            // ShowFacilityEmail is false.
            contactLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowFacilityEmail");

            var contactText = new FormattedString();
            contactText.Spans.Add(new Span { Text = TextResources.FlyNow_ECommerce_Contact });
            // This separate span keeps a space between the prefix and the bound email address.
            contactText.Spans.Add(new Span { Text = " " });

            var emailSpan = new Span
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                TextColor = accentColor
            };
            emailSpan.SetBinding(Span.TextProperty, "FacilityEmail");
            var emailTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The email command also resolves against the ancestor FlyNowVMV2, while the address
            // passed to it comes from the card's own FacilityEmail.
            emailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenEmailLink",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlyNowVMV2))));
            emailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "FacilityEmail");
            emailSpan.GestureRecognizers.Add(emailTap);
            contactText.Spans.Add(emailSpan);

            contactLabel.FormattedText = contactText;
            content.Children.Add(contactLabel);

            frame.Content = content;
            return frame;
        }
    }
}
