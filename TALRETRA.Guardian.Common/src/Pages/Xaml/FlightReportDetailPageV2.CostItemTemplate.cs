/*
 * Builds a row template for cost items: a two-column grid with the item's Name in a flexible left
 * cell and its Cost bold and right-aligned in a fixed 65-unit right cell.
 */
using TALRETRA.ECommerce.Types;
using TALRETRA.Guardian.Common;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlightReportDetailPageV2 : ContentPage
    {
        private static DataTemplate CreateCostItemTemplate()
        {
            // The factory lambda builds a fresh grid and labels for each row, so rows never share
            // controls.
            return new DataTemplate(() =>
            {
                var grid = new Grid();
                // Star gives the name column whatever width the fixed cost column leaves.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });

                var nameLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center
                };
                Grid.SetColumn(nameLabel, 0);
                // String paths bind to each row's context, so items need Name and Cost properties.
                nameLabel.SetBinding(Label.TextProperty, "Name");
                grid.Children.Add(nameLabel);

                var costLabel = new Label
                {
                    VerticalOptions = LayoutOptions.Center,
                    HorizontalOptions = LayoutOptions.End,
                    FontAttributes = FontAttributes.Bold
                };
                Grid.SetColumn(costLabel, 1);
                costLabel.SetBinding(Label.TextProperty, "Cost");
                grid.Children.Add(costLabel);

                return grid;
            });
        }
    }
}
