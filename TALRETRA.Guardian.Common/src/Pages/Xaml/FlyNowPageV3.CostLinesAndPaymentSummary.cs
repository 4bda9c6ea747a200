using TALRETRA.Guardian.Common.Controls;
using TALRETRA.Guardian.Common.ViewModels;
using TALRETRA.Lib.ResourceManagement;
using FFImageLoading.Forms;
using NodaTime;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Xamarin.Forms;
using Xamarin.Forms.Maps;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Pages.Xaml
{
    [SuppressMessage("Style", "IDE0060:Remove unused parameter", Justification = "<Pending>")]
    public partial class FlyNowPageV3 : ContentPage
    {
#if false // ctor() is built once: FlyNowPageV3.DefaultConstructor.cs holds the same code
        public FlyNowPageV3() : base()
        {
            InitializeComponent();
        }
#endif

        private DataTemplate CreateCostLineTemplate()
        {
            // The factory runs once per item, so every cost line gets its own grid and labels
            // rather than sharing one instance.
            return new DataTemplate(() => CreateCostLineGrid());
        }

        private DataTemplate CreatePaymentSummaryTemplate()
        {
            return new DataTemplate(() =>
            {
                var items = new StackLayout();
                // Binding paths resolve against the summary object set as this template's
                // BindingContext, and each child row inherits its item as context.
                items.SetBinding(BindableLayout.ItemsSourceProperty, "Items");
                BindableLayout.SetItemTemplate(items, CreatePaymentItemTemplate());

                var statusSpan = new Span();
                statusSpan.SetBinding(Span.TextProperty, "ApprovalPaymentStatusDisplayText");
                statusSpan.SetBinding(Span.TextColorProperty, "ApprovalPaymentStatusDisplayColor");

                // The first span holds fixed resource text, and only the second follows the
                // approval state, so the status colour applies to the value alone while the whole
                // label stays bold.
                var formattedText = new FormattedString();
                formattedText.Spans.Add(new Span { Text = TextResources.FlyNow_Ecommerce_PaymentSummary_Status });
                formattedText.Spans.Add(statusSpan);

                var statusLabel = new Label
                {
                    FontAttributes = FontAttributes.Bold,
                    FormattedText = formattedText
                };

                var layout = new StackLayout();
                layout.Children.Add(items);
                layout.Children.Add(statusLabel);
                return layout;
            });
        }

        /// <summary>
        /// Uses the same grid as plain cost lines, framed and padded 12 on every side.
        /// </summary>
        private DataTemplate CreatePaymentItemTemplate()
        {
            return new DataTemplate(() => new Frame
            {
                Padding = 12,
                BackgroundColor = (Color)FindStaticResource("SubtleBackgroundColor"),
                BorderColor = (Color)FindStaticResource("TextColor"),
                Content = CreateCostLineGrid()
            });
        }

        private static Grid CreateCostLineGrid()
        {
            var grid = new Grid();
            // The name column takes whatever width remains after the fixed 65-unit cost column,
            // inside which the bold amount is right-aligned.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(65) });

            var nameLabel = new Label { VerticalOptions = LayoutOptions.Center };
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

        private object FindStaticResource(string key)
        {
            // Page resources take precedence over application ones, and the application indexer
            // throws KeyNotFoundException when neither holds the key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
