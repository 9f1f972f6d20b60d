/*
 * Hosts the XAML-built slide content, and its OnAppearing hides the navigation bar only when the
 * configuration's EnableHeaderOffset flag is set.
 */
using System.Runtime.InteropServices.ComTypes;
using Xamarin.Forms;
using System.Windows;
using Interfaces;
using DraviRia.ViewModels;
using Services;
using DraviRia.Extensions;
using DraviRia.Extensions.Views;
using Enums;

namespace DraviRia.Views
{
	public partial class SlideDescription : ContentView
	{
		public SlideDescription()
		{
			InitializeComponent();
		}

		protected void OnAppearing()
		{
			if (Config.BaseConfiguration.EnableHeaderOffset)
			{
				NavigationPage.SetHasNavigationBar(this, false);
			}
		}
	}
}
