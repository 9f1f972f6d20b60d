using Config;
using Xamarin.Forms;

namespace DraviRia.Views
{
    /// <summary>
    /// The upload-documents instructions, shown in place of BaseUploadDocumentsPage's GridView. It takes the page's
    /// BindingContext (BaseUploadDocumentsPageViewModel): the three steps, "don't show this page again" and Continue.
    /// </summary>
    public class BaseUploadDocumentsInfoPage : ContentView
    {
        public BaseUploadDocumentsInfoPage()
        {
            var layout = new StackLayout { Padding = 20, Spacing = 10 };
            layout.Children.Add(BoundLabel("Instruction"));
            layout.Children.Add(BoundLabel("InstructionStep1"));
            layout.Children.Add(BoundLabel("InstructionStep2"));
            layout.Children.Add(BoundLabel("InstructionStep3"));

            var dontShowAgain = new CheckBox();
            dontShowAgain.SetBinding(CheckBox.IsCheckedProperty, "InstructionVisible", BindingMode.TwoWay);
            var check = new StackLayout { Orientation = StackOrientation.Horizontal };
            check.Children.Add(dontShowAgain);
            check.Children.Add(BoundLabel("Check"));
            layout.Children.Add(check);

            // The view model has no caption for Continue.
            var continueButton = new Button { Text = BaseConfiguration.TextContinue[BaseConfiguration.LangNum] };
            continueButton.SetBinding(Button.CommandProperty, "ContinueCommand");
            layout.Children.Add(continueButton);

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
