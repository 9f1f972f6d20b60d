/*
 * Maps each view model type to a page type, and builds both through the Autofac container, binding
 * the page to the view model. Both types must be registered in the container. Register must run
 * first, or the dictionary lookup in Resolve throws KeyNotFoundException.
 */
using System;
using System.Collections.Generic;
using Autofac;
using Xamarin.Forms;

namespace Factories
{
    public class ViewFactory : IViewFactory
    {
        readonly Dictionary<Type, Type> _pages = new Dictionary<Type, Type>();
        readonly IComponentContext _container;

        public ViewFactory(IComponentContext container)
        {
            _container = container;
        }

        public void Register<TViewModel, TView>() where TViewModel : class where TView : Page
        {
            _pages[typeof(TViewModel)] = typeof(TView);
        }

        public Page Resolve<TViewModel>() where TViewModel : class
        {
            var viewModel = _container.Resolve<TViewModel>();
            var page = (Page)_container.Resolve(_pages[typeof(TViewModel)]);
            page.BindingContext = viewModel;
            return page;
        }
    }
}
