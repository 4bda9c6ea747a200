using TALRETRA.Guardian.Common.Services;
using TALRETRA.Guardian.Common.ViewModels;
using System;
using System.Reactive.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    public partial class FlyNowPageV3 : ContentPage
    {
#if false // built once: FlyNowPageV3.CostLinesAndPaymentSummary.cs holds the same CreateCostLineTemplate and CreateCostLineGrid
        private DataTemplate CreateCostLineTemplate()
        {
            return new DataTemplate(() => CreateCostLineGrid());
        }

        /// <summary>
        /// Builds a fresh grid on every call, so each templated item gets its own labels. Sharing
        /// one instance across items would not work, because a view can only have one parent.
        /// </summary>
        private Grid CreateCostLineGrid()
        {
            var grid = new Grid();
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // The cost column is fixed at 65 units so costs line up down the list, and the name
            // takes the remaining width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });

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
                HorizontalOptions = LayoutOptions.End,
                FontAttributes = FontAttributes.Bold
            };
            Grid.SetColumn(costLabel, 1);
            costLabel.SetBinding(Label.TextProperty, "Cost");
            grid.Children.Add(costLabel);

            return grid;
        }
#endif

        private DataTemplate CreateFramedCostLineTemplate()
        {
            // The colours are resolved each time the template creates a frame, so a card picks up
            // the resources as they stand when it is built.
            return new DataTemplate(() => new Frame
            {
                Padding = 12,
                BackgroundColor = GetResourceColor("SubtleBackgroundColor"),
                BorderColor = GetResourceColor("TextColor"),
                Content = CreateCostLineGrid()
            });
        }

#if false // built once: FlyNowPageV3.CostLinesAndPaymentSummary.cs holds CreatePaymentSummaryTemplate
        private DataTemplate CreatePaymentSummaryTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new StackLayout();

                var itemsLayout = new StackLayout();
                // Each entry in Items is rendered as a framed cost line, which binds to Name and
                // Cost.
                itemsLayout.SetBinding(BindableLayout.ItemsSourceProperty, "Items");
                BindableLayout.SetItemTemplate(itemsLayout, CreateFramedCostLineTemplate());
                container.Children.Add(itemsLayout);

                var statusTitleSpan = new Span
                {
                    Text = TextResources.FlyNow_Ecommerce_PaymentSummary_Status
                };
                // Text and colour both bind to the item's status, so the value part can change
                // colour on its own. The title span keeps the label's default colour.
                var statusValueSpan = new Span();
                statusValueSpan.SetBinding(Span.TextProperty, "ApprovalPaymentStatusDisplayText");
                statusValueSpan.SetBinding(Span.TextColorProperty, "ApprovalPaymentStatusDisplayColor");

                var formattedText = new FormattedString();
                formattedText.Spans.Add(statusTitleSpan);
                formattedText.Spans.Add(statusValueSpan);

                var statusLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FormattedText = formattedText
                };
                container.Children.Add(statusLabel);

                return container;
            });
        }
#endif

        /// <summary>
        /// Looks in the page's own resources first, then falls back to the application resources.
        /// The cast throws if the stored value is not a Color, and the application lookup throws if
        /// the key is missing there too.
        /// </summary>
        private Color GetResourceColor(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return (Color)value;
            }

            return (Color)Application.Current.Resources[key];
        }
    }
}
