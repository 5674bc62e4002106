/*
 * Builds, in code, the view for one bound item: a padded white grid with the formatted BookingDate
 * in a 16-unit top row and the Trainer name in a 40-unit second row. Both labels get their text
 * through bindings, so the view shows data only once a binding context with those properties is
 * set or inherited.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace LorraRo.Views
{
    public partial class PersonalTrainingPage : ContentPage
    {
        /// <summary>
        /// Each call builds and returns a new view tree, with no state shared between calls.
        /// </summary>
        private View LoadDataTemplate()
        {
            var container = new StackLayout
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
            // The two star columns split the width equally, but both children span them, so each
            // gets the full width.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(16) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            var bookingDateLabel = new Label();
            Grid.SetColumnSpan(bookingDateLabel, 2);
            // The format gives short weekday, two-digit day, short month name, four-digit year and
            // 12-hour time with AM/PM marker.
            bookingDateLabel.SetBinding(Label.TextProperty, new Binding("BookingDate", stringFormat: "{0:ddd dd MMM yyyy hh:mm tt}"));
            // A locally set FontSize takes precedence over any FontSize setter in the style
            // applied next.
            bookingDateLabel.FontSize = 12;
            bookingDateLabel.Style = FindStyle("LabelPtListDateTimeStyle");
            bookingDateLabel.VerticalOptions = LayoutOptions.StartAndExpand;
            grid.Children.Add(bookingDateLabel);

            var trainerRow = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(trainerRow, 0);
            // Row 1 places the trainer below the date row.
            Grid.SetRow(trainerRow, 1);
            Grid.SetColumnSpan(trainerRow, 2);

            var trainerColumn = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var trainerLabel = new Label();
            trainerLabel.SetBinding(Label.TextProperty, new Binding("Trainer"));
            trainerLabel.Style = FindStyle("LabelPtListTrainerNameStyle");
            trainerLabel.VerticalOptions = LayoutOptions.Start;

            trainerColumn.Children.Add(trainerLabel);
            trainerRow.Children.Add(trainerColumn);
            grid.Children.Add(trainerRow);
            // Wrapping the grid puts the 10-unit side padding outside its white background.
            container.Children.Add(grid);
            return container;
        }
    }
}
