/*
 * Code-behind for a settings page with three pickers: language, a No/Yes choice and environment.
 * The constructor fills the pickers from BaseConfiguration lists. It also subscribes to static
 * events on BaseSettingsPageViewModel, through which the view model sets each picker's
 * SelectedIndex. OnAppearing re-subscribes and defaults the language index when no environment is
 * selected. OnDisappearing unsubscribes, and environment changes are pushed back to the view
 * model's SelectedLoginIndex.
 */
using Autofac;
using Config;
using System;
using Enums;
using DraviRia.Views;
using DraviRia.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XLabs.Ioc;
using Xamarin.Essentials;


namespace DraviRia.Views
{
    public partial class BaseSettingsPage : ExtendedViews.BaseGradientContentPage
    {
        private BaseSettingsPageViewModel ViewModel
        {
            get { return BindingContext as BaseSettingsPageViewModel; }
        }

        public BaseSettingsPage(Interfaces.IAppContext iAppContext) : base(iAppContext)
        {
            InitializeComponent();

            // Only indexes 0 and 1 are accepted here; any other value is replaced with -1 through
            // LangNum.
            if (BaseConfiguration._langNum < 0 || BaseConfiguration._langNum > 1) { BaseConfiguration.LangNum = -1; }

            // check ends as the last of the first two language codes that is a prefix of the
            // device language; for example, a device language "fr-CA" matches a code "fr". A value
            // of -1 means neither matches, and the device entry then carries the not-available
            // text.
            int check = -1;
            for (int i = 0; i < 2; i++)
            {
                if (BaseConfiguration.DevLang.StartsWith(BaseConfiguration.LangCodeList[i]))
                {
                    check = i;
                }
            }
            if (check == -1)
            {
                language.Items.Add(BaseConfiguration.TextDevice[BaseConfiguration.DevLangNum] + ": " + BaseConfiguration.LangList[BaseConfiguration.DevLangNum] + " (" + BaseConfiguration.LangCodeList[BaseConfiguration.DevLangNum] + ") (" + BaseConfiguration.DevLang + " " + BaseConfiguration.Textnotavail[BaseConfiguration.DevLangNum] + ")");
            }
            else
            {
                language.Items.Add(BaseConfiguration.TextDevice[BaseConfiguration.DevLangNum] + ": " + BaseConfiguration.LangList[BaseConfiguration.DevLangNum] + " (" + BaseConfiguration.LangCodeList[BaseConfiguration.DevLangNum] + ")");
            }

            // Picker index 0 holds the device entry, so LangList[i] lands at index i + 1. Adding
            // stops at the first code starting with "xx": setting i to 99 jumps past the list.
            for (int i = 0; i < BaseConfiguration.LangList.Length; i++)
            {
                if (BaseConfiguration.LangCodeList[i].StartsWith("xx") == false)
                {
                    language.Items.Add(BaseConfiguration.LangList[i] + " (" + BaseConfiguration.LangCodeList[i] + ")");
                }
                else
                {
                    i = 99;
                }
            }
            // Index 0 is No and index 1 is Yes, both labelled in the device language.
            showazure.Items.Add(BaseConfiguration.TextNo[BaseConfiguration.DevLangNum]);
            showazure.Items.Add(BaseConfiguration.TextYes[BaseConfiguration.DevLangNum]);

            for (int i = 0; i < BaseConfiguration.EnvironmentCodeList.Length; i++)
            {
                environment.Items.Add(BaseConfiguration.EnvironmentCodeList[i]);
            }


            // The events are static, so the view model can reach this page without a reference to
            // it. The handlers also hold the page, so they are removed in OnDisappearing to
            // release it.
            DraviRia.ViewModels.BaseSettingsPageViewModel.OnSetLanguageSelection += OnSetLanguageSelection;
            DraviRia.ViewModels.BaseSettingsPageViewModel.OnSetShowAzureSelection += OnSetShowAzureSelection;
            DraviRia.ViewModels.BaseSettingsPageViewModel.OnSetEnvironmentSelection += OnSetEnvironmentSelection;

        }

        private void OnSetLanguageSelection(int value)
        {
            language.SelectedIndex = value;
        }

        private void OnSetShowAzureSelection(int value)
        {
            showazure.SelectedIndex = value;
        }

        private void OnSetEnvironmentSelection(int value)
        {
            environment.SelectedIndex = value;
        }


        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Removing before adding keeps exactly one subscription per handler when the page
            // appears after the constructor has already subscribed. Removing a handler that is not
            // attached does nothing.
            DraviRia.ViewModels.BaseSettingsPageViewModel.OnSetLanguageSelection -= OnSetLanguageSelection;
            DraviRia.ViewModels.BaseSettingsPageViewModel.OnSetShowAzureSelection -= OnSetShowAzureSelection;
            DraviRia.ViewModels.BaseSettingsPageViewModel.OnSetEnvironmentSelection -= OnSetEnvironmentSelection;
            DraviRia.ViewModels.BaseSettingsPageViewModel.OnSetLanguageSelection += OnSetLanguageSelection;
            DraviRia.ViewModels.BaseSettingsPageViewModel.OnSetShowAzureSelection += OnSetShowAzureSelection;
            DraviRia.ViewModels.BaseSettingsPageViewModel.OnSetEnvironmentSelection += OnSetEnvironmentSelection;

            if (ViewModel != null)
            {
                // With no environment chosen yet, the view model's SelectedLangIndex is reset to
                // 0.
                if (environment.SelectedIndex == -1)
                {
                    ViewModel.SelectedLangIndex = 0;
                }
            }

            if (BaseConfiguration.EnableHeaderOffset)
            {
                NavigationPage.SetHasNavigationBar(this, false);
            }

        }

        private void environment_SelectedIndexChanged(object sender, EventArgs args)
        {

            Picker picker = (Picker)sender;


            // -1 means the selection was cleared, and that is not passed on.
            if (picker.SelectedIndex != -1)
            {
                ViewModel.SelectedLoginIndex = picker.SelectedIndex;
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            DraviRia.ViewModels.BaseSettingsPageViewModel.OnSetLanguageSelection -= OnSetLanguageSelection;
            DraviRia.ViewModels.BaseSettingsPageViewModel.OnSetShowAzureSelection -= OnSetShowAzureSelection;
            DraviRia.ViewModels.BaseSettingsPageViewModel.OnSetEnvironmentSelection -= OnSetEnvironmentSelection;

            Console.WriteLine(ViewModel.SelectedLoginIndex);

        }
    }
}
