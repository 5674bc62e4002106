/*
 * Builds in code the visual template for one upcoming booking row: a padded stack holding a white
 * two-column grid with a date line, a trainer line and a cancel button. Text and the slot
 * identifier come from bindings to BookingDate, Trainer, CancelButtonText and SlotId on whatever
 * binding context the row receives. Named styles are resolved through FindStyle, and button clicks
 * are routed to btnBookingCancel_Clicked.
 */
using LorraRo.Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;


namespace LorraRo.Views
{
    public partial class PersonalTrainingPage : ContentPage
    {
        /// <summary>
        /// Each call creates a fresh view tree, so the bindings below stay empty until a binding
        /// context is assigned to the returned view.
        /// </summary>
        private View LoadBookingTemplate()
        {
            var itemLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Padding = new Thickness(10, 0, 10, 0)
            };

            var grid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = Color.White
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            // Rows are fixed heights of 16, 40 and 40, and the two star columns share the width
            // equally; every child spans both columns.
            grid.RowDefinitions.Add(new RowDefinition { Height = 16 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 40 });
            grid.RowDefinitions.Add(new RowDefinition { Height = 40 });

            var dateLabel = new Label();
            Grid.SetColumnSpan(dateLabel, 2);
            // The format prints the abbreviated day name and a 12-hour time with an AM/PM
            // designator, using the current culture's names.
            dateLabel.SetBinding(Label.TextProperty, "BookingDate", stringFormat: "{0:ddd dd MMM yyyy hh:mm tt}");
            // A locally set FontSize takes precedence over a FontSize setter in the style assigned
            // next.
            dateLabel.FontSize = 12;
            dateLabel.Style = FindStyle("LabelPtListDateTimeStyle");
            dateLabel.VerticalOptions = LayoutOptions.StartAndExpand;
            grid.Children.Add(dateLabel);

            var trainerPanel = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(trainerPanel, 0);
            Grid.SetRow(trainerPanel, 1);
            Grid.SetColumnSpan(trainerPanel, 2);

            var trainerStack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var trainerLabel = new Label();
            trainerLabel.SetBinding(Label.TextProperty, "Trainer");
            trainerLabel.Style = FindStyle("LabelPtListTrainerNameStyle");
            trainerLabel.VerticalOptions = LayoutOptions.Start;
            trainerStack.Children.Add(trainerLabel);
            trainerPanel.Children.Add(trainerStack);
            grid.Children.Add(trainerPanel);

            var btnBookingCancel = new Button { StyleId = "btnBookingCancel" };
            Grid.SetColumn(btnBookingCancel, 0);
            Grid.SetColumnSpan(btnBookingCancel, 2);
            Grid.SetRow(btnBookingCancel, 2);
            btnBookingCancel.Clicked += btnBookingCancel_Clicked;
            btnBookingCancel.HorizontalOptions = LayoutOptions.FillAndExpand;
            btnBookingCancel.VerticalOptions = LayoutOptions.FillAndExpand;
            btnBookingCancel.SetBinding(Button.TextProperty, "CancelButtonText");
            // No Command is set, so SlotId travels on the button only as data the click handler
            // can read from the sender.
            btnBookingCancel.SetBinding(Button.CommandParameterProperty, "SlotId");
            btnBookingCancel.Style = FindStyle("SlotRoundedButton");
            grid.Children.Add(btnBookingCancel);

            itemLayout.Children.Add(grid);
            return itemLayout;
        }

        /// <summary>
        /// Page resources are checked before application resources, so a page key overrides an app
        /// key with the same name; a missing key or a non-Style value yields null.
        /// </summary>
        private Style FindStyle(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value as Style;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value as Style;
            return null;
        }
    }
}
