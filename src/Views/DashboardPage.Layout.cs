/*
 * Builds the dashboard in code: a carousel, two tappable tiles, member and host cards, and a
 * hidden loading overlay stacked over them inside a scrolling RelativeLayout.
 */
using Xamarin.Forms;

namespace LorraRo.Views
{
    public partial class DashboardPage : ContentPage
    {
        private StackLayout MainForm, LoadingForm;
        private CarouselView SliderCarouselView;
        private Label lblPersonalTraining, lblGxClass, lblMyProfile, lblMemberFullNameValue, lblMembershipNo, lblMembershipNoValue, lblPlan, lblPlanNameValue,
            lblExpiryDate, lblExpiryDateValue, lblMyHost, lblHostNameValue, lblMobileNo, lblHostMobileNoValue, lblEmail, lblHostEmailValue;
        private Image imgMemberProfile, imgHostProfile;
        private ActivityIndicator LoadingActivityIndicator;

        /// <summary>
        /// Every color and style is read from the application resources by key, so each key must
        /// exist there.
        /// </summary>
        private void InitializeComponent()
        {
            MainForm = new StackLayout();
            MainForm.BackgroundColor = (Color)Application.Current.Resources["WhiteColor"];
            SliderCarouselView = new CarouselView();
            SliderCarouselView.BackgroundColor = (Color)Application.Current.Resources["SliderBgColor"];
            SliderCarouselView.HeightRequest = 120;
            DataTemplate dt = new DataTemplate();

            SliderCarouselView.ItemTemplate = dt;

            MainForm.Children.Add(SliderCarouselView);

            Grid grid = new Grid()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };

            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(150) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(150) });

            StackLayout pt_stackLayout = new StackLayout
            {
                HeightRequest = 150,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)Application.Current.Resources["Container"],
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(pt_stackLayout, 1);
            Grid.SetColumn(pt_stackLayout, 0);

            TapGestureRecognizer personalTrainingButtonGestureRecognizer = new TapGestureRecognizer();
            personalTrainingButtonGestureRecognizer.Tapped += OnPersonalTrainingButtonTapped;
            personalTrainingButtonGestureRecognizer.NumberOfTapsRequired = 1;
            pt_stackLayout.GestureRecognizers.Add(personalTrainingButtonGestureRecognizer);

            lblPersonalTraining = new Label()
            {
                Text = "Personal Training",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 20,
                Style = (Style)Application.Current.Resources["ContainerHeading"]
            };

            pt_stackLayout.Children.Add(lblPersonalTraining);

            BoxView ptSeparator = new BoxView
            {
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.Fill,
                Style = (Style)Application.Current.Resources["Separator"]
            };

            pt_stackLayout.Children.Add(ptSeparator);

            Image personalTrainingImage = new Image
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 60,
                Source = "personal_training.png",
                Aspect = Aspect.AspectFit
            };

            pt_stackLayout.Children.Add(personalTrainingImage);
            grid.Children.Add(pt_stackLayout);

            StackLayout gc_stackLayout = new StackLayout
            {
                HeightRequest = 150,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)Application.Current.Resources["Container"],
                Orientation = StackOrientation.Vertical
            };
            Grid.SetRow(gc_stackLayout, 0);
            Grid.SetColumn(gc_stackLayout, 0);

            TapGestureRecognizer gxClassButtonGestureRecognizer = new TapGestureRecognizer();
            gxClassButtonGestureRecognizer.Tapped += OnGxClassButtonTapped;
            gxClassButtonGestureRecognizer.NumberOfTapsRequired = 1;
            gc_stackLayout.GestureRecognizers.Add(gxClassButtonGestureRecognizer);

            lblGxClass = new Label()
            {
                Text = "Classes",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 20,
                Style = (Style)Application.Current.Resources["ContainerHeading"]
            };

            gc_stackLayout.Children.Add(lblGxClass);

            BoxView gcSeparator = new BoxView
            {
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.Fill,
                Style = (Style)Application.Current.Resources["Separator"]
            };

            gc_stackLayout.Children.Add(gcSeparator);

            Image groupclassImage = new Image
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 60,
                Source = "group_training.png",
                Aspect = Aspect.AspectFit
            };

            gc_stackLayout.Children.Add(groupclassImage);
            grid.Children.Add(gc_stackLayout);

            MainForm.Children.Add(grid);

            StackLayout ml_stackLayout = new StackLayout
            {
                HeightRequest = 160,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)Application.Current.Resources["Container"],
                Orientation = StackOrientation.Vertical
            };

            lblMyProfile = new Label()
            {
                Text = "My Profile",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 20,
                Style = (Style)Application.Current.Resources["ContainerHeading"]
            };

            ml_stackLayout.Children.Add(lblMyProfile);

            BoxView mlSeparator = new BoxView
            {
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.Fill,
                Style = (Style)Application.Current.Resources["Separator"]
            };

            ml_stackLayout.Children.Add(mlSeparator);

            StackLayout mlStackLayout = new StackLayout
            {
                HeightRequest = 60,
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            imgMemberProfile = new Image()
            {
                Source = "profile.png",
                HeightRequest = 40,
                WidthRequest = 40,
            };

            mlStackLayout.Children.Add(imgMemberProfile);

            lblMemberFullNameValue = new Label
            {
                Text = "",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(10, 0, 0, 0),
                Style = (Style)Application.Current.Resources["DbHeading"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };

            mlStackLayout.Children.Add(lblMemberFullNameValue);

            ml_stackLayout.Children.Add(mlStackLayout);

            Grid MyProfileGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.StartAndExpand
            };
            MyProfileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });
            MyProfileGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            MyProfileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            MyProfileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            MyProfileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(20) });
            MyProfileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(40) });

            lblMembershipNo = new Label
            {
                Text = "Membership No",
                Style = (Style)Application.Current.Resources["DbMyProfileHeading"]
            };
            Grid.SetColumn(lblMembershipNo, 0);
            Grid.SetRow(lblMembershipNo, 0);

            MyProfileGrid.Children.Add(lblMembershipNo);

            lblMembershipNoValue = new Label
            {
                Style = (Style)Application.Current.Resources["DbMyProfileValue"]
            };
            Grid.SetColumn(lblMembershipNoValue, 1);
            Grid.SetRow(lblMembershipNoValue, 0);

            lblMembershipNoValue.SetBinding(Label.TextProperty, new Binding("MelviRaMemberDetailResult.MembershipNo"));

            MyProfileGrid.Children.Add(lblMembershipNoValue);

            lblPlan = new Label
            {
                Text = "Plan",
                Style = (Style)Application.Current.Resources["DbMyProfileHeading"]
            };
            Grid.SetColumn(lblPlan, 0);
            Grid.SetRow(lblPlan, 1);

            MyProfileGrid.Children.Add(lblPlan);

            lblPlanNameValue = new Label
            {
                Text = "",
                Style = (Style)Application.Current.Resources["DbMyProfileValue"]
            };
            Grid.SetColumn(lblPlanNameValue, 1);
            Grid.SetRow(lblPlanNameValue, 1);

            MyProfileGrid.Children.Add(lblPlanNameValue);

            lblExpiryDate = new Label
            {
                Text = "Expiry Date",
                Style = (Style)Application.Current.Resources["DbMyProfileHeading"]
            };
            Grid.SetColumn(lblExpiryDate, 0);
            Grid.SetRow(lblExpiryDate, 2);

            MyProfileGrid.Children.Add(lblExpiryDate);

            lblExpiryDateValue = new Label
            {
                Text = "",
                Style = (Style)Application.Current.Resources["DbMyProfileValue"]
            };
            Grid.SetColumn(lblExpiryDateValue, 1);
            Grid.SetRow(lblExpiryDateValue, 2);

            MyProfileGrid.Children.Add(lblExpiryDateValue);

            ml_stackLayout.Children.Add(MyProfileGrid);
            MainForm.Children.Add(ml_stackLayout);

            StackLayout hs_stackLayout = new StackLayout
            {
                HeightRequest = 170,
                HorizontalOptions = LayoutOptions.Fill,
                VerticalOptions = LayoutOptions.StartAndExpand,
                Style = (Style)Application.Current.Resources["Container"],
                Orientation = StackOrientation.Vertical
            };

            lblMyHost = new Label()
            {
                Text = "My Host",
                VerticalOptions = LayoutOptions.Start,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HeightRequest = 20,
                Style = (Style)Application.Current.Resources["ContainerHeading"]
            };

            hs_stackLayout.Children.Add(lblMyHost);

            BoxView dbSeparator = new BoxView
            {
                HeightRequest = 2,
                HorizontalOptions = LayoutOptions.Fill,
                Style = (Style)Application.Current.Resources["Separator"]
            };

            hs_stackLayout.Children.Add(dbSeparator);

            StackLayout hs_stacklayoutValues = new StackLayout
            {
                HeightRequest = 60,
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Start,
                Orientation = StackOrientation.Horizontal
            };

            imgHostProfile = new Image
            {
                Source = "profile.png",
                HeightRequest = 40,
                WidthRequest = 40,
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            hs_stacklayoutValues.Children.Add(imgHostProfile);

            StackLayout sl_innerstacklayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Margin = new Thickness(10, 0, 0, 0)
            };

            lblHostNameValue = new Label
            {
                Text = "",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)Application.Current.Resources["DbHeading"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };

            sl_innerstacklayout.Children.Add(lblHostNameValue);

            StackLayout sl_innerstacklayoutValues = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            lblMobileNo = new Label
            {
                Text = "Mobile No",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)Application.Current.Resources["DbMyProfileHeading"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };

            sl_innerstacklayoutValues.Children.Add(lblMobileNo);

            lblHostMobileNoValue = new Label
            {
                Text = "",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)Application.Current.Resources["DbMyProfileValue"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };

            sl_innerstacklayoutValues.Children.Add(lblHostMobileNoValue);

            sl_innerstacklayout.Children.Add(sl_innerstacklayoutValues);

            StackLayout sl_innerstacklayoutValues1 = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal
            };

            lblEmail = new Label
            {
                Text = "Email",
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)Application.Current.Resources["DbMyProfileHeading"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            sl_innerstacklayoutValues1.Children.Add(lblEmail);

            lblHostEmailValue = new Label
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Style = (Style)Application.Current.Resources["DbMyProfileValue"],
                HorizontalOptions = LayoutOptions.StartAndExpand,
            };
            lblHostEmailValue.SetBinding(Label.TextProperty, new Binding("MemberHostDetail.Email"));

            sl_innerstacklayoutValues1.Children.Add(lblHostEmailValue);
            sl_innerstacklayout.Children.Add(sl_innerstacklayoutValues1);
            hs_stacklayoutValues.Children.Add(sl_innerstacklayout);
            hs_stackLayout.Children.Add(hs_stacklayoutValues);

            MainForm.Children.Add(hs_stackLayout);

            RelativeLayout pageContent = new RelativeLayout()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black
            };

            pageContent.Children.Add(MainForm);

            LoadingForm = new StackLayout()
            {
                IsVisible = false,
                Style = (Style)Application.Current.Resources["LoaderStackLayout"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            RelativeLayout.SetWidthConstraint(LoadingForm, Constraint.RelativeToParent(parent => parent.Width));
            RelativeLayout.SetHeightConstraint(LoadingForm, Constraint.RelativeToParent(parent => parent.Height));

            LoadingActivityIndicator = new ActivityIndicator()
            {
                Style = (Style)Application.Current.Resources["LoaderActivityStyle"],
                IsVisible = false,
                IsRunning = false,
                IsEnabled = false,
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };

            LoadingForm.Children.Add(LoadingActivityIndicator);

            pageContent.Children.Add(LoadingForm);

            ScrollView scrollView = new ScrollView();
            scrollView.VerticalOptions = LayoutOptions.FillAndExpand;
            scrollView.HorizontalOptions = LayoutOptions.FillAndExpand;
            scrollView.Content = pageContent;
            this.Content = scrollView;
        }
    }
}
