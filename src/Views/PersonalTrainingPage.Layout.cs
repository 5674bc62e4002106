/*
 * Builds the personal training page's view tree in code. A scroll view holds a relative layout,
 * which holds a white panel of stacked sections (buy, current session, booking, tabs, then the
 * previous and upcoming lists) and a hidden loading overlay sized to the layout. The pickers bind
 * to TrainerList and Items on the binding context. Buttons and tab taps call the page's handlers.
 */
using Xamarin.Forms;

namespace LorraRo.Views
{
    public partial class PersonalTrainingPage : ContentPage
    {
        /// <summary>
        /// These fields are set only in InitializeComponent, so it must run before other page code
        /// reads them.
        /// </summary>
        private StackLayout pnlContainer, viewPrevious, viewUpcoming, LoadingForm;
        private Label lblBuyTrainingSession, lblSelectTrainer, lblSelectPackage, lblTrainingSession, lblSessionTrainerNameHeading, lblSessionTrainerName,
            lblSessionPackageNameHeading, lblSessionPackageName, lblSessionRemainingHeading, lblSessionRemaining, lblUpcoming, lblUpcomingLine,
            lblPrevious, lblPreviousLine, lblNoRecordFound1, lblNoRecordFound2;
        private Picker pickerSelectTrainer, pickerSelectPackage;
        private Button btnBuyNowPersonalTraining, btnBookSession;
        private CollectionView PtPreviousList, PtUpcomingList;
        private ActivityIndicator LoadingActivityIndicator;

        // Template loaders of the Previous and Upcoming lists: each item is made by the page's own template method.
        private sealed class PreviousListTemplate
        {
            internal object[] parentValues;
            internal PersonalTrainingPage root;
            /// <summary>
            /// DataTemplate calls this factory each time it needs an item view, and the page's
            /// LoadDataTemplate supplies the content.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadDataTemplate();
        }

        private sealed class UpcomingListTemplate
        {
            internal object[] parentValues;
            internal PersonalTrainingPage root;
            /// <summary>
            /// Upcoming items come from LoadBookingTemplate, not LoadDataTemplate.
            /// </summary>
            internal object LoadDataTemplate() => root.LoadBookingTemplate();
        }

        /// <summary>
        /// pnlContainer is added to relativeLayout before LoadingForm, so the overlay, once made
        /// visible, draws above the panel.
        /// </summary>
        private void InitializeComponent()
        {
            var scrollView = new ScrollView
            {
                VerticalOptions = LayoutOptions.StartAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 0, 0, 10)
            };

            var relativeLayout = new RelativeLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = GetStaticResource<Color>("ThemeColor")
            };

            pnlContainer = new StackLayout
            {
                BackgroundColor = GetStaticResource<Color>("WhiteColor")
            };

            // Buy training session
            var buySection = new StackLayout
            {
                HeightRequest = 240,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Style = GetStaticResource<Style>("Container"),
                Orientation = StackOrientation.Vertical
            };

            lblBuyTrainingSession = new Label
            {
                Text = "Buy Training Session",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 20,
                Style = GetStaticResource<Style>("ContainerHeading")
            };
            buySection.Children.Add(lblBuyTrainingSession);
            buySection.Children.Add(CreateSeparator());

            lblSelectTrainer = new Label
            {
                Text = "Select Trainer",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 18,
                Style = GetStaticResource<Style>("FormLabelHeading")
            };
            buySection.Children.Add(lblSelectTrainer);

            pickerSelectTrainer = new Picker
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0),
                Title = "Select Trainer",
                Style = GetStaticResource<Style>("PickerStyle")
            };
            pickerSelectTrainer.SetBinding(Picker.ItemsSourceProperty, "TrainerList");
            pickerSelectTrainer.ItemDisplayBinding = new Binding("FullName");
            buySection.Children.Add(pickerSelectTrainer);

            lblSelectPackage = new Label
            {
                Text = "Select Package",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 18,
                Style = GetStaticResource<Style>("FormLabelHeading")
            };
            buySection.Children.Add(lblSelectPackage);

            pickerSelectPackage = new Picker
            {
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.Start,
                Margin = new Thickness(0),
                Title = "Select Package",
                Style = GetStaticResource<Style>("PickerStyle")
            };
            pickerSelectPackage.SetBinding(Picker.ItemsSourceProperty, "Items");
            pickerSelectPackage.ItemDisplayBinding = new Binding("Description");
            buySection.Children.Add(pickerSelectPackage);

            btnBuyNowPersonalTraining = new Button
            {
                Text = "Buy Now",
                Style = GetStaticResource<Style>("RoundedButtonGray"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0, 10, 0, 0)
            };
            btnBuyNowPersonalTraining.Clicked += BuyPersonalTraining_Clicked;
            buySection.Children.Add(btnBuyNowPersonalTraining);
            pnlContainer.Children.Add(buySection);

            // Current training session
            var sessionSection = new StackLayout
            {
                HeightRequest = 135,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Style = GetStaticResource<Style>("Container"),
                Orientation = StackOrientation.Vertical
            };

            lblTrainingSession = new Label
            {
                Text = "Training Session",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 20,
                Style = GetStaticResource<Style>("ContainerHeading")
            };
            sessionSection.Children.Add(lblTrainingSession);
            sessionSection.Children.Add(CreateSeparator());

            var sessionGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            sessionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(100) });
            sessionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            sessionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            sessionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });
            sessionGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(25) });

            lblSessionTrainerNameHeading = CreateSessionLabel("Trainer", 0, 0);
            sessionGrid.Children.Add(lblSessionTrainerNameHeading);
            lblSessionTrainerName = CreateSessionLabel("", 0, 1);
            sessionGrid.Children.Add(lblSessionTrainerName);
            lblSessionPackageNameHeading = CreateSessionLabel("Package", 1, 0);
            sessionGrid.Children.Add(lblSessionPackageNameHeading);
            lblSessionPackageName = CreateSessionLabel("", 1, 1);
            sessionGrid.Children.Add(lblSessionPackageName);
            lblSessionRemainingHeading = CreateSessionLabel("Remaining", 2, 0);
            sessionGrid.Children.Add(lblSessionRemainingHeading);
            lblSessionRemaining = CreateSessionLabel("", 2, 1);
            sessionGrid.Children.Add(lblSessionRemaining);

            sessionSection.Children.Add(sessionGrid);
            pnlContainer.Children.Add(sessionSection);

            // Book session
            var bookSection = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Start,
                HeightRequest = 60,
                Style = GetStaticResource<Style>("Container"),
                Orientation = StackOrientation.Horizontal,
                Padding = new Thickness(0, 20)
            };

            var bookGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            bookGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bookGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            bookGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            btnBookSession = new Button
            {
                Text = "Book Session",
                Style = GetStaticResource<Style>("RoundedButton"),
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(8, 0, 8, 0)
            };
            Grid.SetRow(btnBookSession, 0);
            Grid.SetColumnSpan(btnBookSession, 2);
            Grid.SetColumn(btnBookSession, 0);
            btnBookSession.Clicked += OnBookSessionClicked;
            bookGrid.Children.Add(btnBookSession);

            bookSection.Children.Add(bookGrid);
            pnlContainer.Children.Add(bookSection);

            // Upcoming / previous tabs
            var tabBar = new StackLayout
            {
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0
            };

            var upcomingTab = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var upcomingTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            upcomingTap.Tapped += OnUpcomingTapped;
            upcomingTab.GestureRecognizers.Add(upcomingTap);

            lblUpcoming = new Label
            {
                Text = "Upcoming",
                Style = GetStaticResource<Style>("TopTabLabelSelect")
            };
            upcomingTab.Children.Add(lblUpcoming);

            lblUpcomingLine = new Label
            {
                HeightRequest = 2,
                BackgroundColor = Color.Black
            };
            upcomingTab.Children.Add(lblUpcomingLine);
            tabBar.Children.Add(upcomingTab);

            var previousTab = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            var previousTap = new TapGestureRecognizer { NumberOfTapsRequired = 1 };
            previousTap.Tapped += OnPreviousTapped;
            previousTab.GestureRecognizers.Add(previousTap);

            lblPrevious = new Label
            {
                Text = "Previous",
                Style = GetStaticResource<Style>("TopTabLabel")
            };
            previousTab.Children.Add(lblPrevious);

            lblPreviousLine = new Label
            {
                HeightRequest = 1,
                BackgroundColor = Color.Gray
            };
            previousTab.Children.Add(lblPreviousLine);
            tabBar.Children.Add(previousTab);
            pnlContainer.Children.Add(tabBar);

            // Previous sessions
            viewPrevious = CreateListContainer();

            lblNoRecordFound1 = new Label
            {
                Text = "No records found",
                Style = GetStaticResource<Style>("LabelNoRecordFoundStyleCollectionView")
            };
            viewPrevious.Children.Add(lblNoRecordFound1);

            PtPreviousList = CreateSessionList();
            var previousTemplateLoader = new PreviousListTemplate { root = this };
            var previousTemplate = new DataTemplate(previousTemplateLoader.LoadDataTemplate);
            previousTemplateLoader.parentValues = new object[] { previousTemplate, PtPreviousList, viewPrevious, pnlContainer, relativeLayout, scrollView, this };
            PtPreviousList.ItemTemplate = previousTemplate;
            viewPrevious.Children.Add(PtPreviousList);
            pnlContainer.Children.Add(viewPrevious);

            // Upcoming sessions
            viewUpcoming = CreateListContainer();

            lblNoRecordFound2 = new Label
            {
                Text = "No records found",
                Style = GetStaticResource<Style>("LabelNoRecordFoundStyleCollectionView")
            };
            viewUpcoming.Children.Add(lblNoRecordFound2);

            PtUpcomingList = CreateSessionList();
            var upcomingTemplateLoader = new UpcomingListTemplate { root = this };
            var upcomingTemplate = new DataTemplate(upcomingTemplateLoader.LoadDataTemplate);
            upcomingTemplateLoader.parentValues = new object[] { upcomingTemplate, PtUpcomingList, viewUpcoming, pnlContainer, relativeLayout, scrollView, this };
            PtUpcomingList.ItemTemplate = upcomingTemplate;
            viewUpcoming.Children.Add(PtUpcomingList);
            pnlContainer.Children.Add(viewUpcoming);

            relativeLayout.Children.Add(pnlContainer);

            // Loading overlay
            LoadingForm = new StackLayout
            {
                IsVisible = false,
                Style = GetStaticResource<Style>("LoaderStackLayout"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };

            LoadingActivityIndicator = new ActivityIndicator
            {
                Style = GetStaticResource<Style>("LoaderActivityStyle"),
                IsVisible = false,
                IsRunning = false,
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            LoadingForm.Children.Add(LoadingActivityIndicator);

            relativeLayout.Children.Add(
                LoadingForm,
                widthConstraint: Constraint.RelativeToParent(parent => parent.Width),
                heightConstraint: Constraint.RelativeToParent(parent => parent.Height));

            scrollView.Content = relativeLayout;
            Content = scrollView;
        }

        private BoxView CreateSeparator()
        {
            return new BoxView
            {
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.Fill,
                Style = GetStaticResource<Style>("Separator"),
                Margin = new Thickness(0, 0, 0, 10)
            };
        }

        /// <summary>
        /// The attached row and column tell the grid where to put the label when it is added. For
        /// example, ("Package", 1, 0) lands in row 1 of the 100-unit heading column.
        /// </summary>
        private Label CreateSessionLabel(string text, int row, int column)
        {
            var label = new Label
            {
                Text = text,
                VerticalOptions = LayoutOptions.Start,
                Style = GetStaticResource<Style>("RemainingSessionStyle"),
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 25
            };
            Grid.SetRow(label, row);
            Grid.SetColumn(label, column);
            return label;
        }

        private StackLayout CreateListContainer()
        {
            return new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Spacing = 0,
                Padding = new Thickness(0, 0, 0, 0)
            };
        }

        private CollectionView CreateSessionList()
        {
            // A vertical grid layout with the default span of 1 gives a single column with 10
            // units between items.
            return new CollectionView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                BackgroundColor = GetStaticResource<Color>("ContainerBgColor"),
                SelectionMode = SelectionMode.None,
                ItemsLayout = new GridItemsLayout(ItemsLayoutOrientation.Vertical)
                {
                    HorizontalItemSpacing = 0,
                    VerticalItemSpacing = 10
                }
            };
        }

        private T GetStaticResource<T>(string key)
        {
            // Page resources win over application resources. A value of another type makes the
            // cast throw.
            if (Resources.TryGetValue(key, out object value))
            {
                return (T)value;
            }
            return (T)Application.Current.Resources[key];
        }
    }
}
