using System;
using Xamarin.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Collections.Generic;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using TALRETRA.Guardian.Common.Views;
using Newtonsoft.Json;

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
        /// Builds the bordered summary card for one authority's approval request. Each element
        /// binds by property name to the item's binding context, so those names must match the item
        /// model or the bindings resolve to nothing, with no error raised.
        /// </summary>
        private View LoadFacilitySummaryTemplate()
        {
            // A page-level AccentColor overrides the application one. If neither exists, the
            // application indexer throws and the cast fails.
            var accentColor = (Color)(Resources.TryGetValue("AccentColor", out var pageAccentColor)
                ? pageAccentColor
                : Application.Current.Resources["AccentColor"]);

            var facilityNameLabel = new Label { FontAttributes = FontAttributes.Bold };
            facilityNameLabel.SetBinding(Label.TextProperty, "FacilityName");

            var administeredByLabel = new Label { FontAttributes = FontAttributes.Bold, FontSize = 12 };
            // The label is hidden unless ShowAdministeredBy is true, even when AdministeredBy has
            // text.
            administeredByLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowAdministeredBy");
            administeredByLabel.SetBinding(Label.TextProperty, "AdministeredBy");

            var headerLayout = new StackLayout { Children = { facilityNameLabel, administeredByLabel } };
            // These grid settings take effect only when a parent is a Grid. Inside the StackLayout
            // below they have no effect on layout.
            Grid.SetColumnSpan(headerLayout, 1);
            Grid.SetColumn(headerLayout, 0);

            var serviceLevelLabel = new Label
            {
                Text = TextResources.FlyNow_ECommerce_SelectedServiceLevelText,
                FontAttributes = FontAttributes.Bold,
                Margin = AAStyles.ElementSpacingSingle_Padding_Top
            };

            var itemsLayout = new StackLayout();
            Grid.SetColumnSpan(itemsLayout, 2);
            Grid.SetRow(itemsLayout, 2);
            itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Items");
            // One row is created per element of Items, and an empty or null source shows no rows.
            BindableLayout.SetItemTemplate(itemsLayout, new DataTemplate(LoadServiceItemTemplate));

            var paymentStatusSpan = new Span();
            paymentStatusSpan.SetBinding(Span.TextProperty, "ApprovalPaymentStatusDisplayText");
            paymentStatusSpan.SetBinding(Span.TextColorProperty, "ApprovalPaymentStatusDisplayColor");

            var paymentStatusLabel = new Label
            {
                FontAttributes = FontAttributes.Bold,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { Text = TextResources.FlyNow_Ecommerce_PaymentSummary_Status },
                        paymentStatusSpan
                    }
                }
            };

            var termsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            // The command lives on the page's FlyNowVMV2, not on the item, so the binding walks up
            // to the nearest ancestor whose binding context is that type. The link itself still
            // comes from the item, as the command parameter.
            termsTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("OpenTermsCmd", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlyNowVMV2))));
            termsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "TermsAndConditionsLink");

            var termsSpan = new Span
            {
                Text = TextResources.FlyNow_ECommerce_TermsAndConditionsText,
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                TextColor = accentColor
            };
            // The tap is attached to the span, so only the highlighted terms text responds, not
            // the leading text.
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
            // This uses the same ancestor lookup as the terms link. The item's FacilityEmail is
            // passed as the parameter, and the same value is also the visible text of the span.
            emailTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("OpenEmailLink", source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlyNowVMV2))));
            emailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "FacilityEmail");

            var emailSpan = new Span
            {
                FontAttributes = FontAttributes.Bold,
                FontSize = 12,
                TextColor = accentColor
            };
            emailSpan.SetBinding(Span.TextProperty, "FacilityEmail");
            emailSpan.GestureRecognizers.Add(emailTap);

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
                        emailSpan
                    }
                }
            };
            Grid.SetColumn(contactLabel, 1);
            // The whole contact line, including the tappable e-mail, is hidden when
            // ShowFacilityEmail is false.
            contactLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowFacilityEmail");

            // The children are stacked vertically in the order listed, and that order is the order
            // shown on the card.
            var contentLayout = new StackLayout
            {
                Children =
                {
                    headerLayout,
                    serviceLevelLabel,
                    itemsLayout,
                    paymentStatusLabel,
                    termsLabel,
                    contactLabel
                }
            };

            return new Frame
            {
                Padding = 12,
                StyleClass = new List<string> { "BorderedArea" },
                Content = contentLayout
            };
        }
    }
}
