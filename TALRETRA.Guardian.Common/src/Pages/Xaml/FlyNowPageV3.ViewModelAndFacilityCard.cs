using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlyNowPageV3 : ContentPage
    {
        /// <summary>
        /// The bound view model.
        /// </summary>
        private FlyNowVM? FlyNowVM;

#if false // ctor() is built once: FlyNowPageV3.DefaultConstructor.cs holds the same code
        /// <summary>
        /// Initializes a new instance of the <see cref="FlyNowPageV3"/> class.
        /// </summary>
        public FlyNowPageV3()
        {
            InitializeComponent();
        }
#endif

        /// <summary>Keeps a reference to the bound view model.</summary>
        protected override void OnBindingContextChanged()
        {
            // The base call runs first so inherited binding context reaches child elements before
            // the reference is captured.
            base.OnBindingContextChanged();

            // Any other context type leaves the previous reference in place, including null.
            if (BindingContext is FlyNowVM flyNowVM)
            {
                FlyNowVM = flyNowVM;
            }
        }

        /// <summary>
        /// Builds the card of a facility with its rates, terms and contact details.
        /// </summary>
        private View CreateFacilityCard()
        {
            // The page's own resources win over the application-wide ones, so a page can override
            // the accent. A missing key in both throws, and a non-colour value fails the cast.
            var accentColor = (Color)(Resources.TryGetValue("AccentColor", out object resource)
                ? resource
                : Application.Current.Resources["AccentColor"]);

            var facilityNameLabel = new Label { FontAttributes = FontAttributes.Bold };
            facilityNameLabel.SetBinding(Label.TextProperty, "FacilityName");

            var administeredByLabel = new Label { FontAttributes = FontAttributes.Bold, FontSize = 12 };
            // Visibility is bound separately, so the label keeps its text but collapses when the
            // item says not to show it.
            administeredByLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowAdministeredBy");
            administeredByLabel.SetBinding(Label.TextProperty, "AdministeredBy");

            var nameStack = new StackLayout();
            Grid.SetColumnSpan(nameStack, 1);
            Grid.SetColumn(nameStack, 0);
            nameStack.Children.Add(facilityNameLabel);
            nameStack.Children.Add(administeredByLabel);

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
            // The command lives on the page-level view model, not on the facility item this card
            // is bound to, so the binding walks up the visual tree to the nearest ancestor whose
            // binding context is of the named type.
            helpButton.SetBinding(Button.CommandProperty, new Binding("ECommerceHelpTextCmd",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlyNowVMV2))));

            // The star column takes the remaining width for the names; the fixed 20-unit column
            // holds the help icon.
            var headerGrid = new Grid
            {
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = GridLength.Star },
                    new ColumnDefinition { Width = 20 }
                }
            };
            headerGrid.Children.Add(nameStack);
            headerGrid.Children.Add(helpButton);

            var serviceLevelLabel = new Label
            {
                Text = TextResources.FlyNow_ECommerce_SelectServiceLevelText,
                FontAttributes = FontAttributes.Bold,
                Margin = AAStyles.ElementSpacingSingle_Padding_Top
            };

            var ratesStack = new StackLayout();
            // Each rate in the item's rate card gets a view from the template below. The
            // collection is re-read whenever the binding source changes.
            ratesStack.SetBinding(BindableLayout.ItemsSourceProperty, "RateCard.Rates");
            // Spans both header columns so the rates use the full card width.
            Grid.SetColumnSpan(ratesStack, 2);
            BindableLayout.SetItemTemplate(ratesStack, new DataTemplate(CreateRateView));
            ratesStack.Children.Add(new Label
            {
                Text = TextResources.FlyNow_ECommerce_SelectServiceLevelText,
                FontAttributes = FontAttributes.Bold,
                Margin = AAStyles.ElementSpacingSingle_Padding_Top
            });

            var termsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The command is resolved on the ancestor view model, while its parameter comes from
            // this card's own item, so tapping opens the terms of this facility's rate card.
            termsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenTermsCmd",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlyNowVMV2))));
            termsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "RateCard.RateCardTerms");

            var termsSpan = new Span
            {
                Text = TextResources.FlyNow_ECommerce_TermsAndConditionsText,
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                TextColor = accentColor
            };
            // The tap is attached to the span alone, so only the highlighted words react and the
            // leading text stays inert.
            termsSpan.GestureRecognizers.Add(termsTap);

            var termsLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                FontSize = 12,
                Margin = AAStyles.ElementSpacingSingle_Padding_Top,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = TextResources.FlyNow_ECommerce_ViewZone },
                        termsSpan
                    }
                }
            };
            Grid.SetColumn(termsLabel, 1);

            var emailTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // Like the terms link, the command comes from the ancestor view model and the e-mail
            // address from the card's item, so one command serves every card.
            emailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenEmailLink",
                source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlyNowVMV2))));
            emailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "FacilityEmail");

            var emailSpan = new Span
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                TextColor = accentColor
            };
            emailSpan.SetBinding(Span.TextProperty, "FacilityEmail");
            // The span's text and the command parameter share one binding path, so the link shown
            // is always the address that gets opened.
            emailSpan.GestureRecognizers.Add(emailTap);

            var emailLabel = new Label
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
                        emailSpan
                    }
                }
            };
            Grid.SetColumn(emailLabel, 1);
            // Hidden as a whole when the item has no contact to show, so the "contact" prefix
            // never appears with an empty address.
            emailLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowFacilityEmail");

            var content = new StackLayout();
            content.Children.Add(headerGrid);
            content.Children.Add(serviceLevelLabel);
            content.Children.Add(ratesStack);
            content.Children.Add(termsLabel);
            content.Children.Add(emailLabel);

            var frame = new Frame
            {
                Padding = 12,
                StyleClass = new List<string> { "BorderedArea" },
                Content = content
            };
            // The whole card is shown or hidden through the item's own flag, so it can be hidden
            // without removing it from the layout.
            frame.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");

            return frame;
        }
    }
}
