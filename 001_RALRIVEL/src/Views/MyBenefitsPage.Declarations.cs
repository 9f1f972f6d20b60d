/*
 * Declares a two-way bindable string property and a private struct that groups the sizes used to
 * lay out tiles in columns.
 */
using ExtendedViews;
using Extensions;
using RALRIVEL.ViewModels;
using DraviRia.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using DraviRia.Extensions.Views;
using Config;
using Enums;

namespace RALRIVEL.Views
{
    public partial class MyBenefitsPage : BaseGradientContentPage
    {
        /// <summary>
        /// Bindable property named ViewModelString, defaulting to an empty string and binding
        /// two-way unless a binding says otherwise.
        /// </summary>
        public static readonly BindableProperty ViewModelStringProperty =
          BindableProperty.Create("ViewModelString", typeof(string), typeof(MyAppointmentsPage), "", BindingMode.TwoWay);

        private struct TileLayoutData
        {
            #region fields
            public int CellWidth;
            public int Columns;
            public double ColumnSpacing;
            #endregion
        }
    }
}
