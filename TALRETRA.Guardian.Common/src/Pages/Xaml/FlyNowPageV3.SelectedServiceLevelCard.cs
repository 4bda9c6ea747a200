/*
 * Builds in code the view for one facility card on the page: a bordered frame whose contents are
 * dimmed to half opacity. Header text, the email address and the visibility flags bind to the
 * item's own binding context. The help, terms and email commands are looked up on the nearest
 * ancestor binding context of type FlyNowVMV2. The facility's "Items" collection is drawn through
 * a nested template built by LoadServiceLevelDataTemplate, so that method must return a view for a
 * single service-level entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using Xamarin.Essentials;

using XLabs.Forms.Controls;
using TALRETRA.Guardian.Common;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.Pages;
using TALRETRA.Guardian.Common.ViewModels;
using TALRETRA.Guardian.Common.Services;

using TALRETRA.ECommerce.Types;
using Xamarin.Forms;

using TALRETRA.Guardian.Common.Converters;

using TALRETRA.Lib.FlightService.PublicTypes;

using TALRETRA.Guardian.Common;
using TALRETRA.Guardian.Common.Models;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlyNowPageV3 : ContentPage
    {
        /// <summary>
        /// Returns object so it can serve as the factory passed to a DataTemplate constructor, and
        /// each call builds a new view tree for one facility item.
        /// </summary>
        private object LoadFacilityDataTemplate()
        {
            // The first column takes all the remaining width for the facility text, and the second
            // is a fixed 20 units wide for the help button.
            var headerGrid = new Grid();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

            var facilityStack = new StackLayout();
            Grid.SetColumnSpan(facilityStack, 1);
            Grid.SetColumn(facilityStack, 0);

            var facilityNameLabel = new Label { FontAttributes = FontAttributes.Bold };
            facilityNameLabel.SetBinding(Label.TextProperty, "FacilityName");
            facilityStack.Children.Add(facilityNameLabel);

            var administeredByLabel = new Label { FontAttributes = FontAttributes.Bold, FontSize = 12d };
            // The administering-body line is shown only while the item's ShowAdministeredBy flag
            // is true.
            administeredByLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowAdministeredBy");
            administeredByLabel.SetBinding(Label.TextProperty, "AdministeredBy");
            facilityStack.Children.Add(administeredByLabel);

            headerGrid.Children.Add(facilityStack);

            var helpButton = new IconButton
            {
                StyleClass = new List<string> { "Link" },
                FontSize = 16d,
                HeightRequest = 25d,
                VerticalOptions = LayoutOptions.Start
            };
            Grid.SetColumn(helpButton, 1);
            Grid.SetRow(helpButton, 0);
            helpButton.SetValue(IconButton.IconProperty, "\uF29C");
            helpButton.SetValue(IconButton.IconSizeProperty, 16f);
            // The command is taken from the ancestor view model rather than the facility item,
            // because a plain binding path would resolve against the item itself.
            helpButton.SetBinding(Button.CommandProperty, new Binding("ECommerceHelpTextCmd",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlyNowVMV2))));
            headerGrid.Children.Add(helpButton);

            var serviceLevelStack = new StackLayout();
            Grid.SetColumnSpan(serviceLevelStack, 2);
            Grid.SetRow(serviceLevelStack, 2);
            // Creates one child per element of the item's Items collection, each built by the
            // service-level template.
            serviceLevelStack.SetBinding(BindableLayout.ItemsSourceProperty, "Items");
            BindableLayout.SetItemTemplate(serviceLevelStack, new DataTemplate(LoadServiceLevelDataTemplate));
            var selectedServiceLevelLabel = new Label
            {
                Text = TextResources.FlyNow_ECommerce_SelectedServiceLevelText,
                FontAttributes = FontAttributes.Bold,
                Margin = AAStyles.ElementSpacingSingle_Padding_Top
            };

            // Uses an AccentColor defined on this page if there is one, and otherwise the
            // application-wide resource; the cast assumes the stored value is a Color.
            Color accentColor = Resources != null && Resources.TryGetValue("AccentColor", out var pageAccentColor)
                ? (Color)pageAccentColor
                : (Color)Application.Current.Resources["AccentColor"];

            var termsSpan = new Span
            {
                Text = TextResources.FlyNow_ECommerce_TermsAndConditionsText,
                FontAttributes = FontAttributes.Bold,
                FontSize = 12d,
                TextColor = accentColor
            };
            var termsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Tapping the bold terms text sends the item's TermsAndConditionsLink as the parameter
            // to the ancestor's OpenTermsCmd.
            termsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenTermsCmd",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlyNowVMV2))));
            termsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "TermsAndConditionsLink");
            termsSpan.GestureRecognizers.Add(termsTap);

            // The terms line is plain lead-in text followed by the tappable accent-coloured span,
            // so only the second part reacts to taps.
            var termsText = new FormattedString();
            termsText.Spans.Add(new Span { Text = TextResources.FlyNow_ECommerce_ViewZone });
            termsText.Spans.Add(termsSpan);

            var termsLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12d,
                Margin = AAStyles.ElementSpacingSingle_Padding_Top,
                FormattedText = termsText
            };
            Grid.SetColumn(termsLabel, 1);

            var emailSpan = new Span
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 12d,
                TextColor = accentColor
            };
            // The same FacilityEmail value is both shown as text and passed to OpenEmailLink when
            // tapped.
            emailSpan.SetBinding(Span.TextProperty, "FacilityEmail");
            var emailTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            emailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenEmailLink",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlyNowVMV2))));
            emailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "FacilityEmail");
            emailSpan.GestureRecognizers.Add(emailTap);

            var contactText = new FormattedString();
            contactText.Spans.Add(new Span { Text = TextResources.FlyNow_ECommerce_Contact });
            // A separate space span keeps the lead-in text apart from the address.
            contactText.Spans.Add(new Span { Text = " " });
            contactText.Spans.Add(emailSpan);

            var contactLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12d,
                Margin = AAStyles.ElementSpacingHalf_Padding_Top,
                FormattedText = contactText
            };
            Grid.SetColumn(contactLabel, 1);
            // Hides the whole contact line when ShowFacilityEmail is false.
            contactLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowFacilityEmail");

            // The order in which children are added sets the top-to-bottom layout: header,
            // selected-level label, service levels, terms, then contact.
            var content = new StackLayout { Opacity = 0.5 };
            content.Children.Add(headerGrid);
            content.Children.Add(selectedServiceLevelLabel);
            content.Children.Add(serviceLevelStack);
            content.Children.Add(termsLabel);
            content.Children.Add(contactLabel);

            return new Frame
            {
                Padding = 12d,
                StyleClass = new List<string> { "BorderedArea" },
                Content = content
            };
        }
    }
}
