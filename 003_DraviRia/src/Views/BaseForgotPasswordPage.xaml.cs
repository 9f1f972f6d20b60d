/*
 * Sets up a forgot-password page from XAML and wires a few behaviours onto it. The constructor
 * binds the birth-date picker, limits it to past dates and, when a binding context already exists,
 * gives the input controls localized screen-reader labels. Back presses go to the bound view
 * model.
 */
using Interfaces;
using Config;
using DraviRia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ExtendedViews;
using DraviRia.Extensions.Views;

namespace DraviRia.Views
{
    public partial class BaseForgotPasswordPage : BaseGradientContentPage
    {
        public BaseForgotPasswordPage(IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();

            // One-way binding means picker edits are not written back to CardholderBirthDate
            // through this binding. DateConverter adapts the value for the nullable date property.
            DateOfBirth.SetBinding(CustomDatePicker.NullableDateProperty, "CardholderBirthDate", BindingMode.OneWay, new DateConverter());
            // The limit is the moment of construction, so it does not advance while the page stays
            // open.
            DateOfBirth.MaximumDate = System.DateTime.Now;

            // BindingContext must already be set here, by the XAML or the base constructor;
            // otherwise none of these labels are applied.
            if (this.BindingContext != null)
            {
                IConfiguration config = DependencyService.Get<IConfiguration>();
                // Visible labels are hidden from screen readers so each field is announced once,
                // through the text set on its control below.
                AccessibilityEffect.SetInAccessibleTree(lblEmail, false);
                AccessibilityEffect.SetInAccessibleTree(lblEWICCard, false);
                AccessibilityEffect.SetInAccessibleTree(lblDOB, false);
                AccessibilityEffect.SetInAccessibleTree(lblZipCode, false);
                AccessibilityEffect.SetInAccessibleTree(lblNewpassword, false);
                AccessibilityEffect.SetInAccessibleTree(lblConfirmPassword, false);
                AccessibilityEffect.SetInAccessibleTree(imgLoginLogoImageURL, false);

                // Every text array is indexed by LangNum, so each array needs an entry for the
                // active language.
                AccessibilityEffect.SetAccessibilityLabel(entryEmail, BaseConfiguration.TextEmail[BaseConfiguration.LangNum]);
                AccessibilityEffect.SetAccessibilityLabel(entryEBTCardNo, config.GetTexteRALRIVELCardNumber()[BaseConfiguration.LangNum]);
                AccessibilityEffect.SetAccessibilityLabel(DateOfBirthText, BaseConfiguration.TextEnter[BaseConfiguration.LangNum] + BaseConfiguration.Textbirthdate[BaseConfiguration.LangNum]);
                AccessibilityEffect.SetAccessibilityLabel(DateOfBirth, BaseConfiguration.TextEnter[BaseConfiguration.LangNum] + BaseConfiguration.Textbirthdate[BaseConfiguration.LangNum]);
                AccessibilityEffect.SetAccessibilityLabel(entryZipCode, config.GetTextMailingAddressZipCode()[BaseConfiguration.LangNum]);
                AccessibilityEffect.SetAccessibilityLabel(btnForgotPassword, BaseConfiguration.TextButton[BaseConfiguration.LangNum] + " . " + BaseConfiguration.TextForgotPassword[BaseConfiguration.LangNum]);

                AccessibilityEffect.SetAccessibilityLabel(entryNewPassword, BaseConfiguration.TextButton[BaseConfiguration.LangNum] + " . " + BaseConfiguration.TextNewPassword[BaseConfiguration.LangNum]);
                AccessibilityEffect.SetAccessibilityLabel(entryConfirmPassword, BaseConfiguration.TextButton[BaseConfiguration.LangNum] + " . " + BaseConfiguration.TextConfirmPassword[BaseConfiguration.LangNum]);
                AccessibilityEffect.SetAccessibilityLabel(btnChangePassword, BaseConfiguration.TextButton[BaseConfiguration.LangNum] + " . " + BaseConfiguration.TextConfirmPassword[BaseConfiguration.LangNum]);
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // The view model's result decides whether the page handles the press itself.
            return ViewModel.OnBackButtonPressed();
        }

        public BaseForgotPasswordPageViewModel ViewModel
        {
            get
            {
                // Yields null when the binding context is another type, so callers assume it is
                // this view model.
                return (BindingContext as BaseForgotPasswordPageViewModel);
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // When enabled, the navigation bar is hidden each time the page appears.
            if (BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }
        }
    }
}
