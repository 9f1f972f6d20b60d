using System.Collections.ObjectModel;
using DraviRia.Core;

namespace DraviRia.ViewModels
{
    public delegate void HandleButton(bool isRALRIVEL);
    public delegate void InfoButtonTouchUpInsideEvent();
    public delegate void ListRefreshHandler(ObservableCollection<MobileBenefitGroup> benefits);
    public delegate void ListRefreshHandler1(ObservableCollection<MobileBenefitGroup> benefits);
    public delegate void OnBenefitListHandler(ObservableCollection<MobileBenefit> list);
    public delegate void OnNotificationChange(string NotificationCount);
    public delegate void RefreshShowHideIcon();
    public delegate void StoresSliderHandler(int value);
}
