/*
 * Builds in code the template for one rate card: an outer stack, shown or hidden by the item's
 * IsVisible, wraps a bindable stack that repeats a row for each entry in RateCard.Rates. Each row
 * is a two-column grid that shows a rate's name and its bold, right-aligned cost.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlyNowPageV3 : ContentPage
    {
        private static DataTemplate CreateRateCardTemplate()
        {
            // The factory delegate is called for each item, so every card gets its own view tree.
            return new DataTemplate(CreateRateCardView);
        }

        private static View CreateRateCardView()
        {
            var container = new StackLayout();
            container.SetBinding(VisualElement.IsVisibleProperty, "IsVisible");

            var rates = new StackLayout();
            // Each generated row takes one element of Rates as its binding context, so the paths
            // in CreateRateView resolve against a rate, not the card.
            rates.SetBinding(BindableLayout.ItemsSourceProperty, "RateCard.Rates");
            BindableLayout.SetItemTemplate(rates, new DataTemplate(CreateRateView));

            container.Children.Add(rates);
            return container;
        }

        private static View CreateRateView()
        {
            var grid = new Grid();
            // A row is still created for every rate; unselected ones are only hidden.
            grid.SetBinding(VisualElement.IsVisibleProperty, "Selected");
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The star column takes whatever width is left after the fixed 65 units, so costs line
            // up across rows.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });

            var name = new Label
            {
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(name, 0);
            name.SetBinding(Label.TextProperty, "Name");
            grid.Children.Add(name);

            var cost = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.End,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(cost, 1);
            cost.SetBinding(Label.TextProperty, "Cost");
            grid.Children.Add(cost);

            return grid;
        }
    }
}
