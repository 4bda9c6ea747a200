namespace TALRETRA.Guardian.Common.Pages.Xaml
{
	using System;
	using System.Collections.Generic;
	using TALRETRA.Guardian.Common.Controls;
	using TALRETRA.Guardian.Common.Converters;
	using TALRETRA.Guardian.Common.Extensions;
	using TALRETRA.Guardian.Common.Services;
	using TALRETRA.Guardian.Common.Settings;
	using Xamarin.Forms;

	public partial class FlyNowPageV1 : ContentPage
	{
#if false // built once: XamlG generates these fields from FlyNowPageV1.xaml
		/// <summary>
		/// These fields are assigned in InitializeComponent and stay null until it runs.
		/// </summary>
		private Switch SendAdvisoryReport;
		private Switch RealTimeMonitor;
		private BorderedEntry TitleEntry;
		private BorderedEntry DescriptionEntry;
#endif

		public FlyNowPageV1()
		{
			InitializeComponent();
		}

#if false // built once: XamlG generates InitializeComponent from FlyNowPageV1.xaml
		/// <summary>
		/// Resolves the converter's colors once, at construction, so a later change to the
		/// application resources does not reach them.
		/// </summary>
		private void InitializeComponent()
		{
			var toggleButtonColorConverter = new ToggleButtonColorConverter();
			var toggleButtonTextColorConverter = new ToggleButtonTextColorConverter();
			var invertBoolConverter = new InvertBoolConverter();
			var boolToColorConverter = new BoolToDisabledColorConverter();

			Resources = new ResourceDictionary();
			Resources.Add("ToggleButtonColorConverter", toggleButtonColorConverter);
			Resources.Add("ToggleButtonTextColorConverter", toggleButtonTextColorConverter);
			Resources.Add("InvertBoolConverter", invertBoolConverter);
			boolToColorConverter.TrueColor = (Color)FindResource("SubtleTextColor");
			boolToColorConverter.FalseColor = (Color)FindResource("TextColor");
			Resources.Add("BoolToColorConverter", boolToColorConverter);

			AutomationId = "FlyNowPageV1";

			var createFlightToolbarItem = new ToolbarItem
			{
				Text = TextResources.FlightReport_CreateFlightToolbarItem,
				Order = ToolbarItemOrder.Primary,
				Priority = 0
			};
			createFlightToolbarItem.SetBinding(MenuItem.CommandProperty, "ActionBarClickedCmd");
			ToolbarItems.Add(createFlightToolbarItem);

			// Flight creation form
			var creationForm = new StackLayout();
			Grid.SetRow(creationForm, 0);
			creationForm.SetBinding(VisualElement.IsVisibleProperty, "ShowCreationForm");

			creationForm.Children.Add(CreateSectionHeader(TextResources.FlightReport_DeclareTitle, AAStyles.ElementSpacingSingle_Padding_Left));
			creationForm.Children.Add(new Label
			{
				Text = TextResources.FlyNow_AboutText,
				Margin = AAStyles.ElementSpacingDouble_Padding_LeftRight_SpacingSingle_Bottom,
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalOptions = LayoutOptions.Center
			});

			// Insurance offer
			var insuranceLayout = new StackLayout();
			insuranceLayout.SetBinding(VisualElement.IsVisibleProperty, "ShowInsuranceOptions");
			insuranceLayout.Children.Add(CreateSectionHeader(TextResources.FlyNow_InsuranceTitle, AAStyles.ElementSpacingSingle_Padding_LeftRight));
			insuranceLayout.Children.Add(new Label
			{
				Text = TextResources.FlyNow_InsuranceText,
				Margin = AAStyles.ElementSpacingDouble_Padding_LeftRight_SpacingSingle_Bottom,
				LineBreakMode = LineBreakMode.WordWrap,
				VerticalOptions = LayoutOptions.Center
			});

			var insuranceButtons = CreateRowGrid(AAStyles.ElementSpacingDouble_Padding_LeftRight_SpacingSingle_Bottom, GridLength.Star, GridLength.Star);
			var noButton = new Button
			{
				StyleClass = new List<string> { "Subtle" },
				HeightRequest = 40,
				Text = TextResources.FlyNow_No
			};
			Grid.SetColumn(noButton, 0);
			noButton.SetBinding(Button.CommandProperty, "DismissInsuranceCmd");
			insuranceButtons.Children.Add(noButton);
			var yesButton = new Button
			{
				StyleClass = new List<string> { "Subtle" },
				HeightRequest = 40,
				Text = TextResources.FlyNow_Yes
			};
			Grid.SetColumn(yesButton, 1);
			yesButton.SetBinding(Button.CommandProperty, "GetQuoteCmd");
			insuranceButtons.Children.Add(yesButton);
			insuranceLayout.Children.Add(insuranceButtons);
			creationForm.Children.Add(insuranceLayout);

			creationForm.Children.Add(CreateSectionHeader(TextResources.FlightReport_FlightDetailsTitle, AAStyles.ElementSpacingSingle_Padding_LeftRight));

			// When to fly
			var whenToFlyGrid = CreateRowGrid(AAStyles.ElementSpacingDouble_Padding_LeftRight_SpacingSingle_Bottom, GridLength.Star, new GridLength(120));
			whenToFlyGrid.Children.Add(CreateRowLabel(TextResources.FlightReport_WhenToFlyText));
			var toggleButtons = new StackLayout
			{
				VerticalOptions = LayoutOptions.Fill,
				Spacing = 0,
				Orientation = StackOrientation.Horizontal
			};
			toggleButtons.Children.Add(CreateToggleButton(TextResources.FlyNow_Now, "FlyNow", toggleButtonColorConverter, toggleButtonTextColorConverter));
			toggleButtons.Children.Add(CreateToggleButton(TextResources.FlyNow_Later, "FlyLater", toggleButtonColorConverter, toggleButtonTextColorConverter));
			var flyNowToggle = new Frame
			{
				BackgroundColor = (Color)FindResource("ToggleButtonBackgroundColor"),
				HasShadow = false,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				Padding = new Thickness(2),
				Content = toggleButtons
			};
			Grid.SetColumn(flyNowToggle, 1);
			whenToFlyGrid.Children.Add(flyNowToggle);
			creationForm.Children.Add(whenToFlyGrid);

			// Takeoff time
			var takeoffTimeGrid = CreateRowGrid(AAStyles.ElementSpacingDouble_Padding_LeftRight_SpacingSingle_Bottom, GridLength.Star, new GridLength(120));
			takeoffTimeGrid.SetBinding(VisualElement.IsVisibleProperty, "FlyLater");
			takeoffTimeGrid.Children.Add(CreateRowLabel(TextResources.FlyNow_TakeoffTime));
			var takeoffTimePicker = new CenterTextTimePicker
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Fill,
				Format = AppCulture.CultureTimePattern
			};
			Grid.SetColumn(takeoffTimePicker, 1);
			takeoffTimePicker.SetBinding(TimePicker.TimeProperty, "FlyLaterStartTime");
			takeoffTimeGrid.Children.Add(takeoffTimePicker);
			creationForm.Children.Add(takeoffTimeGrid);

			// Takeoff date
			var takeoffDateGrid = CreateRowGrid(AAStyles.ElementSpacingDouble_Padding_LeftRight_SpacingSingle_Bottom, GridLength.Star, new GridLength(120));
			takeoffDateGrid.SetBinding(VisualElement.IsVisibleProperty, "FlyLater");
			takeoffDateGrid.Children.Add(CreateRowLabel(TextResources.FlyNow_TakeoffDate));
			var takeoffDatePicker = new CenterTextDatePicker
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Fill
			};
			takeoffDatePicker.SetBinding(DatePicker.DateProperty, "FlyDate");
			takeoffDatePicker.MinimumDate = DateTime.Now;
			Grid.SetColumn(takeoffDatePicker, 1);
			takeoffDateGrid.Children.Add(takeoffDatePicker);
			creationForm.Children.Add(takeoffDateGrid);

			// Duration
			var durationGrid = CreateRowGrid(AAStyles.ElementSpacingDouble_Padding_LeftRight_SpacingSingle_Bottom, GridLength.Star, new GridLength(120));
			durationGrid.Children.Add(CreateRowLabel(TextResources.FlyNow_Duration));
			var durationPicker = new CenterTextPicker
			{
				Title = TextResources.FlyNow_Duration,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Fill,
				ItemDisplayBinding = new Binding("Title")
			};
			Grid.SetColumn(durationPicker, 1);
			durationPicker.SetBinding(Picker.ItemsSourceProperty, "Durations");
			durationPicker.SetBinding(Picker.SelectedItemProperty, "SelectedDuration");
			durationGrid.Children.Add(durationPicker);
			creationForm.Children.Add(durationGrid);

			// Purpose
			var purposeGrid = CreateRowGrid(AAStyles.ElementSpacingDouble_Padding_LeftRight, new GridLength(.6, GridUnitType.Star), new GridLength(.4, GridUnitType.Star));
			purposeGrid.SetBinding(VisualElement.IsVisibleProperty, "DisplayComplexFlightTypes");
			purposeGrid.HeightRequest = 50;
			purposeGrid.Children.Add(CreateRowLabel(TextResources.FlyNow_Purpose));
			var purposePicker = new CenterTextPicker
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Fill,
				ItemDisplayBinding = new Binding("Title")
			};
			Grid.SetColumn(purposePicker, 1);
			purposePicker.SetBinding(Picker.TitleProperty, "SelectedFlightType.Title");
			purposePicker.SetBinding(Picker.ItemsSourceProperty, "FlightTypes");
			purposePicker.SetBinding(Picker.SelectedItemProperty, "SelectedFlightType");
			purposeGrid.Children.Add(purposePicker);
			creationForm.Children.Add(purposeGrid);

			// Commercial flight
			var commercialGrid = CreateRowGrid(AAStyles.ElementSpacingDouble_Padding_LeftRight, new GridLength(.6, GridUnitType.Star), new GridLength(.4, GridUnitType.Star));
			commercialGrid.SetBinding(VisualElement.IsVisibleProperty, new Binding("DisplayComplexFlightTypes", converter: invertBoolConverter));
			commercialGrid.HeightRequest = 50;
			commercialGrid.Children.Add(CreateRowLabel(TextResources.FlightDetails_CommercialDescription));
			var commercialSwitch = new Switch
			{
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetColumn(commercialSwitch, 1);
			commercialSwitch.SetBinding(Switch.IsToggledProperty, "CommercialFlight");
			commercialGrid.Children.Add(commercialSwitch);
			creationForm.Children.Add(commercialGrid);

			// Advisory report
			var advisoryReportGrid = CreateRowGrid(AAStyles.ElementSpacingDouble_Padding_LeftRight, new GridLength(.6, GridUnitType.Star), new GridLength(.4, GridUnitType.Star));
			advisoryReportGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowAdvisorReport");
			advisoryReportGrid.HeightRequest = 50;
			advisoryReportGrid.Children.Add(CreateRowLabel(TextResources.FlightDetails_SendAdvisoryReport));
			SendAdvisoryReport = new Switch
			{
				VerticalOptions = LayoutOptions.Center,
				AutomationId = "SendAdvisoryReport",
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetColumn(SendAdvisoryReport, 1);
			SendAdvisoryReport.SetBinding(Switch.IsToggledProperty, "SendAdvisoryReport");
			advisoryReportGrid.Children.Add(SendAdvisoryReport);
			creationForm.Children.Add(advisoryReportGrid);

			// Airspace alerts
			var airspaceAlertGrid = CreateRowGrid(AAStyles.ElementSpacingDouble_Padding_LeftRight, new GridLength(.6, GridUnitType.Star), new GridLength(.4, GridUnitType.Star));
			airspaceAlertGrid.SetBinding(VisualElement.IsVisibleProperty, "ShowAirSpaceAlert");
			airspaceAlertGrid.HeightRequest = 50;
			var airspaceAlertLabelLayout = new StackLayout { Orientation = StackOrientation.Horizontal };
			Grid.SetColumn(airspaceAlertLabelLayout, 0);
			var airspaceAlertLabel = new Label
			{
				Text = TextResources.FlightDetails_EnableAirspaceAlerts,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Start,
				LineBreakMode = LineBreakMode.WordWrap
			};
			airspaceAlertLabel.SetBinding(Label.TextColorProperty, new Binding("VersionWarning", converter: boolToColorConverter));
			airspaceAlertLabelLayout.Children.Add(airspaceAlertLabel);
			var versionWarningButton = new Button
			{
				Text = "\uF071",
				FontFamily = "fontawesome",
				WidthRequest = 20,
				HeightRequest = 20,
				TextColor = Color.DarkGray,
				BackgroundColor = Color.Transparent,
				AutomationId = "VersionWarning"
			};
			versionWarningButton.SetBinding(VisualElement.IsVisibleProperty, "VersionWarning");
			versionWarningButton.SetBinding(Button.CommandProperty, "VersionWarningCmd");
			airspaceAlertLabelLayout.Children.Add(versionWarningButton);
			airspaceAlertGrid.Children.Add(airspaceAlertLabelLayout);
			RealTimeMonitor = new Switch
			{
				VerticalOptions = LayoutOptions.Center,
				AutomationId = "RealTimeMonitor",
				HorizontalOptions = LayoutOptions.End
			};
			Grid.SetColumn(RealTimeMonitor, 1);
			RealTimeMonitor.SetBinding(VisualElement.IsEnabledProperty, new Binding("VersionWarning", converter: invertBoolConverter));
			RealTimeMonitor.SetBinding(Switch.IsToggledProperty, "EnableRealtimeMonitoring");
			airspaceAlertGrid.Children.Add(RealTimeMonitor);
			creationForm.Children.Add(airspaceAlertGrid);

			// Public title and description
			TitleEntry = new BorderedEntry
			{
				Placeholder = TextResources.FlightDetails_TitlePlaceholder,
				AutomationId = "TitleEntry",
				Margin = AAStyles.ElementSpacingDouble_Padding_LeftRight,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 50
			};
			TitleEntry.SetBinding(Entry.TextProperty, "PublicTitle");
			creationForm.Children.Add(TitleEntry);

			DescriptionEntry = new BorderedEntry
			{
				Placeholder = TextResources.FlightDetails_DescriptionPlaceholder,
				AutomationId = "DescriptionEntry",
				Margin = AAStyles.ElementSpacingDouble_Padding_LeftRight,
				HorizontalOptions = LayoutOptions.FillAndExpand,
				HeightRequest = 50
			};
			DescriptionEntry.SetBinding(Entry.TextProperty, "PublicDescription");
			creationForm.Children.Add(DescriptionEntry);

			// Loading state
			var loadingLayout = new StackLayout { VerticalOptions = LayoutOptions.Center };
			Grid.SetRow(loadingLayout, 0);
			loadingLayout.SetBinding(VisualElement.IsVisibleProperty, "IsLoading");
			var loadingIndicator = new ActivityIndicator
			{
				AutomationId = "LoadingActivityIndicator",
				StyleClass = new List<string> { "InPage" }
			};
			loadingIndicator.SetBinding(ActivityIndicator.IsRunningProperty, "IsLoading");
			loadingLayout.Children.Add(loadingIndicator);
			var processMessageLabel = new Label
			{
				HorizontalOptions = LayoutOptions.Center,
				FontSize = 16,
				Margin = new Thickness(0, 20)
			};
			processMessageLabel.SetBinding(Label.TextProperty, "ProcessMessage");
			loadingLayout.Children.Add(processMessageLabel);
			var cancelButton = new Button
			{
				Text = TextResources.FlyNow_Cancel,
				StyleClass = new List<string> { "Link" },
				HorizontalOptions = LayoutOptions.Center,
				WidthRequest = 90
			};
			cancelButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("HideCancel", converter: invertBoolConverter));
			cancelButton.SetBinding(VisualElement.IsEnabledProperty, new Binding("HideCancel", converter: invertBoolConverter));
			cancelButton.SetBinding(Button.CommandProperty, "CancelCreateCmd");
			loadingLayout.Children.Add(cancelButton);

			// Outcome of the flight report
			var completedLayout = new StackLayout
			{
				Margin = AAStyles.ModalPagePadding,
				Spacing = 24,
				VerticalOptions = LayoutOptions.Center,
				HorizontalOptions = LayoutOptions.Center,
				AutomationId = "CompletedStackLayout"
			};
			Grid.SetRow(completedLayout, 0);
			completedLayout.SetBinding(VisualElement.IsVisibleProperty, "HasCreatedFlightReport");
			completedLayout.Children.Add(CreateResultLayout("CreateFlightReportApproved", TextResources.FlyNow_CreateFlightReportApproved_Title, TextResources.FlyNow_CreateFlightReportApproved_Message));
			completedLayout.Children.Add(CreateResultLayout("CreateFlightReportPending", TextResources.FlyNow_CreateFlightReportPending_Title, TextResources.FlyNow_CreateFlightReportPending_Message));
			completedLayout.Children.Add(CreateResultLayout("CreateFlightReportRejected", TextResources.FlyNow_CreateFlightReportRejected_Title, TextResources.FlyNow_CreateFlightReportRejected_Message));

			var rootGrid = new Grid();
			rootGrid.Children.Add(creationForm);
			rootGrid.Children.Add(loadingLayout);
			rootGrid.Children.Add(completedLayout);

			Content = new ScrollView { Content = rootGrid };
		}
#endif

		/// <summary>
		/// Looks in the page's own dictionary first, then in the application's. A key found in
		/// neither makes the indexer throw, and Application.Current must already be set.
		/// </summary>
		private object FindResource(string key)
		{
			if (Resources != null && Resources.TryGetValue(key, out object value))
				return value;
			return Application.Current.Resources[key];
		}

		private static Grid CreateSectionHeader(string text, Thickness margin)
		{
			var header = new Grid
			{
				StyleClass = new List<string> { "Subtle" },
				HorizontalOptions = LayoutOptions.Fill,
				HeightRequest = 40
			};
			header.Children.Add(new Label
			{
				Margin = margin,
				Text = text,
				StyleClass = new List<string> { "Subtle" },
				VerticalOptions = LayoutOptions.Center
			});
			return header;
		}

		/// <summary>
		/// Column 0 holds the label from CreateRowLabel, and column 1 holds the value control.
		/// </summary>
		private static Grid CreateRowGrid(Thickness margin, GridLength labelWidth, GridLength valueWidth)
		{
			var grid = new Grid { Margin = margin };
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = labelWidth });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = valueWidth });
			return grid;
		}

		private static Label CreateRowLabel(string text)
		{
			var label = new Label
			{
				Text = text,
				HorizontalOptions = LayoutOptions.Start,
				VerticalOptions = LayoutOptions.Center
			};
			Grid.SetColumn(label, 0);
			return label;
		}

		/// <summary>
		/// Both toggle buttons bind the same ToggleFlyNowCommand with no parameter, so a tap on
		/// either one toggles the mode. Only selectedPath decides which button looks selected.
		/// </summary>
		private static StackLayout CreateToggleButton(string text, string selectedPath, IValueConverter colorConverter, IValueConverter textColorConverter)
		{
			var button = new StackLayout { Padding = AAStyles.FlyNow_ButtonPadding };
			button.SetBinding(VisualElement.BackgroundColorProperty, new Binding(selectedPath, converter: colorConverter));

			var tapGesture = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
			tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, "ToggleFlyNowCommand");
			button.GestureRecognizers.Add(tapGesture);

			var label = new Label
			{
				Text = text,
				VerticalOptions = LayoutOptions.Center
			};
			label.SetBinding(Label.TextColorProperty, new Binding(selectedPath, converter: textColorConverter));
			button.Children.Add(label);
			return button;
		}

		/// <summary>
		/// Each outcome block binds its own visibility flag. Whether only one block shows at a time
		/// depends on the bound flags.
		/// </summary>
		private static StackLayout CreateResultLayout(string visibilityPath, string title, string message)
		{
			var layout = new StackLayout();
			layout.SetBinding(VisualElement.IsVisibleProperty, visibilityPath);
			layout.Children.Add(new Label
			{
				Text = title,
				HorizontalTextAlignment = TextAlignment.Center
			});
			layout.Children.Add(new Label
			{
				Text = message,
				LineBreakMode = LineBreakMode.WordWrap,
				HorizontalTextAlignment = TextAlignment.Center,
				StyleClass = new List<string> { "Tiny" }
			});
			return layout;
		}
	}
}
