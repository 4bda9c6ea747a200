#pragma warning disable CS1591

using System.Collections.Generic;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using Xamarin.Forms;
using XLabs.Forms.Controls;

namespace TALRETRA.Guardian.Common.Pages.Xaml {
    
    
    public partial class FlyNowPageV3 : global::Xamarin.Forms.ContentPage {

        private static DataTemplate CreateServiceLevelTemplate() {
            return new DataTemplate(() => {
                var frame = new Frame {
                    Padding = 12d,
                    StyleClass = new List<string> { "BorderedArea" }
                };

                var content = new StackLayout { Opacity = 0.5 };

                var headerGrid = new Grid();
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(20) });

                var facilityStack = new StackLayout();
                Grid.SetColumnSpan(facilityStack, 1);
                Grid.SetColumn(facilityStack, 0);

                var facilityLabel = new Label();
                facilityLabel.SetBinding(Label.TextProperty, "FacilityName");
                facilityLabel.FontAttributes = FontAttributes.Bold;
                facilityStack.Children.Add(facilityLabel);

                var administeredByLabel = new Label();
                administeredByLabel.SetBinding(VisualElement.IsVisibleProperty, "ShowAdministeredBy");
                administeredByLabel.SetBinding(Label.TextProperty, "AdministeredBy");
                administeredByLabel.FontAttributes = FontAttributes.Bold;
                administeredByLabel.FontSize = 12;
                facilityStack.Children.Add(administeredByLabel);

                headerGrid.Children.Add(facilityStack);

                var helpButton = new IconButton {
                    StyleClass = new List<string> { "Link" }
                };
                Grid.SetColumn(helpButton, 1);
                Grid.SetRow(helpButton, 0);
                helpButton.SetValue(IconButton.IconProperty, "\uF29C");
                helpButton.SetValue(IconButton.IconSizeProperty, 16f);
                helpButton.FontSize = 16;
                helpButton.HeightRequest = 25d;
                helpButton.VerticalOptions = LayoutOptions.Start;
                helpButton.SetBinding(Button.CommandProperty, new Binding(
                    "ECommerceHelpTextCmd",
                    source: new RelativeBindingSource(RelativeBindingSourceMode.FindAncestorBindingContext, typeof(FlyNowVMV2))));
                headerGrid.Children.Add(helpButton);

                content.Children.Add(headerGrid);

                var serviceLevelLabel = new Label {
                    Text = TextResources.FlyNow_ECommerce_SelectedServiceLevelText,
                    FontAttributes = FontAttributes.Bold,
                    Margin = AAStyles.ElementSpacingSingle_Padding_Top
                };
                content.Children.Add(serviceLevelLabel);

                var itemsStack = new StackLayout();
                BindableLayout.SetItemTemplate(itemsStack, CreateServiceLevelItemTemplate());
                itemsStack.SetBinding(BindableLayout.ItemsSourceProperty, "Items");
                content.Children.Add(itemsStack);

                frame.Content = content;
                return frame;
            });
        }

        private static DataTemplate CreateServiceLevelItemTemplate() {
            return new DataTemplate(() => {
                var itemGrid = new Grid();
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });

                var nameLabel = new Label { VerticalOptions = LayoutOptions.Center };
                Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                itemGrid.Children.Add(nameLabel);

                var costLabel = new Label {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End
                };
                Grid.SetColumn(costLabel, 1);
                costLabel.SetBinding(Label.TextProperty, "Cost");
                costLabel.FontAttributes = FontAttributes.Bold;
                itemGrid.Children.Add(costLabel);

                return itemGrid;
            });
        }
    }
}
#pragma warning restore CS1591
