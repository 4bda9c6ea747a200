/*
 * Builds the views for two kinds of list item in code rather than XAML, each as a horizontal row
 * with a 12×12 icon bound to IconUrl beside a vertical stack. The text item shows an upper-cased
 * title, converted formatted text and an italic disclaimer. The link item shows a button whose tap
 * sends the item's Uri to OpenLinkCmd on the binding context of the page element named customMap.
 * Callers set parentValues and root before calling LoadDataTemplate, because the converter lookup
 * and the command source read them.
 */
using System;
using System.Collections.Generic;

using TALRETRA.Guardian.Common.Settings;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
	public partial class SafetyMapPage : ContentPage
	{
		private sealed partial class TextItemTemplate
		{
			/// <summary>
			/// Resource scopes searched in array order, so the first element that defines a key
			/// wins over later ones and over the application's resources.
			/// </summary>
			internal object[] parentValues;
			internal SafetyMapPage root;

			internal object LoadDataTemplate()
			{
				var itemLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Padding = AAStyles.ElementSpacingSingle_Padding_Top
				};

				var icon = new CachedImage
				{
					WidthRequest = 12d,
					HeightRequest = 12d,
					VerticalOptions = LayoutOptions.Start,
					Margin = new Thickness(0d, 2d, 0d, 0d)
				};
				icon.SetBinding(CachedImage.SourceProperty, "IconUrl");
				itemLayout.Children.Add(icon);

				var textLayout = new StackLayout();

				var titleLabel = new Label { FontSize = 15d };
				// A missing converter key makes FindResource throw, so this call fails for the
				// whole item rather than showing an unconverted title.
				titleLabel.SetBinding(Label.TextProperty, new Binding("DisplayTitle", converter: (IValueConverter)FindResource("ToUpperConverter")));
				textLayout.Children.Add(titleLabel);

				var contentLabel = new Label { FontSize = 14d };
				contentLabel.SetBinding(Label.FormattedTextProperty, new Binding("Text", converter: (IValueConverter)FindResource("EmbeddedContentConverter")));
				textLayout.Children.Add(contentLabel);

				var disclaimerLabel = new Label
				{
					FontSize = 14d,
					FontAttributes = FontAttributes.Italic
				};
				disclaimerLabel.SetBinding(Label.TextProperty, "Disclaimer");
				textLayout.Children.Add(disclaimerLabel);

				itemLayout.Children.Add(textLayout);
				return itemLayout;
			}

			/// <summary>
			/// Only VisualElement entries with a Resources dictionary are checked. A null
			/// parentValues goes straight to the application's resources, and a key found nowhere
			/// throws KeyNotFoundException.
			/// </summary>
			private object FindResource(string key)
			{
				if (parentValues != null)
				{
					foreach (var parent in parentValues)
					{
						if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
							return value;
					}
				}

				var appResources = Application.Current?.Resources;
				if (appResources != null && appResources.TryGetValue(key, out var appValue))
					return appValue;

				throw new KeyNotFoundException($"StaticResource not found for key {key}");
			}
		}

		private sealed class LinkItemTemplate
		{
			internal object[] parentValues;
			internal SafetyMapPage root;

			public LinkItemTemplate()
			{
			}

			internal object LoadDataTemplate()
			{
				var itemLayout = new StackLayout
				{
					Orientation = StackOrientation.Horizontal,
					Padding = AAStyles.ElementSpacingSingle_Padding_Top
				};

				var icon = new CachedImage
				{
					WidthRequest = 12d,
					HeightRequest = 12d,
					VerticalOptions = LayoutOptions.Start,
					Margin = new Thickness(0d, 2d, 0d, 0d)
				};
				icon.SetBinding(CachedImage.SourceProperty, "IconUrl");
				itemLayout.Children.Add(icon);

				var buttonLayout = new StackLayout();

				var linkButton = new Button { FontSize = 15d };
				linkButton.SetBinding(Button.TextProperty, "Description");
				linkButton.SetBinding(Button.CommandParameterProperty, "Uri");
				// With root null, or no element named customMap, the source is null and the path
				// is resolved against the button's own binding context instead.
				linkButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.OpenLinkCmd", source: root?.FindByName<object>("customMap")));
				buttonLayout.Children.Add(linkButton);

				itemLayout.Children.Add(buttonLayout);
				return itemLayout;
			}
		}
	}
}
