/*
 * Builds in code the visual tree for one selected-service-level card: a bordered frame around a
 * half-opaque stack holding a header (facility name, optional administrator line, help button), a
 * generated list of items, a terms-and-conditions link and an optional email link. Plain bindings
 * resolve against the card's own binding context, while every command binding goes through
 * ViewModelSource to the nearest ancestor whose binding context is a FlyNowVMV2. The item template
 * is loaded lazily by a nested loader that receives the chain of parent objects with the newly
 * built template, items layout, content and frame placed in front. FindStaticResource walks that
 * parent chain in order and falls back to the application's resources.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using XLabs.Forms.Controls;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlyNowPageV3
    {
        private sealed partial class SelectedServiceLevelCardTemplate
        {
            /// <summary>
            /// Called through the owning DataTemplate's LoadTemplate each time a card is needed, so
            /// every call returns a fresh Frame tree that no other card shares.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var frame = new Frame
                {
                    Padding = 12,
                    StyleClass = new List<string> { "BorderedArea" }
                };
                // A separate name scope per card keeps names registered inside one instance from
                // colliding with those in another card built by the same template.
                NameScope.SetNameScope(frame, new NameScope());

                // Opacity 0.5 on the stack dims every child of the card, because a child's
                // rendered opacity is multiplied by its parent's.
                var content = new StackLayout { Opacity = 0.5 };

                var header = new Grid();
                // The star column takes all width left over after the fixed 20-unit column that
                // holds the help button.
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

                var facilityLayout = new StackLayout();
                Grid.SetColumnSpan(facilityLayout, 1);
                Grid.SetColumn(facilityLayout, 0);

                var facilityName = new Label { FontAttributes = FontAttributes.Bold };
                facilityName.SetBinding(Label.TextProperty, "FacilityName");
                facilityLayout.Children.Add(facilityName);

                var administeredBy = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 12
                };
                // The line shows only while ShowAdministeredBy on the bound item is true.
                administeredBy.SetBinding(VisualElement.IsVisibleProperty, "ShowAdministeredBy");
                administeredBy.SetBinding(Label.TextProperty, "AdministeredBy");
                facilityLayout.Children.Add(administeredBy);
                header.Children.Add(facilityLayout);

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
                // A relative source sends the tap to the page-level view model rather than to the
                // card's item, which is the default binding context here.
                helpButton.SetBinding(Button.CommandProperty, new Binding("ECommerceHelpTextCmd", source: ViewModelSource()));
                header.Children.Add(helpButton);
                content.Children.Add(header);

                var selectedServiceLabel = new Label
                {
                    Text = TextResources.FlyNow_ECommerce_SelectedServiceLevelText,
                    FontAttributes = FontAttributes.Bold,
                    Margin = AAStyles.ElementSpacingSingle_Padding_Top
                };
                content.Children.Add(selectedServiceLabel);

                var itemsLayout = new StackLayout();
                Grid.SetColumnSpan(itemsLayout, 2);
                Grid.SetRow(itemsLayout, 2);
                // BindableLayout creates one child per element of Items, each built from the item
                // template assigned below.
                itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Items");

                var itemTemplate = new DataTemplate();
                var itemTemplateLoader = new SelectedServiceLevelItemTemplate();
                // The array is four slots longer than parentValues: slots 0 to 3 hold the nearest
                // objects and the old chain follows from slot 4, so with three existing parents
                // the new array has seven entries with the originals at 4, 5 and 6.
                var templateParents = new object[parentValues.Length + 4];
                Array.Copy(parentValues, 0, templateParents, 4, parentValues.Length);
                templateParents[0] = itemTemplate;
                templateParents[1] = itemsLayout;
                templateParents[2] = content;
                templateParents[3] = frame;
                // The nested loader needs parentValues and root before its LoadDataTemplate runs,
                // because its resource lookups start from them.
                itemTemplateLoader.parentValues = templateParents;
                itemTemplateLoader.root = root;
                ((IDataTemplate)itemTemplate).LoadTemplate = new Func<object>(itemTemplateLoader.LoadDataTemplate);
                BindableLayout.SetItemTemplate(itemsLayout, itemTemplate);

                var itemsHeader = new Label
                {
                    Text = TextResources.FlyNow_ECommerce_SelectedServiceLevelText,
                    FontAttributes = FontAttributes.Bold,
                    Margin = AAStyles.ElementSpacingSingle_Padding_Top
                };
                itemsLayout.Children.Add(itemsHeader);
                content.Children.Add(itemsLayout);

                var termsLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 12,
                    Margin = AAStyles.ElementSpacingSingle_Padding_Top
                };
                Grid.SetColumn(termsLabel, 1);

                var termsText = new FormattedString();
                termsText.Spans.Add(new Span { Text = TextResources.FlyNow_ECommerce_ViewZone });

                var termsLink = new Span
                {
                    Text = TextResources.FlyNow_ECommerce_TermsAndConditionsText,
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 12,
                    TextColor = (Color)FindStaticResource("AccentColor")
                };
                var termsTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                termsTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenTermsCmd", source: ViewModelSource()));
                // Unlike the command, the parameter uses the card's own binding context, so the
                // tapped link comes from the item's TermsAndConditionsLink.
                termsTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "TermsAndConditionsLink");
                termsLink.GestureRecognizers.Add(termsTap);
                termsText.Spans.Add(termsLink);
                termsLabel.FormattedText = termsText;
                content.Children.Add(termsLabel);

                var emailLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontSize = 12,
                    Margin = AAStyles.ElementSpacingHalf_Padding_Top
                };
                Grid.SetColumn(emailLabel, 1);
                emailLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowFacilityEmail");

                var emailText = new FormattedString();
                emailText.Spans.Add(new Span { Text = TextResources.FlyNow_ECommerce_Contact });
                // The space is its own span so the bold, accent-coloured email that follows keeps
                // its separate formatting.
                emailText.Spans.Add(new Span { Text = " " });

                var emailLink = new Span
                {
                    FontAttributes = FontAttributes.Bold,
                    FontSize = 12,
                    TextColor = (Color)FindStaticResource("AccentColor")
                };
                emailLink.SetBinding(Span.TextProperty, "FacilityEmail");
                var emailTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
                emailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("OpenEmailLink", source: ViewModelSource()));
                // The command comes from the page view model but its argument is the FacilityEmail
                // of this card's item.
                emailTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "FacilityEmail");
                emailLink.GestureRecognizers.Add(emailTap);
                emailText.Spans.Add(emailLink);
                emailLabel.FormattedText = emailText;
                content.Children.Add(emailLabel);

                frame.Content = content;
                return frame;
            }

            /// <summary>
            /// FindAncestorBindingContext climbs the visual parents to the first whose
            /// BindingContext is a FlyNowVMV2, so these commands stay unresolved until the card is
            /// attached under such an element.
            /// </summary>
            private static RelativeBindingSource ViewModelSource()
            {
                return new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlyNowVMV2));
            }

            /// <summary>
            /// The first parent whose dictionary already exists and contains the key wins, and
            /// providers whose IsResourcesCreated is false are skipped; if none has the key, the
            /// application dictionary's indexer is used, which throws when the key is absent there
            /// too.
            /// </summary>
            private object FindStaticResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    if (parent is IResourcesProvider provider
                        && provider.IsResourcesCreated
                        && provider.Resources.TryGetValue(key, out var resource))
                    {
                        return resource;
                    }
                }
                return Application.Current.Resources[key];
            }
        }
    }
}
