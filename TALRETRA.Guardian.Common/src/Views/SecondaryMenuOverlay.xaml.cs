/*
 * Drives a secondary (hamburger) menu overlay that slides down from above the screen while fading
 * in, and slides back up to hide. Three two-way bindable properties carry the menu items, the
 * title bar colour and the hidden state. On construction the overlay subscribes to the pub-sub
 * bus. Navigation events recolour its title bar, and SecondaryMenuItemEvent messages, like taps on
 * the overlay, toggle it. ToggleSecondaryMenu reads IsHidden to choose the direction and flips it
 * before the animations start.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Threading.Tasks;
using TALRETRA.Guardian.Common.Controls;
using TALRETRA.Guardian.Common.Extensions;
using TALRETRA.Guardian.Common.Models;
using TALRETRA.Guardian.Common.PubSub;
using TALRETRA.Guardian.Common.Services;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TALRETRA.Guardian.Common.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SecondaryMenuOverlay
    {
        /// <summary>
        /// Defaults to an empty sequence rather than null, so the getter returns something
        /// enumerable before any items are bound.
        /// </summary>
        public static readonly BindableProperty MenuItemsProperty =
            BindableProperty.Create(nameof(MenuItems),
                                    typeof(IEnumerable<SecondaryToolbarItem>),
                                    typeof(SecondaryMenuOverlay),
                                    Enumerable.Empty<SecondaryToolbarItem>(),
                                    BindingMode.TwoWay);


        public static readonly BindableProperty NavBarColorProperty =
            BindableProperty.Create(nameof(NavBarColor),
                                    typeof(Color),
                                    typeof(SecondaryMenuOverlay),
                                    Color.FromHex("#00b9e6"),
                                    BindingMode.TwoWay);

        /// <summary>
        /// Starts true to match the constructor, which moves the view off screen; the toggle relies
        /// on the two agreeing, otherwise the first tap would try to hide a menu that is already
        /// out of sight.
        /// </summary>
        public static readonly BindableProperty IsHiddenProperty =
            BindableProperty.Create(nameof(IsHidden),
                                    typeof(bool),
                                    typeof(SecondaryMenuOverlay),
                                    defaultValue: true,
                                    defaultBindingMode: BindingMode.TwoWay);

        public SecondaryMenuOverlay()
        {
            InitializeComponent();
            SetUpSubscription();
            NavBarColor = NavigationService.Instance.GetCurrentNavBarColor();
            // Moves the view up by the full screen height in 100 ms so it begins out of sight; the
            // call is not awaited, so the constructor returns while the view is still moving.
            SecondaryView.TranslateTo(0, -App.ScreenHeight, 100);
        }

        /// <summary>
        /// Holds both pub-sub subscriptions made in SetUpSubscription so they can be disposed of
        /// together.
        /// </summary>
        public CompositeDisposable Subscriptions { get; set; } = new CompositeDisposable();

        /// <summary>
        /// The collection of items that will inflate the hamburger menu list
        /// </summary>
        /// <value>The menu items.</value>
        public IEnumerable<SecondaryToolbarItem> MenuItems
        {
            get => (IEnumerable<SecondaryToolbarItem>)GetValue(MenuItemsProperty);
            set => SetValue(MenuItemsProperty, value);
        }

        /// <summary>
        /// The color of the hamburger menus navigation / title bar
        /// </summary>
        /// <value>The color of the navigation bar.</value>
        public Color NavBarColor
        {
            get => (Color)GetValue(NavBarColorProperty);
            set => SetValue(NavBarColorProperty, value);
        }

        /// <summary>
        /// Decides whether or not the hamburger menu should be hidden
        /// </summary>
        /// <value><c>true</c> if this instance is hidden; otherwise, <c>false</c>.</value>
        public bool IsHidden
        {
            get => (bool)GetValue(IsHiddenProperty);
            set => SetValue(IsHiddenProperty, value);
        }

        private void SetUpSubscription()
        {
            PubSubEventBase<NavigationEvent>.SubscribeOnUIThread(HandleNavigation)
                .AddToCompositeDisposable(Subscriptions);

            PubSubEventBase<SecondaryMenuItemEvent>.SubscribeOnUIThread(ev =>
            {
                ToggleSecondaryMenu().FireAndForgetSafeAsync();
            }).AddToCompositeDisposable(Subscriptions);
        }

        private void HandleNavigation(NavigationEvent navEvent)
        {
            // A null or empty colour leaves the current NavBarColor unchanged.
            if (string.IsNullOrEmpty(navEvent.TitleBarColor))
                return;

            NavBarColor = Color.FromHex(navEvent?.TitleBarColor);
        }

        private void TapGestureRecognizer_OnTappedAsync(object sender, EventArgs e)
        {
            ToggleSecondaryMenu().FireAndForgetSafeAsync();
        }

        private async Task ToggleSecondaryMenu()
        {
            // IsHidden is flipped before awaiting, so a second toggle arriving mid-animation sees
            // the new state and runs the opposite animations.
            if (!IsHidden)
            {
                // Close hamburger menu
                IsHidden = true;

                // Closing fades out in 250 ms but slides up over 500 ms; opening below reverses
                // the timings, fading in over 500 ms while sliding down in 250 ms.
                await Task.WhenAll(SecondaryView.FadeTo(0, 250, Easing.CubicInOut),
                                   SecondaryView.TranslateTo(0, -App.ScreenHeight, 500, Easing.SinIn));

                return;
            }

            // Open hamburger menu
            IsHidden = false;

            await Task.WhenAll(SecondaryView.FadeTo(1, 500, Easing.CubicInOut),
                               SecondaryView.TranslateTo(0, 0, 250, Easing.SinIn));
        }
    }
}
