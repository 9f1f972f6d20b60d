// Stand-in for the Rg.Plugins.Popup package: the popup stack. A popup is pushed and popped as a
// modal page of the application's main page, so the phone shows it over everything else.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Services
{
    public interface IPopupNavigation
    {
        Task PushAsync(PopupPage page, bool animate = true);

        Task PopAsync(bool animate = true);
    }

    public static class PopupNavigation
    {
        static readonly IPopupNavigation _instance = new ModalPopupNavigation();

        public static IPopupNavigation Instance
        {
            get { return _instance; }
        }

        class ModalPopupNavigation : IPopupNavigation
        {
            readonly List<PopupPage> _stack = new List<PopupPage>();

            public async Task PushAsync(PopupPage page, bool animate = true)
            {
                if (page == null)
                {
                    throw new ArgumentNullException(nameof(page));
                }
                if (_stack.Contains(page))
                {
                    throw new InvalidOperationException("The page has already been pushed");
                }
                _stack.Add(page);
                await Navigation.PushModalAsync(page, animate);
            }

            public async Task PopAsync(bool animate = true)
            {
                // Popups closed some other way (the back button) are no longer on the modal stack.
                _stack.RemoveAll(p => !Navigation.ModalStack.Contains(p));
                if (_stack.Count == 0)
                {
                    throw new IndexOutOfRangeException("No Page in PopupStack");
                }
                PopupPage page = _stack[_stack.Count - 1];
                _stack.RemoveAt(_stack.Count - 1);
                if (Navigation.ModalStack.LastOrDefault() == page)
                {
                    await Navigation.PopModalAsync(animate);
                }
            }

            static INavigation Navigation
            {
                get { return Application.Current.MainPage.Navigation; }
            }
        }
    }
}
