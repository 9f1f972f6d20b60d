/*
 * Rebuilds the benefit tiles each time it is handed a benefits list. All the work runs as one
 * action on the main thread. A null or empty list clears BaseLayoutC and BaseLayoutF and stops.
 * Otherwise one tile per benefit goes into layoutB, and when split screen is enabled a second tile
 * for each benefit with no quantity left goes into layoutZ. Each tile is a rounded frame around a
 * grid of icon, quantities and description, and tapping it runs the view model's
 * BenefitSelectedCWithParameterCommand with that benefit. The wrap layouts are then wrapped in
 * scroll views and added to BaseLayoutC for the current view, or to BaseLayoutF otherwise.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Interfaces;
using DraviRia.Extensions.Views;
using Xamarin.Forms;
using BaseConfiguration = Config.BaseConfiguration;
using BaseThemeManager = Config.BaseThemeManager;

namespace RALRIVEL.Views
{
    public partial class MyBenefitsPage
    {
        /// <summary>
        /// Only the null and empty cases clear the two containers; a non-empty list adds its scroll
        /// views to whatever BaseLayoutC or BaseLayoutF already hold.
        /// </summary>
        void OnBenefitsListChanged(ObservableCollection<Core.MobileBenefit> benefits)
        {
            // View children may only be changed on the main thread, so the whole rebuild is posted
            // there and runs after this method has returned.
            Device.BeginInvokeOnMainThread(async () =>
            {
                // The tile area is the device width less 20: with DevWidth 400, GetLayoutData gets
                // 380 and TileDefaultSize, and its CellWidth and ColumnSpacing then size every
                // tile and both wrap layouts.
                TileLayoutData layoutData = GetLayoutData(BaseConfiguration.DevWidth - 20, BaseConfiguration.TileDefaultSize);

                // Holds a tile for every benefit. Device.OnPlatform(0, 0, 0) is 0 on each
                // platform, so the padding is 5 on the left and right, 0 on top and 10 below.
                var layoutB = new WrapLayoutLatest
                {
                    RowSpacing = layoutData.ColumnSpacing,
                    ColumnSpacing = layoutData.ColumnSpacing,
                    Padding = new Thickness(5, Device.OnPlatform(0, 0, 0), 5, 10),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };

                // Holds the extra tiles for used-up benefits; it stays empty unless
                // EnableBenefitsSplitScreen is on and some benefit has RemainingQuantity 0.
                var layoutZ = new WrapLayoutLatest
                {
                    RowSpacing = layoutData.ColumnSpacing,
                    ColumnSpacing = layoutData.ColumnSpacing,
                    Padding = new Thickness(5, Device.OnPlatform(0, 0, 0), 5, 10),
                    HorizontalOptions = LayoutOptions.Center,
                    VerticalOptions = LayoutOptions.Center
                };

                // Each Clear sits in its own try, so a failure while clearing one container still
                // lets the other be cleared.
                if (benefits == null)
                {
                    try
                    {
                        BaseLayoutC.Children.Clear();
                    }
                    catch (Exception ex)
                    {
                    }

                    try
                    {
                        BaseLayoutF.Children.Clear();
                    }
                    catch (Exception ex)
                    {
                    }

                    return;
                }
                else
                {
                    // An empty list is handled exactly like null.
                    if (benefits.Count == 0)
                    {
                        try
                        {
                            BaseLayoutC.Children.Clear();
                        }
                        catch (Exception ex)
                        {

                        }

                        try
                        {
                            BaseLayoutF.Children.Clear();
                        }
                        catch (Exception ex)
                        {

                        }
                        return;
                    }
                }

                // Builds one tile per benefit, in list order, into layoutB.
                foreach (var benefit in benefits)
                {
                    // Description at the bottom of the tile, up to three lines. Its text goes
                    // through AddHtmlBody with the small font size, and TextTypeTextOrHtml decides
                    // whether it is read as HTML. FontSmallSizeD is a string, so it is parsed with
                    // Double.Parse, which uses the current culture.
                    Label _textLink = new Label
                    {
                        TextColor = thememanager.TextFieldEntryTextColor,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        LineBreakMode = LineBreakMode.WordWrap,
                        FontSize = Double.Parse(thememanager.FontSmallSizeD),
                        Text = config.AddHtmlBody(benefit.FoodDescription, thememanager.FontSmallSizeD),
                        TextType = config.TextTypeTextOrHtml,
                        VerticalTextAlignment = TextAlignment.End,
                        MaxLines = 3,
                        Margin = new Thickness(5, 0, 0, 5)
                    };

                    // Package size, placed later in column 1, row 1.
                    Label _textQtyUOM = new Label
                    {
                        TextColor = BaseThemeManager.BenefitQtyUOMColor,
                        VerticalOptions = LayoutOptions.StartAndExpand,
                        VerticalTextAlignment = TextAlignment.Start,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        LineBreakMode = LineBreakMode.WordWrap,
                        FontSize = ViewModel.FontSize,
                        FontFamily = thememanager.FontFamilyMedium,
                        Margin = new Thickness(5, 0, 5, 5),
                        Text = benefit.FoodPackageSize
                    };

                    // Shown beside the remaining quantity only when FallbackMark is non-empty.
                    Label _fallbackMark = new Label
                    {
                        TextColor = thememanager.FallbackColor,
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        LineBreakMode = LineBreakMode.WordWrap,
                        FontSize = ViewModel.FontSizeMedium,
                        FontFamily = thememanager.FontFamilyMedium,
                        Text = benefit.FallbackMark,
                        Padding = new Thickness(5, 0, 0, 0),
                        VerticalTextAlignment = TextAlignment.Center
                    };
                    // Left padding is 5 when there is no fallback mark and 0 when the mark sits to
                    // its left; FallbackMark must not be null, because Equals is called on it.
                    Label _textQtyRemaining = new Label
                    {
                        TextColor = BaseThemeManager.BenefitQtyUOMColor,
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        LineBreakMode = LineBreakMode.WordWrap,
                        FontSize = ViewModel.FontSizeMedium,
                        FontFamily = thememanager.FontFamilyMedium,
                        Text = benefit.RemainingQuantityString,
                        Padding = new Thickness(benefit.FallbackMark.Equals("") ? 5 : 0, 0, 5, 0),
                        VerticalTextAlignment = TextAlignment.Center
                    };

                    // Benefit icon over column 0, rows 0 and 1; its margins are 15, 10, 10, 10
                    // with the circle background and 10, 5, 5, 5 without it.
                    Image cachedImage = new Image
                    {
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        VerticalOptions = LayoutOptions.CenterAndExpand,
                        Aspect = Aspect.AspectFit,
                        Margin = config.EnableCircleImage ? new Thickness(15, 10, 10, 10) : new Thickness(10, 5, 5, 5),
                        Source = benefit.IconImage
                    };

                    // White circle drawn behind the icon, 80 by 80; it is only added to the grid
                    // when EnableCircleImage is on.
                    Image coloumn0 = new Image
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Aspect = Aspect.AspectFit,
                        WidthRequest = 80,
                        HeightRequest = 80,
                        Margin = new Thickness(5, 0, 0, 0),
                        Source = config.EnableCircleImage ? "circle_white.png" : ""
                    };

                    // Rounded outer frame, CellWidth wide and TileDefaultSize high, holding the
                    // tile grid.
                    RoundedCornerView frame = new RoundedCornerView
                    {
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        BorderWidth = 1,
                        BackGroundColor = ViewModel.FrameBackgroundColor,
                        RoundedCornerRadius = BaseThemeManager.Size10D,
                        WidthRequest = layoutData.CellWidth,
                        HeightRequest = (double)BaseConfiguration.TileDefaultSize,
                        BorderColor = ViewModel.NavigationBarBackground,
                    };
                    // Two columns (star, auto) and three rows (star, star, auto): the icon sits on
                    // the left over the top two rows, the quantities on the right, and the
                    // description across the bottom row.
                    Grid gridm = new Grid
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        RowSpacing = 0d,
                        ColumnSpacing = 5d,
                        BackgroundColor = ViewModel.BenefitCellColor,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                        RowDefinitions = {
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                        }
                    };

                    // Auto-sized two-cell row that places the fallback mark and the remaining
                    // quantity side by side; it is used only when the benefit has a fallback mark.
                    Grid grid_uom2 = new Grid
                    {
                        VerticalOptions = LayoutOptions.EndAndExpand,
                        HorizontalOptions = LayoutOptions.CenterAndExpand,
                        RowSpacing = 0d,
                        ColumnSpacing = 0d,
                        BackgroundColor = Color.Transparent,
                        ColumnDefinitions =
                        {
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                            new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                        RowDefinitions =
                        {
                            new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                        }
                    };
                    frame.Children.Add(gridm);
                    // The circle is added before the icon, so the icon, added later, is drawn
                    // above it.
                    if (config.EnableCircleImage)
                    {
                        gridm.Children.Add(coloumn0, 0, 0);
                        Grid.SetRowSpan(coloumn0, 2);
                        Grid.SetColumnSpan(coloumn0, 1);
                    }
                    // Grid.Children.Add takes the column first, then the row: (0, 0) is column 0,
                    // row 0, and the span calls below stretch the icon over two rows.
                    gridm.Children.Add(cachedImage, 0, 0);
                    Grid.SetRowSpan(cachedImage, 2);
                    Grid.SetColumnSpan(cachedImage, 1);


                    // Column 0, row 2, spanning both columns, so the description runs the full
                    // width of the tile.
                    gridm.Children.Add(_textLink, 0, 2);
                    Grid.SetRowSpan(_textLink, 1);
                    Grid.SetColumnSpan(_textLink, 2);

                    gridm.Children.Add(_textQtyUOM, 1, 1);
                    Grid.SetRowSpan(_textQtyUOM, 1);

                    Grid.SetColumnSpan(_textQtyUOM, 1);

                    // Without a mark, the remaining quantity goes straight into column 1, row 0;
                    // with one, the mark and the quantity go into grid_uom2, which then takes that
                    // cell.
                    if (benefit.FallbackMark.Equals(""))
                    {
                        gridm.Children.Add(_textQtyRemaining, 1, 0);
                        Grid.SetRowSpan(_textQtyRemaining, 1);
                        Grid.SetColumnSpan(_textQtyRemaining, 1);
                    }
                    else
                    {
                        grid_uom2.Children.Add(_fallbackMark, 0, 0);
                        Grid.SetRowSpan(_fallbackMark, 1);
                        Grid.SetColumnSpan(_fallbackMark, 1);

                        grid_uom2.Children.Add(_textQtyRemaining, 1, 0);
                        Grid.SetRowSpan(_textQtyRemaining, 1);
                        Grid.SetColumnSpan(_textQtyRemaining, 1);

                        gridm.Children.Add(grid_uom2, 1, 0);
                        Grid.SetRowSpan(grid_uom2, 1);
                        Grid.SetColumnSpan(grid_uom2, 1);
                    }

                    // Posted again so it runs after the tile is built; only on Android, it moves
                    // the icon to the back and the description to the front of the grid's drawing
                    // order.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            gridm.LowerChild(cachedImage);
                            gridm.RaiseChild(_textLink);
                        }
                    });

                    // Wrapper of the same size as the frame; it carries the tap recognizer and the
                    // greyed-out opacity.
                    StackLayout baseLayoutS = new StackLayout
                    {
                        WidthRequest = layoutData.CellWidth,
                        HeightRequest = (double)BaseConfiguration.TileDefaultSize,
                        HorizontalOptions = LayoutOptions.FillAndExpand,
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        Padding = new Thickness(0, 0),
                        Spacing = 0
                    };
                    baseLayoutS.Children.Add(frame);
                    // Each recognizer keeps its own benefit as CommandParameter; the handler reads
                    // it back from TappedEventArgs.Parameter and passes it to the view model's
                    // command.
                    TapGestureRecognizer t = new TapGestureRecognizer { CommandParameter = benefit };
                    t.Tapped += (sender, e) =>
                    {
                        var m = (Core.MobileBenefit)((TappedEventArgs)e).Parameter;
                        ViewModel.BenefitSelectedCWithParameterCommand.Execute(m);
                    };

                    // With greying on, a benefit with RemainingQuantity 0 is drawn at 30% opacity;
                    // all other tiles stay fully opaque.
                    if (config.EnableGreyedOutBenefitTiles)
                    {
                        if (benefit.RemainingQuantity == 0)
                        {
                            baseLayoutS.Opacity = 0.3;
                        }
                    }


                    baseLayoutS.GestureRecognizers.Add(t);

                    layoutB.Children.Add(baseLayoutS);
                    if (layoutB.Children.Count != 0)
                    {
                        if (benefits.Count == layoutB.Children.Count)
                        {
                            await Task.Factory.StartNew(() =>
                            {
                            });
                        }
                    }

                }

                // Second pass for split screen: only benefits with RemainingQuantity 0 get a tile
                // in layoutZ. Those benefits keep their tile in layoutB as well, so in the current
                // view each used-up benefit shows twice, once under the header row and once among
                // all the tiles. These tiles show no fallback mark.
                if (config.EnableBenefitsSplitScreen)
                {
                    foreach (var benefit in benefits)
                    {
                        if (benefit.RemainingQuantity == 0)
                        {
                            Label _textLink = new Label
                            {
                                TextColor = thememanager.TextFieldEntryTextColor,
                                VerticalOptions = LayoutOptions.EndAndExpand,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                LineBreakMode = LineBreakMode.WordWrap,
                                FontSize = Double.Parse(thememanager.FontSmallSizeD),
                                Text = config.AddHtmlBody(benefit.FoodDescription, thememanager.FontSmallSizeD),
                                TextType = config.TextTypeTextOrHtml,
                                VerticalTextAlignment = TextAlignment.End,
                                MaxLines = 3,
                                Margin = new Thickness(5, 0, 0, 5)
                            };

                            // Same as the main tile's package size label, but with a top margin of
                            // -2.
                            Label _textQtyUOM = new Label
                            {
                                TextColor = BaseThemeManager.BenefitQtyUOMColor,
                                VerticalOptions = LayoutOptions.StartAndExpand,
                                VerticalTextAlignment = TextAlignment.Start,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                LineBreakMode = LineBreakMode.WordWrap,
                                FontSize = ViewModel.FontSize,
                                FontFamily = thememanager.FontFamilyMedium,
                                Margin = new Thickness(5, -2, 5, 5),
                                Text = benefit.FoodPackageSize
                            };

                            // Here the remaining quantity always sits directly in column 1, row 0,
                            // with a fixed left padding of 5 and a top padding of -2.
                            Label _textQtyRemaining = new Label
                            {
                                TextColor = BaseThemeManager.BenefitQtyUOMColor,
                                VerticalOptions = LayoutOptions.EndAndExpand,
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                LineBreakMode = LineBreakMode.WordWrap,
                                FontSize = ViewModel.FontSizeMedium,
                                FontFamily = thememanager.FontFamilyMedium,
                                Text = benefit.RemainingQuantityString,
                                Padding = new Thickness(5, -2, 5, 0),
                                VerticalTextAlignment = TextAlignment.Center
                            };

                            Image cachedImage = new Image
                            {
                                HorizontalOptions = LayoutOptions.CenterAndExpand,
                                VerticalOptions = LayoutOptions.CenterAndExpand,
                                Aspect = Aspect.AspectFit,
                                Margin = config.EnableCircleImage ? new Thickness(15, 10, 10, 10) : new Thickness(10, 5, 5, 5),
                                Source = benefit.IconImage
                            };

                            Image coloumn0 = new Image
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                Aspect = Aspect.AspectFit,
                                WidthRequest = 80,
                                HeightRequest = 80,
                                Margin = new Thickness(5, 0, 0, 0),
                                Source = config.EnableCircleImage ? "circle_white.png" : ""
                            };

                            RoundedCornerView frame = new RoundedCornerView
                            {
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                BorderWidth = 1,
                                BackGroundColor = ViewModel.FrameBackgroundColor,
                                RoundedCornerRadius = BaseThemeManager.Size10D,
                                WidthRequest = layoutData.CellWidth,
                                HeightRequest = (double)BaseConfiguration.TileDefaultSize,
                                BorderColor = ViewModel.NavigationBarBackground,
                            };
                            // Row spacing is 5 here against 0 in the main tiles; the row and
                            // column layout is otherwise the same.
                            Grid gridm = new Grid
                            {
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                RowSpacing = 5d,
                                ColumnSpacing = 5d,
                                BackgroundColor = ViewModel.BenefitCellColor,
                                ColumnDefinitions =
                                {
                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                                },
                                RowDefinitions = {
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) },
                                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                                }
                            };
                            frame.Children.Add(gridm);
                            if (config.EnableCircleImage)
                            {
                                gridm.Children.Add(coloumn0, 0, 0);
                                Grid.SetRowSpan(coloumn0, 2);
                                Grid.SetColumnSpan(coloumn0, 1);
                            }
                            gridm.Children.Add(cachedImage, 0, 0);
                            Grid.SetRowSpan(cachedImage, 2);
                            Grid.SetColumnSpan(cachedImage, 1);

                            gridm.Children.Add(_textLink, 0, 2);
                            Grid.SetRowSpan(_textLink, 1);
                            Grid.SetColumnSpan(_textLink, 2);

                            gridm.Children.Add(_textQtyUOM, 1, 1);
                            Grid.SetRowSpan(_textQtyUOM, 1);
                            Grid.SetColumnSpan(_textQtyUOM, 1);

                            gridm.Children.Add(_textQtyRemaining, 1, 0);
                            Grid.SetRowSpan(_textQtyRemaining, 1);
                            Grid.SetColumnSpan(_textQtyRemaining, 1);

                            Device.BeginInvokeOnMainThread(() =>
                            {
                                if (Device.RuntimePlatform == Device.Android)
                                {
                                    gridm.LowerChild(cachedImage);
                                    gridm.RaiseChild(_textLink);
                                }
                            });

                            StackLayout baseLayoutS = new StackLayout
                            {
                                WidthRequest = layoutData.CellWidth,
                                HeightRequest = (double)BaseConfiguration.TileDefaultSize,
                                HorizontalOptions = LayoutOptions.FillAndExpand,
                                VerticalOptions = LayoutOptions.FillAndExpand,
                                Padding = new Thickness(0, 0),
                                Spacing = 0
                            };
                            baseLayoutS.Children.Add(frame);

                            // This branch only runs for RemainingQuantity 0, so with greying on
                            // every tile in layoutZ is drawn at 30% opacity.
                            if (config.EnableGreyedOutBenefitTiles)
                            {
                                if (benefit.RemainingQuantity == 0)
                                {
                                    baseLayoutS.Opacity = 0.3;
                                }
                            }

                            // Tapping a used-up tile runs the same command as the main tiles, with
                            // the same benefit.
                            TapGestureRecognizer t = new TapGestureRecognizer { CommandParameter = benefit };
                            t.Tapped += (sender, e) =>
                            {
                                var m = (Core.MobileBenefit)((TappedEventArgs)e).Parameter;
                                ViewModel.BenefitSelectedCWithParameterCommand.Execute(m);
                            };

                            baseLayoutS.GestureRecognizers.Add(t);

                            layoutZ.Children.Add(baseLayoutS);
                        }
                    }
                }

                // Header row for the used-up section: a black bar, the TextUsed entry for LangNum,
                // and another black bar, each in an auto-width column.
                var order = new Grid
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 5,
                    ColumnSpacing = 5,
                    BackgroundColor = ViewModel.GradientColor,
                    ColumnDefinitions =
                        {
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                                new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) }
                        },
                    RowDefinitions = {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                    }
                };

                IThemeManager thememanagers = DependencyService.Get<IThemeManager>();

                // Each bar is a third of DeviceWidth plus 5, so 125 for a width of 360; the top
                // margin is 20 on iOS and Android and 0 on Windows Phone.
                var boxview0 = new BoxView
                {
                    HeightRequest = 3,
                    WidthRequest = (BaseConfiguration.DeviceWidth / 3) + 5,
                    BackgroundColor = Color.Black,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    Margin = new Thickness(5, Device.OnPlatform(20, 20, 0), 0, 10)
                };

                var labelc = new Label
                {
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalTextAlignment = TextAlignment.Center,
                    LineBreakMode = LineBreakMode.WordWrap,
                    FontSize = Convert.ToDouble(thememanagers.FontlargeSize3D),
                    FontAttributes = FontAttributes.Bold,
                    Text = BaseConfiguration.TextUsed[BaseConfiguration.LangNum],
                    MaxLines = 1,
                    Padding = new Thickness(10, Device.OnPlatform(-10, 2, 0), 10, 5)
                };

                var boxview = new BoxView
                {
                    HeightRequest = 3,
                    WidthRequest = (BaseConfiguration.DeviceWidth / 3) + 5,
                    BackgroundColor = Color.Black,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand,
                    Margin = new Thickness(0, Device.OnPlatform(20, 20, 0), 10, 10)
                };

                order.Children.Add(boxview0);
                Grid.SetColumn(boxview0, 0);
                Grid.SetRow(boxview0, 0);

                order.Children.Add(labelc);
                Grid.SetColumn(labelc, 1);
                Grid.SetRow(labelc, 0);

                order.Children.Add(boxview);
                Grid.SetColumn(boxview, 2);
                Grid.SetRow(boxview, 0);

                // Stored in the page's scrollViewB field, replacing the reference from the
                // previous rebuild. The top margin is -7 on iOS and Android (0 on Windows Phone)
                // in the current view, and 4 on every platform otherwise.
                scrollViewB = new ScrollView
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = layoutB,
                    Margin = ViewModel.StackLayoutVisibleCurrent ? new Thickness(0, Device.OnPlatform(-7, -7, 0), 0, 0) : new Thickness(0, Device.OnPlatform(4, 4, 4), 0, 0)
                };

                // Same settings as scrollViewB, applied to the used-up tiles.
                scrollViewZ = new ScrollView
                {
                    VerticalOptions = LayoutOptions.StartAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Content = layoutZ,
                    Margin = ViewModel.StackLayoutVisibleCurrent ? new Thickness(0, Device.OnPlatform(-7, -7, 0), 0, 0) : new Thickness(0, Device.OnPlatform(4, 4, 4), 0, 0)
                };

                // The tiles are built at this point, so the three busy flags are cleared.
                if (ViewModel != null)
                {
                    ViewModel.IsCurrentMonthsBusy = false;
                    ViewModel.IsFutureBenefitsBusy = false;
                    ViewModel.IsFutureBenefitMonthsBusy = false;
                }


                // Current view: with no used-up tiles, only the full set is added; with some, the
                // header row, the used-up tiles and then the full set are added to BaseLayoutC in
                // that order.
                if (ViewModel.StackLayoutVisibleCurrent)
                {
                    scrollViewB.Content = layoutB;
                    if (layoutZ.Children.Count == 0)
                    {
                        if (layoutB.Children.Count != 0)
                        {
                            try
                            {
                                this.BaseLayoutC.Children.Add(scrollViewB);

                            }
                            catch (Exception ex)
                            {
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            if (layoutZ.Children.Count != 0)
                            {
                                this.BaseLayoutC.Children.Add(order);
                                this.BaseLayoutC.Children.Add(scrollViewZ);
                            }
                            this.BaseLayoutC.Children.Add(scrollViewB);

                        }
                        catch (Exception ex)
                        {
                        }
                    }
                }
                else
                {
                    // Other view: only the full set goes into BaseLayoutF, and layoutZ is not
                    // shown there.
                    try
                    {
                        this.BaseLayoutF.Children.Add(scrollViewB);

                    }
                    catch (Exception ex)
                    {
                    }
                }
            });
        }
    }
}
