// Stand-in for the Rg.Plugins.Popup package: a page shown over the current one. With no popup
// layer to draw it on, it is an ordinary content page that PopupNavigation shows modally.
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}

// The app imports this namespace but calls nothing in it. A namespace is seen from another
// assembly only through a type in it, hence this empty internal one.
namespace Rg.Plugins.Popup.Extensions
{
    internal static class NamespaceMarker
    {
    }
}
