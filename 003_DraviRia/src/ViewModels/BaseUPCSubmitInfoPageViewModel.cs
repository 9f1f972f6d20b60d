/*
 * Builds a placeholder content page whose body is a single stack layout holding one fixed greeting
 * label.
 */
namespace DraviRia.ViewModels
{
	using Xamarin.Forms;

    public class BaseUPCSubmitInfoPageViewModel : ContentPage
    {
		public BaseUPCSubmitInfoPageViewModel()
        {
            var stackLayout = new StackLayout();
            stackLayout.Children.Add(new Label { Text = "Hello ContentPage" });
            Content = stackLayout;
        }            
	}
}
