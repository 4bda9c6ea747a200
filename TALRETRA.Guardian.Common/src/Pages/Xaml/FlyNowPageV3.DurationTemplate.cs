/*
 * Builds in code a two-column row that shows a bound item's Name on the left and its Cost, bold
 * and right-aligned, on the right.
 */
using Xamarin.Forms;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlyNowPageV3 : ContentPage
    {
        private Grid CreateDurationTemplate()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            // The fixed 65-unit width keeps costs lined up across rows, while the star column
            // gives the name the rest of the width.
            grid.ColumnDefinitions.Add(new ColumnDefinition() { Width = new GridLength(65) });

            var name = new Label() { VerticalOptions = LayoutOptions.Center };
            Grid.SetColumn(name, 0);
            // Paths resolve against the row's BindingContext, which must expose Name and Cost.
            name.SetBinding(Label.TextProperty, new Binding("Name"));
            grid.Children.Add(name);

            var cost = new Label()
            {
                FontAttributes = FontAttributes.Bold,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
            };
            Grid.SetColumn(cost, 1);
            cost.SetBinding(Label.TextProperty, new Binding("Cost"));
            grid.Children.Add(cost);

            return grid;
        }
    }
}
