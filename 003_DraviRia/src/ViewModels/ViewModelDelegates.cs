/*
 * Declares the callback signatures that view models and views share, for benefit list refreshes, a
 * notification count passed as a string, slider and toggle values, camera flash and camera choice,
 * and visibility or session flags.
 */
using System.Collections.ObjectModel;
using Core;
using Enums;

namespace DraviRia.ViewModels
{
    public delegate void HandleButton(bool isRALRIVEL);
    public delegate void InfoButtonTouchUpInsideEvent();
    public delegate void ListRefreshHandler(ObservableCollection<MobileBenefitGroup> benefits);
    /// <summary>
    /// Same signature as ListRefreshHandler, yet it is a distinct delegate type, so one cannot be
    /// assigned to the other directly.
    /// </summary>
    public delegate void ListRefreshHandler1(ObservableCollection<MobileBenefitGroup> benefits);
    public delegate void OnBenefitListHandler(ObservableCollection<MobileBenefit> list);
    public delegate void OnNotificationChange(string NotificationCount);
    public delegate void RefreshShowHideIcon();
    public delegate void StoresSliderHandler(int value);
    public delegate void ToggleValueChangeEventHandler(int value);
    public delegate void ToggleFlashChangeEventHandler(PhoneFlashType value);
    public delegate void ToggleCameraChangeEventHandler(PhoneCameraType value);
    public delegate void ToggleCameraVisibilityChangeEventHandler(bool value);
    /// <summary>
    /// Matches ToggleCameraVisibilityChangeEventHandler but is a separate type and cannot be used
    /// in its place.
    /// </summary>
    public delegate void ToggleCameraVisibilityChangeEventHandler2(bool value);
    public delegate void ToggleCameraSession(bool value);
}
