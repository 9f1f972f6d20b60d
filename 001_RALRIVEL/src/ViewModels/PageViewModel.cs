/*
 * Minimal view model over BaseViewModel whose GetViewModel hands back the instance itself as
 * object.
 */
using DraviRia.ViewModels;

namespace RALRIVEL.ViewModels
{
    public class PageViewModel : BaseViewModel
    {
        #region CONSTRUCTORS
        public object GetViewModel()
        {
            return this;
        }
        public PageViewModel() : base()
        {

        }
        #endregion
    }
}
