using Xamarin.Forms;

namespace Factories
{
    /// <summary>Makes the page of a view model, with the view model as its binding context.</summary>
    public interface IViewFactory
    {
        void Register<TViewModel, TView>() where TViewModel : class where TView : Page;
        Page Resolve<TViewModel>() where TViewModel : class;
    }
}
