using System.Runtime.InteropServices.ComTypes;
using Xamarin.Forms;
using System.Windows;
using DraviRia.Interfaces;
using DraviRia.Models;
using DraviRia.ViewModels;
using DraviRia.Services;
using DraviRia.Extensions;
using DraviRia.Extensions.Views;
using DraviRia.Enums;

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
			if (DraviRia.Config.BaseConfiguration.EnableHeaderOffset)
			{
				NavigationPage.SetHasNavigationBar(this, false);
			}
		}
	}
}
