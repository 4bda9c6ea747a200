/*
 * Builds the row template for a list of confirmation items: a two-column grid with a wrapping
 * label on the left and a switch on the right, both bound to the row's item.
 */
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlyNowPageV2 : ContentPage
    {
        private static DataTemplate CreateConfirmationItemTemplate()
        {
            // The factory runs once per created row, so each row gets its own grid, label and
            // switch.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // The star column takes the remaining width, so long labels wrap beside the fixed
                // 50-unit switch column.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

                var label = new Label
                {
                    LineBreakMode = LineBreakMode.WordWrap,
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(label, 0);
                label.SetBinding(Label.TextProperty, "Label");
                grid.Children.Add(label);

                var confirmSwitch = new Switch
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.Fill
                };
                Grid.SetColumn(confirmSwitch, 1);
                // IsToggled binds two-way by default, so flipping the switch writes back to the
                // item's IsConfirmed.
                confirmSwitch.SetBinding(Switch.IsToggledProperty, "IsConfirmed");
                grid.Children.Add(confirmSwitch);

                return grid;
            });
        }
    }
}
