/*
 * Builds the row template for an e-commerce item list: a three-column grid with the item's name,
 * its cost in bold, and a switch for whether it is selected. Each control binds by path to the
 * row's binding context, and every switch reports toggles to the page's ECommerceSwitchToggled
 * handler.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.Internals;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.ViewModels;
namespace TALRETRA.Guardian.Common.Pages.Xaml
{
	public partial class FlyNowPageV3 : ContentPage
	{
		private DataTemplate CreateECommerceItemTemplate()
		{
			// The factory runs once per row the template produces, so each row gets its own grid,
			// controls and handler subscription.
			return new DataTemplate(() =>
			{
				var grid = new Grid();
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
				// Cost and switch columns are fixed at 65 and 50 units, so the star column gives
				// the name whatever width remains.
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });

				var nameLabel = new Label { VerticalOptions = LayoutOptions.Center };
				Grid.SetColumn(nameLabel, 0);
				nameLabel.SetBinding(Label.TextProperty, "Name");
				grid.Children.Add(nameLabel);

				var costLabel = new Label { VerticalOptions = LayoutOptions.Center, FontAttributes = FontAttributes.Bold };
				Grid.SetColumn(costLabel, 1);
				costLabel.SetBinding(Label.TextProperty, "Cost");
				grid.Children.Add(costLabel);

				var selectedSwitch = new Switch { VerticalOptions = LayoutOptions.Center };
				Grid.SetColumn(selectedSwitch, 2);
				selectedSwitch.SetBinding(Switch.IsToggledProperty, "Selected");
				// Toggled follows changes to IsToggled, which the binding can also set.
				selectedSwitch.Toggled += ECommerceSwitchToggled;
				grid.Children.Add(selectedSwitch);

				return grid;
			});
		}
	}
}
