/*
 * Builds the row template for a list of rate items: each row is a three-column grid with a bound
 * name, a bold bound cost and a switch bound to the item's Selected flag, whose toggles also go to
 * the page's ECommerceSwitchToggled handler.
 */
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlyNowPageV3 : ContentPage
    {
        
        DataTemplate LoadDataTemplate()
        {
            // The factory lambda runs each time the template creates content, so every row gets
            // its own controls and its own handler subscription, and the bindings resolve against
            // that row's BindingContext.
            var defaultDataTemplate = new DataTemplate(() => 
            {
                // The name column takes whatever width the fixed 65-unit cost column and 50-unit
                // switch column leave, so a 300-unit-wide row gives the name 185 units.
                Grid grid = new Grid
                {
                    ColumnDefinitions =
                {
                    new ColumnDefinition {Width = new GridLength(1,GridUnitType.Star)},
                    new ColumnDefinition {Width = new GridLength(65,GridUnitType.Absolute)},
                    new ColumnDefinition {Width = new GridLength(50,GridUnitType.Absolute)}
                }
                };

                var nameLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(nameLabel, 0);
                nameLabel.SetBinding(Label.TextProperty, "Name");
                grid.Children.Add(nameLabel);

                var costLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    FontAttributes = FontAttributes.Bold
                };
                Grid.SetColumn(costLabel, 1);
                costLabel.SetBinding(Label.TextProperty, "Cost");
                grid.Children.Add(costLabel);

                var switchView = new Switch
                {
                    VerticalOptions = LayoutOptions.Center,
                    IsToggled = false
                };
                Grid.SetColumn(switchView, 2);

                switchView.SetBinding(Switch.IsToggledProperty, "Selected");
                // Toggled fires whenever IsToggled changes, including when the binding first sets
                // Selected to true, so the handler can run while a row is being filled in.
                switchView.Toggled += ECommerceSwitchToggled;
                grid.Children.Add(switchView);
                return grid;
            });

            return defaultDataTemplate;
        }
    }
    }
