using Xamarin.Forms;

namespace DraviRia.Views
{
    /// <summary>
    /// What submitting a food that is not approved takes (three titled steps), with Continue and Cancel. The UPC
    /// scan page shows it in place of its content and it takes that page's BindingContext: BaseUPCScanPageViewModel
    /// or the app's UPCScanPageViewModel, which both have these members.
    /// </summary>
    public class BaseSubmitUPCInfoContentView : ContentView
    {
        public BaseSubmitUPCInfoContentView()
        {
            var layout = new StackLayout { Padding = 20, Spacing = 10 };
            for (int step = 1; step <= 3; step++)
            {
                var title = BoundLabel("TextSubmitInfoTitle" + step);
                title.FontAttributes = FontAttributes.Bold;
                layout.Children.Add(title);
                layout.Children.Add(BoundLabel("TextSubmitInstruction" + step));
            }

            var continueButton = new Button();
            continueButton.SetBinding(Button.TextProperty, "TextContinue");
            continueButton.SetBinding(Button.CommandProperty, "ContinueSubmitUPCCommand");
            layout.Children.Add(continueButton);

            var cancelButton = new Button();
            cancelButton.SetBinding(Button.TextProperty, "TextCancel");
            cancelButton.SetBinding(Button.CommandProperty, "CancelSubmitUPCCommand");
            layout.Children.Add(cancelButton);

            Content = new ScrollView { Content = layout };
        }

        static Label BoundLabel(string path)
        {
            var label = new Label();
            label.SetBinding(Label.TextProperty, path);
            return label;
        }
    }
}
