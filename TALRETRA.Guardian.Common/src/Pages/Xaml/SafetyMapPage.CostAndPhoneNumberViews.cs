/*
 * Builds two views in code whose content comes entirely from bindings on whatever BindingContext
 * they receive: a cost row showing a bulleted name with its bold cost pushed right, and a
 * three-column phone row with an icon, location text and a button that runs a call command. Both
 * methods are static and share no state, so each call returns a fresh, independent view tree. The
 * binding paths are plain strings resolved only at runtime, so a renamed view-model property
 * leaves blank text rather than failing to compile.
 */
using System;
using System.Reactive;
using TALRETRA.Guardian.Common.Settings;
using TALRETRA.Guardian.Common.ViewModels;
using AutoMapper;
using FFImageLoading.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;
using XLabs.Forms.Controls;
using static XLabs.Forms.Controls.ExtendedGrid;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class SafetyMapPage : ContentPage
    {
        private static View CreateCostItemView()
        {
            // Only this span is bound, so the fixed bullet span placed ahead of it keeps its text
            // whenever Name changes.
            var nameSpan = new Span();
            nameSpan.SetBinding(Span.TextProperty, "Name");

            var formattedText = new FormattedString();
            formattedText.Spans.Add(new Span { Text = "• " });
            formattedText.Spans.Add(nameSpan);

            var nameLabel = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                FormattedText = formattedText
            };

            // EndAndExpand lets this label take the row's leftover width and pushes the cost to
            // the right edge, while the name label keeps its natural width at the start.
            var costLabel = new Label
            {
                FontSize = Device.GetNamedSize(NamedSize.Small, typeof(Label)),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                FontAttributes = FontAttributes.Bold
            };
            costLabel.SetBinding(Label.TextProperty, "Cost");

            var layout = new StackLayout
            {
                Orientation = StackOrientation.Horizontal
            };
            layout.Children.Add(nameLabel);
            layout.Children.Add(costLabel);
            return layout;
        }

        private static View CreatePhoneNumberView()
        {
            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Padding = AAStyles.ElementSpacingSingle_Padding_Large
            };

            // OnIdiom converts implicitly to the ColumnDefinition for the running idiom: on a
            // phone the outer columns size to the icon and button and the middle column takes the
            // rest, while on a tablet all three star columns split the width equally.
            grid.ColumnDefinitions.Add(new OnIdiom<ColumnDefinition>
            {
                Phone = new ColumnDefinition { Width = GridLength.Auto },
                Tablet = new ColumnDefinition { Width = GridLength.Star }
            });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new OnIdiom<ColumnDefinition>
            {
                Phone = new ColumnDefinition { Width = GridLength.Auto },
                Tablet = new ColumnDefinition { Width = GridLength.Star }
            });

            // The icon is End-aligned in column 0 and the button Start-aligned in column 2, so on
            // tablets, where the outer columns are wide, both sit against the centered location
            // text.
            var phoneIcon = new CachedImage
            {
                Source = ImageSource.FromFile("PhoneIcon.png"),
                WidthRequest = 30d,
                HeightRequest = 30d,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.End,
                Margin = new Thickness(0d, 2d, 0d, 0d)
            };
            Grid.SetColumn(phoneIcon, 0);
            grid.Children.Add(phoneIcon);

            var locationLabel = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                FontSize = 14d
            };
            locationLabel.SetBinding(Label.TextProperty, "Location");
            Grid.SetColumn(locationLabel, 1);
            grid.Children.Add(locationLabel);

            var numberButton = new Button
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.Start,
                Padding = AAStyles.ElementSpacingButton_Padding,
                FontSize = 14d
            };
            numberButton.SetBinding(Button.TextProperty, "Number");
            // If CallNumber does not resolve on the context, the button gets no command and
            // tapping it does nothing.
            numberButton.SetBinding(Button.CommandProperty, "CallNumber");
            numberButton.StyleClass = new System.Collections.Generic.List<string> { "Info" };
            Grid.SetColumn(numberButton, 2);
            grid.Children.Add(numberButton);

            return grid;
        }
    }
}
