using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Enums;
using Interfaces;
using DraviRia.ViewModels;
using DraviRia.Extensions.Views;
using System;
using DraviRia.Extensions;
using Xamarin.Auth;
using System.ComponentModel.Design.Serialization;
using Services;
using System.Security.Cryptography;

namespace DraviRia.Views.Login
{
	public partial class BaseLoginPage : ExtendedViews.BaseLoginGradientContentPage	
	{
		private IAppContext _iAppContext;
		public BaseLoginPage(IAppContext appContext) : base(appContext)
		{
			InitializeComponent();

			_iAppContext = DependencyService.Get<IAppContext>();
			NavigationPage.SetHasNavigationBar(this, false);

			//Code to remove voice over on Resources button
			ExtendedViews.AccessibilityEffect.SetInAccessibleTree(ResourcesButtonTitle1, false);
			ExtendedViews.AccessibilityEffect.SetInAccessibleTree(ResourcesButtonImage1, false);

			//Code to remove voice over on Clinics button
			ExtendedViews.AccessibilityEffect.SetInAccessibleTree(ClinicsButtonTitle1, false);
			ExtendedViews.AccessibilityEffect.SetInAccessibleTree(ClinicsButtonImage1, false);

			//Code to remove voice over on Stores button
			ExtendedViews.AccessibilityEffect.SetInAccessibleTree(StoresButtonImage1, false);
			ExtendedViews.AccessibilityEffect.SetInAccessibleTree(StoresButtonTitle1, false);

			//Adding Accessibility Label for Resource button
			ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Resources1, Config.BaseConfiguration.TextResourceLinks[Config.BaseConfiguration.LangNum]);

			//Adding Accessibility Label for Clinics button
			ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Clinics1, Config.BaseConfiguration.TextClinics[Config.BaseConfiguration.LangNum]);

			//Adding Accessibility Label for Stores button
			ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Stores1, Config.BaseConfiguration.TextStores[Config.BaseConfiguration.LangNum]);

			//Code to remove voice over on Resources button
			ExtendedViews.AccessibilityEffect.SetInAccessibleTree(ResourcesButtonTitle, false);
			ExtendedViews.AccessibilityEffect.SetInAccessibleTree(ResourcesButtonImage, false);

			//Code to remove voice over on Clinics button
			ExtendedViews.AccessibilityEffect.SetInAccessibleTree(ClinicsButtonTitle, false);
			ExtendedViews.AccessibilityEffect.SetInAccessibleTree(ClinicsButtonImage, false);

			//Code to remove voice over on Stores button
			ExtendedViews.AccessibilityEffect.SetInAccessibleTree(StoresButtonImage, false);
			ExtendedViews.AccessibilityEffect.SetInAccessibleTree(StoresButtonTitle, false);

			//Code to remove voice over on UPC button
			ExtendedViews.AccessibilityEffect.SetInAccessibleTree(UPCScanButtonImage, false);
			ExtendedViews.AccessibilityEffect.SetInAccessibleTree(UPCScanButtonTitle, false);

			//Adding Accessibility Label for Resource button
			ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Resources, Config.BaseConfiguration.TextResourceLinks[Config.BaseConfiguration.LangNum]);

			//Adding Accessibility Label for Clinics button
			ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Clinics, Config.BaseConfiguration.TextClinics[Config.BaseConfiguration.LangNum]);

			//Adding Accessibility Label for Stores button
			ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Stores, Config.BaseConfiguration.TextStores[Config.BaseConfiguration.LangNum]);

			//Adding Accessibility Label for UPC button
			ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(UPCScan, Config.BaseConfiguration.TextUPCScan[Config.BaseConfiguration.LangNum]);

			//Adding Accessibility Label for Register button
			ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Register, Config.BaseConfiguration.TextExistingRALRIVELParticipantsRegister[Config.BaseConfiguration.LangNum]);

			//Adding Accessibility Label for Forgot password button
			ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(ForgotPassword, Config.BaseConfiguration.TextForgotPassword[Config.BaseConfiguration.LangNum]);

			//Adding Accessibility Label for Login button
			ExtendedViews.AccessibilityEffect.SetAccessibilityLabel(Loginbutton, Config.BaseConfiguration.TextLogin[Config.BaseConfiguration.LangNum]);


			BaseLoginPageViewModel.OnRefreshShowHideIcon -= OnRefreshShowHideIcon;
			BaseLoginPageViewModel.OnRefreshShowHideIcon += OnRefreshShowHideIcon;
		}
		private void OnRefreshShowHideIcon()
		{
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			BaseLoginPageViewModel.OnRefreshShowHideIcon -= OnRefreshShowHideIcon;
			BaseLoginPageViewModel.OnRefreshShowHideIcon += OnRefreshShowHideIcon;
		}

		protected override void OnDisappearing()
		{
			BaseLoginPageViewModel.OnRefreshShowHideIcon -= OnRefreshShowHideIcon;
			base.OnDisappearing();
		}

		/// <summary>
		/// The view model.
		/// </summary>
		/// <value>The view model.</value>
		public BaseViewModel ViewModel => BindingContext as BaseViewModel;

		private static byte[] GetBytes(string str)
		{
			byte[] bytes = new byte[str.Length * sizeof(char)];
			System.Buffer.BlockCopy(str.ToCharArray(), 0, bytes, 0, bytes.Length);
			return bytes;
		}


		protected override bool OnBackButtonPressed()
		{
			return ViewModel.OnBackButtonPressed();
		}
	}
}
