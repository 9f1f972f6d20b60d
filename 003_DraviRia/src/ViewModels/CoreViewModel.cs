/*
 * Gives view models property-change notification: SetProperty writes a backing field and raises
 * PropertyChanged only when the value differs, and returns whether it changed so callers react
 * only to real changes. The header and footer offsets are read live from BaseConfiguration.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Config;

namespace DraviRia.ViewModels
{
    /// <summary>
    /// What every view model has: change notification and the header/footer padding the device needs.
    /// </summary>
    public class CoreViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // With no subscribers, nothing is raised.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // object.Equals treats two nulls as equal and compares value types by value, so
            // setting the same string or number raises nothing.
            if (Equals(field, value))
            {
                return false;
            }
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        public int HeaderOffset => BaseConfiguration.HeaderOffset;
        public int FooterOffset => BaseConfiguration.FooterOffset;
        public bool EnableHeaderOffset => BaseConfiguration.EnableHeaderOffset;
        public bool EnableFooterOffset => BaseConfiguration.EnableFooterOffset;
    }
}
