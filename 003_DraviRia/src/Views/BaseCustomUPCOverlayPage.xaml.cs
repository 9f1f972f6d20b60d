/*
 * Runs a camera barcode scanner that stays idle until the user taps a press-to-scan image, and it
 * accepts only all-digit codes. Every appearance rebuilds the whole view tree in SetupScanner and
 * subscribes the scan, binding and flash handlers; OnDisappearing stops the camera and removes
 * those handlers. The scanner fields therefore refer to the current tree only between those two
 * calls. A valid code is stored on the current user when logged in, or otherwise in
 * BaseConfiguration, and then the view model's ScanCompletedCommand runs. A help icon replays a
 * Lottie tutorial over a white cover, and a shared configuration flag records whether that
 * tutorial is running.
 */
using ExtendedViews;
using System;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Config;
using DraviRia.Extensions;
using Interfaces;
using DraviRia.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using ZXing.Mobile;
using ZXing.Net.Mobile.Forms;

namespace DraviRia.Views
{
    public partial class BaseCustomUPCOverlayPage : BaseGradientContentPage2
    {
        /// <summary>
        /// Replaced by every SetupScanner call. IsScanning keeps the camera running, while
        /// IsAnalyzing decides whether frames are decoded, and most handlers here check the latter.
        /// </summary>
        private ZXing.Net.Mobile.Forms.ZXingScannerView zxing;
        /// <summary>
        /// Set while the invalid-code alert is open and cleared one second after it closes, so a
        /// burst of non-numeric results in that window raises only one dialog.
        /// </summary>
        private bool isShownAlert = false;
        private ZXingDefaultOverlay overlay;
        /// <summary>
        /// Full-screen white button used only as a cover behind the help animation; Handle_OnFinish
        /// hides it again.
        /// </summary>
        private Button background4;
        private Lottie.Forms.AnimationView animationView;
        /// <summary>
        /// Press-to-scan image in the bottom middle cell; its Source switches between the idle and
        /// scanning pictures to show whether decoding is on.
        /// </summary>
        private Image _image3;
        protected IDialogProvider _dialogProvider;
        /// <summary>
        /// Taken from DependencyService, while the constructor argument only reaches the base page;
        /// OnScanResult reads its IsLoggedIn to choose where the barcode is stored.
        /// </summary>
        protected IAppContext _appContext;

        public BaseCustomUPCOverlayPage(IAppContext iAppContext, IDialogProvider dialogueprovider) : base(iAppContext)
        {
            _dialogProvider = dialogueprovider;
            _appContext = DependencyService.Get<IAppContext>();
            // Turning off the iOS safe-area inset lets the camera preview reach the screen edges;
            // the grid padding in SetupScanner supplies the header and footer gaps instead.
            On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(false);
            // Black at both gradient ends gives a plain black backdrop behind the scanner.
            StartColor = Color.Black;
            EndColor = Color.Black;
            InitializeComponent();
            Xamarin.Forms.NavigationPage.SetHasNavigationBar(this, false);
        }

        private void AnimationView_OnPlay(object sender, EventArgs e)
        {
            animationView.IsVisible = true;
        }

        private void CancelTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            ViewModel.CancelCommand.Execute(null);
        }

        TapGestureRecognizer canceltapGestureRecognizer;
        TapGestureRecognizer scantapGestureRecognizer;
        TapGestureRecognizer helptapGestureRecognizer;
        private void ScanTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // This recognizer is attached only to _image3, so the sender is always that Image.
            AnimateScanImage((Image)sender);
        }

        private void HelpTapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Clearing the flag marks the tutorial as running; Handle_OnFinish sets it again once
            // the animation ends.
            Interfaces.IConfiguration IAppContext = DependencyService.Get<Interfaces.IConfiguration>();
            IAppContext.DisableUPCScanAnimation = false;
            background4.IsVisible = true;
            // Decoding stops and the idle image returns, so no barcode is read while the tutorial
            // covers the camera.
            zxing.IsAnalyzing = false;
            _image3.Source = string.Format("presstoscan{0}.png", Config.BaseConfiguration.LangNum == 1 ? "_es" : "");
            animationView.PlayAnimation();
        }

        /// <summary>
        /// Turns the image half a turn while shrinking it, swaps to the scanning picture, and
        /// finishes the turn while it grows back; one second later it enables decoding and
        /// autofocus. Task.WhenAny moves on when the first of each 300 ms pair ends, so the
        /// sequence takes about 0.6 s plus the 1 s wait.
        /// </summary>
        public async void AnimateScanImage(Image sender)
        {
            // A tap while decoding is already on does nothing; taps during the animation or the
            // one-second wait are not stopped by this check.
            if (zxing.IsAnalyzing)
            {
                return;
            }
            // Resetting the rotation makes the 180 and 360 targets always give two half turns from
            // a known start.
            sender.Rotation = 0;
            await Task.WhenAny(sender.RotateTo(180, 300), sender.ScaleTo(.5, 300));
            sender.Source = string.Format("scanning3{0}.png", Config.BaseConfiguration.LangNum == 1 ? "_es" : "");
            await Task.WhenAny(sender.RotateTo(360, 300), sender.ScaleTo(1, 300));
            // Returning false from the callback makes the timer fire only once.
            Device.StartTimer(new TimeSpan(0, 0, 0, 1, 0), () =>
            {
                // The scanner changes are posted to the UI thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    zxing.IsAnalyzing = true;
                    zxing.AutoFocus();
                    return;
                });
                return false;
            });
        }

        private void Zxing_AutoFocusRequested(int arg1, int arg2)
        {
            
        }

        /// <summary>
        /// Uses an as-cast, so the value is null whenever BindingContext holds another type or
        /// nothing.
        /// </summary>
        public BaseCustomUPCOverlayPageViewModel ViewModel
        {
            get
            {
                return BindingContext as BaseCustomUPCOverlayPageViewModel;
            }
        }



        /// <summary>
        /// SetupScanner has to run first because it creates the zxing and overlay instances that
        /// the handlers below are attached to.
        /// </summary>
        protected override void OnAppearing()
        {
            base.OnAppearing();
            SetupScanner();
            // The camera runs with decoding off, so nothing is read until the press-to-scan tap.
            zxing.IsScanning = true;
            zxing.IsAnalyzing = false;
            _image3.Source = string.Format("presstoscan{0}.png", Config.BaseConfiguration.LangNum == 1 ? "_es" : "");
            zxing.OnScanResult += OnScanResult;
            // The binding handler is attached only while the page is shown; OnDisappearing removes
            // it.
            BindingContextChanged += BaseCustomUPCOverlayPage_BindingContextChanged;
            overlay.FlashButtonClicked += Overlay_FlashButtonClicked;
        }

        /// <summary>
        /// Builds the scanner, the overlay, the tap targets and the tutorial layers into a new
        /// grid, sets it as Content and wires the tap recognizers to their handlers.
        /// </summary>
        private void SetupScanner()
        {
            Interfaces.IConfiguration IAppContext = DependencyService.Get<Interfaces.IConfiguration>();
            IThemeManager thememanager = DependencyService.Get<IThemeManager>();
            this.zxing = new ZXing.Net.Mobile.Forms.ZXingScannerView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                AutomationId = "zxingScannerView",
            };
            zxing.IsAnalyzing = false;
            // TryHarder has ZXing spend more effort on each frame; autofocus stays enabled, so the
            // AutoFocus calls made after a tap can take effect.
            zxing.Options = new MobileBarcodeScanningOptions
            {
                PureBarcode = true,
                TryHarder = true,
                DisableAutofocus = false,
            };



            this.overlay = new ZXingDefaultOverlay
            {
                TopText = Config.BaseConfiguration.TextScannerTop[Config.BaseConfiguration.LangNum],
                ShowFlashButton = true,
                Padding = new Thickness(0, 32, 0, 0),
                AutomationId = "zxingDefaultOverlay",
            };
            // Binding the overlay to itself lets bindings inside it resolve against its own
            // properties, such as TopText.
            overlay.BindingContext = overlay;

            Grid root = new Grid
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = new Thickness(0, Math.Abs(Config.BaseConfiguration.HeaderOffset), 0, Math.Abs(Config.BaseConfiguration.FooterOffset)),

            };
            // Three columns of 50, star and 50, and four rows of 30, 50, star and a bottom row of
            // 100 when DeviceHeight is 480 and 120 for any other height.
            root.ColumnDefinitions = new ColumnDefinitionCollection
            {
                new ColumnDefinition { Width = new GridLength(50) },
                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                new ColumnDefinition { Width = new GridLength(50) },
            };
            root.RowDefinitions = new RowDefinitionCollection
            {
                new RowDefinition { Height = new GridLength(30) },
                new RowDefinition { Height = new GridLength(50) },
                new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                new RowDefinition { Height = new GridLength( Config.BaseConfiguration.DeviceHeight == 480? 100: 120) },
            };
            // simple footer
            Grid footer = new Grid
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
            };
            Image footerleft = new Image
            {
                Source = "LeftArrow_White.png",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(20, 5, 5, 5)
            };
            Button sizebutton1 = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Black,
                FontSize = double.Parse(thememanager.FontTitleSizeD),
                Margin = new Thickness(-5, -2, -5, -2),
                Opacity = 0.7
            };
            //button for scan
            _image3 = new Image
            {
                Source = string.Format("presstoscan{0}.png", Config.BaseConfiguration.LangNum == 1 ? "_es" : ""),
                HorizontalOptions = LayoutOptions.Center,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(5, 5, 5, 20),
            };

            Button bottomback = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Red,
                Opacity = 1
            };
            Button bottomtitle = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Green,
                Opacity = 1
            };
            this.background4 = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Opacity = 1,
                IsVisible = IAppContext.DisableUPCScanAnimation ? false : true,
            };
            Button bottommiddle = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Blue,
                Opacity = 1
            };
            Image bottomright = new Image
            {
                Source = "help.png",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(0, 0, 10, 10)
            };
            // Children.Add takes the column and then the row, so (0, 0) is the top-left cell
            // before the spans widen it to the whole grid.
            root.Children.Add(zxing, 0, 0);
            Grid.SetRowSpan(zxing, 4);
            Grid.SetColumnSpan(zxing, 3);
            root.Children.Add(overlay, 0, 0);
            Grid.SetRowSpan(overlay, 4);
            Grid.SetColumnSpan(overlay, 3);
            root.Children.Add(sizebutton1, 0, 0);
            Grid.SetRowSpan(sizebutton1, 1);
            Grid.SetColumnSpan(sizebutton1, 3);
            root.Children.Add(footerleft, 0, 1);
            Grid.SetRowSpan(footerleft, 1);
            Grid.SetColumnSpan(footerleft, 1);
            // The scan image sits in column 1 of the bottom row, between the two fixed 50-wide
            // columns.
            root.Children.Add(_image3, 1, 3);
            Grid.SetRowSpan(_image3, 1);
            Grid.SetColumnSpan(_image3, 1);
            root.Children.Add(bottomright, 2, 3);
            Grid.SetRowSpan(bottomright, 1);
            Grid.SetColumnSpan(bottomright, 1);
            // Added after the controls, so the cover is drawn over them.
            root.Children.Add(background4, 0, 0);
            Grid.SetRowSpan(background4, 4);
            Grid.SetColumnSpan(background4, 3);
            // AutoPlay is off, so the tutorial runs only from PlayAnimation, and RepeatCount 0
            // plays it once; the file name gets the "_es" suffix when LangNum is 1.
            animationView = new Lottie.Forms.AnimationView
            {
                AutoPlay = false,
                RepeatCount = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Animation = String.Format("upcscan{0}.json", Config.BaseConfiguration.LangNum == 1 ? "_es" : ""),
                Speed = 1,
                IsVisible = false,
            };

            // Removing before adding keeps at most one subscription of each handler on this view.
            animationView.OnFinishedAnimation -= Handle_OnFinish;
            animationView.OnFinishedAnimation += Handle_OnFinish;
            animationView.OnPlayAnimation -= AnimationView_OnPlay;
            animationView.OnPlayAnimation += AnimationView_OnPlay;

            this.canceltapGestureRecognizer = new TapGestureRecognizer();
            this.canceltapGestureRecognizer.NumberOfTapsRequired = 1;
            this.canceltapGestureRecognizer.Tapped += CancelTapGestureRecognizer_Tapped;
            // Clearing first leaves exactly one tap recognizer on each of the three views.
            footerleft.GestureRecognizers.Clear();
            footerleft.GestureRecognizers.Add(canceltapGestureRecognizer);

            this.scantapGestureRecognizer = new TapGestureRecognizer();
            this.scantapGestureRecognizer.NumberOfTapsRequired = 1;
            this.scantapGestureRecognizer.Tapped += ScanTapGestureRecognizer_Tapped;
            _image3.GestureRecognizers.Clear();
            _image3.GestureRecognizers.Add(scantapGestureRecognizer);

            this.helptapGestureRecognizer = new TapGestureRecognizer();
            this.helptapGestureRecognizer.NumberOfTapsRequired = 1;
            this.helptapGestureRecognizer.Tapped += HelpTapGestureRecognizer_Tapped;
            bottomright.GestureRecognizers.Clear();
            bottomright.GestureRecognizers.Add(helptapGestureRecognizer);
            // Added last, so the animation is drawn above the white cover.
            root.Children.Add(animationView, 0, 0);
            Grid.SetRowSpan(animationView, 4);
            Grid.SetColumnSpan(animationView, 3);
            Content = root;
            IAppContext.DisableUPCScanAnimation = true;
            if (!IAppContext.DisableUPCScanAnimation)
            {
                Device.StartTimer(new TimeSpan(0, 0, 0, 1, 0), () =>
                {
                    zxing.IsScanning = true;
                    if (zxing.IsScanning)
                    {
                        if (!IAppContext.DisableUPCScanAnimation)
                            animationView.PlayAnimation();
                        else
                            background4.IsVisible = false;
                    }
                    else
                    {
                        background4.IsVisible = false;

                    }
                    return false;
                });
            }
            else
            {
                // Setup ends here with the white cover hidden until the help icon shows it.
                background4.IsVisible = false;
            }
        }

        private void Overlay_FlashButtonClicked()
        {
            // Each press of the overlay's flash button flips the torch.
            zxing.IsTorchOn = !zxing.IsTorchOn;
        }

        /// <summary>
        /// C# binds this overload to the overlay's event because it matches the handler signature;
        /// it only forwards to the parameterless toggle.
        /// </summary>
        private void Overlay_FlashButtonClicked(object sender, EventArgs e)
        {
            Overlay_FlashButtonClicked();
        }

        private void BaseCustomUPCOverlayPage_BindingContextChanged(object sender, EventArgs e)
        {
            BaseCustomUPCOverlayPage_BindingContextChanged();
        }

        private void BaseCustomUPCOverlayPage_BindingContextChanged()
        {
            // Refreshes the top text for the current LangNum when a matching view model arrives; a
            // binding context of any other type leaves the text unchanged.
            if (BindingContext != null && ViewModel != null)
            {
                overlay.TopText = Config.BaseConfiguration.TextScannerTop[Config.BaseConfiguration.LangNum];
            }
        }

        private void OnScanResult(ZXing.Result result)
        {
            // Scanner results may arrive off the UI thread, so all the handling is posted to it.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Results that arrive after decoding was switched off, such as extra frames just
                // after a read, are dropped.
                if(!zxing.IsAnalyzing)
                {
                    return;
                }

                // The pattern accepts only ASCII digits or an empty string; for example,
                // "012345678905" passes, while "ABC-123" turns decoding off and leads to the
                // alert.
                if (!Regex.IsMatch(result.Text.ToString(), "^[0-9]*$"))
                {
                    zxing.IsAnalyzing = false;
                    _image3.Source = string.Format("presstoscan{0}.png", Config.BaseConfiguration.LangNum == 1 ? "_es" : "");
                    if (!isShownAlert)
                    {
                        isShownAlert = true;
                        var answer = await _dialogProvider.DisplayAlert(Config.BaseConfiguration.TextError[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextInvalidUPC[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextTryAgain[Config.BaseConfiguration.LangNum], Config.BaseConfiguration.TextCancel[Config.BaseConfiguration.LangNum]);
                        if (answer)
                        {
                            _image3.Source = string.Format("scanning3{0}.png", Config.BaseConfiguration.LangNum == 1 ? "_es" : "");
                        }
                        // One second after the dialog closes, the guard is cleared; decoding
                        // restarts only if answer was true, and otherwise the user must tap the
                        // scan image again.
                        Device.StartTimer(new TimeSpan(0, 0, 0, 1, 0), () =>
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                isShownAlert = false;
                                if (answer)
                                {
                                    zxing.IsAnalyzing = true;
                                    zxing.AutoFocus();
                                }
                                return;
                            });
                            return false;
                        });
                    }
                }
                else if (!string.IsNullOrEmpty(result.Text))
                {
                    string barcode = result.Text;
                    isShownAlert = false;
                    // Turning both flags off stops the camera, so a second code cannot trigger
                    // another completion.
                    zxing.IsAnalyzing = false;
                    zxing.IsScanning = false;
                    _image3.Source = string.Format("presstoscan{0}.png", Config.BaseConfiguration.LangNum == 1 ? "_es" : "");
                    // For example, when logged in the code goes to the current user's
                    // scannedUPCCode, and before login to
                    // BaseConfiguration.PreLoginScannedUPCCode.
                    if (_appContext.IsLoggedIn)
                    {
                        CurrentUserSingleton.Instance.CurrentUser.scannedUPCCode = barcode;
                    }
                    else
                    {
                        Config.BaseConfiguration.PreLoginScannedUPCCode = barcode;
                    }
                    ViewModel.ScanCompletedCommand.Execute(null);
                }
                return;
            });
        }

        protected override void OnDisappearing()
        {
            // Mirrors OnAppearing: it stops the camera and decoding, shows the idle image again
            // and detaches the handlers attached there and in SetupScanner, so the next appearance
            // does not stack a second set.
            zxing.IsScanning = false;
            zxing.IsAnalyzing = false;
            _image3.Source = string.Format("presstoscan{0}.png", Config.BaseConfiguration.LangNum == 1 ? "_es" : "");
            zxing.OnScanResult -= OnScanResult;
            BindingContextChanged -= BaseCustomUPCOverlayPage_BindingContextChanged;
            overlay.FlashButtonClicked -= Overlay_FlashButtonClicked;
            canceltapGestureRecognizer.Tapped -= CancelTapGestureRecognizer_Tapped;
            scantapGestureRecognizer.Tapped -= ScanTapGestureRecognizer_Tapped;
            helptapGestureRecognizer.Tapped -= HelpTapGestureRecognizer_Tapped;
            base.OnDisappearing();

        }


        protected override bool OnBackButtonPressed()
        {
            // Back-button handling is left to the view model; a true result stops the page from
            // closing.
            return ViewModel.OnBackButtonPressed();
        }


        void Handle_OnFinish(object sender, EventArgs e)
        {
            // Runs when the tutorial ends: it hides the animation and the cover, moves the
            // animation back near its start and marks the tutorial as done in the shared
            // configuration.
            animationView.IsVisible = false;
            background4.IsVisible = false;
            animationView.Progress = 0.01f;
            IConfiguration IAppContext = DependencyService.Get<IConfiguration>();
            IAppContext.DisableUPCScanAnimation = true;
        }
    }
}
