// Stand-in for the XLabs.Forms package (XLabs.Forms.Mvvm): the view model base that raises
// PropertyChanged, and the attribute naming a view model's page. XLabs.Forms.Controls and
// XLabs.Forms.Commands are imported by the app but nothing in them is used.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace XLabs.Forms.Mvvm
{
    public class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>Stores value in field and raises PropertyChanged when it changed.</summary>
        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>Names the page that shows the view model it marks.</summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public sealed class ViewTypeAttribute : Attribute
    {
        public ViewTypeAttribute(Type viewType)
        {
            ViewType = viewType;
        }

        public Type ViewType { get; }
    }
}

// The app imports these two namespaces but uses nothing in them. A namespace is seen from another
// assembly only through a type in it, hence the empty internal ones.
namespace XLabs.Forms.Controls
{
    internal static class NamespaceMarker
    {
    }
}

namespace XLabs.Forms.Commands
{
    internal static class NamespaceMarker
    {
    }
}
