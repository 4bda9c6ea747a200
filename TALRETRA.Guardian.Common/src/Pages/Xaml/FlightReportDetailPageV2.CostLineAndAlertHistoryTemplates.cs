/*
 * Builds two list item templates for the flight report detail page: a two-column row with a bound
 * name and a bold cost, and a row built from AlertHistoryListItemView.
 */
using TALRETRA.Guardian.Common.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml {
	public partial class FlightReportDetailPageV2 : ContentPage {
		private static DataTemplate CreateCostLineTemplate() {
			return new DataTemplate(() => {
				var grid = new Grid();
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				// A fixed 65-unit cost column keeps costs aligned across rows, while the name
				// takes the remaining width.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });

				var nameLabel = new Label {
					VerticalOptions = LayoutOptions.Center
				};
				Grid.SetColumn(nameLabel, 0);
				nameLabel.SetBinding(Label.TextProperty, "Name");
				grid.Children.Add(nameLabel);

				var costLabel = new Label {
					VerticalOptions = LayoutOptions.Center,
					HorizontalOptions = LayoutOptions.End,
					FontAttributes = FontAttributes.Bold
				};
				Grid.SetColumn(costLabel, 1);
				// Paths resolve against each item's BindingContext, so items need Name and Cost
				// properties.
				costLabel.SetBinding(Label.TextProperty, "Cost");
				grid.Children.Add(costLabel);

				return grid;
			});
		}

		private static DataTemplate CreateAlertHistoryItemTemplate() {
			// The factory runs per realized item, so rows never share a view.
			return new DataTemplate(() => new AlertHistoryListItemView());
		}
	}
}
