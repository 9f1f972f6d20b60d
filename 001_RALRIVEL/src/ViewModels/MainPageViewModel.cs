/*
 * Declares delegate types used as callbacks between view models and views: slider values, map
 * positions with pin lists, benefit list refreshes, info-button taps, a RALRIVEL flag for buttons,
 * and icon show/hide refreshes. The file declares signatures only; which code raises or handles
 * them lies elsewhere.
 */
using System;
using System.Collections.ObjectModel;
using Xamarin.Forms.Maps;

namespace RALRIVEL.ViewModels
{
    #region Captilized Alpha Delegate 

    /// <summary>
    /// Stores the slider handler.
    /// </summary>
    public delegate void StoresSliderHandler(int value);

    /// <summary>
    /// Current location handler.
    /// </summary>
    public delegate void CurrentLocationHandler22(Position currentLocation);

    /// <summary>
    /// Text changed handler.
    /// </summary>
    public delegate void TextChangedHandler222(ObservableCollection<Interfaces.IMapModel> pinList, Position currentLocation, string distanceRange, bool isUserLocation);
    #endregion   
    /// <summary>
    /// ListRefreshHandler and ListRefreshHandler1 share a signature but are distinct types: one
    /// method group fits both, yet an instance of one cannot be assigned to a variable of the
    /// other.
    /// </summary>
    public delegate void ListRefreshHandler(ObservableCollection<Core.MobileBenefitGroup> benefits);
    public delegate void ListRefreshHandler1(ObservableCollection<Core.MobileBenefitGroup> benefits);
    public delegate void OnBenefitListHandler(ObservableCollection<Core.MobileBenefit> list);
    public delegate void InfoButtonTouchUpInsideEvent();
    public delegate void HandleButton(bool isRALRIVEL);
    public delegate void RefreshShowHideIcon();
}
