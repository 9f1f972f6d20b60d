// Stand-in for the XLabs.IoC package: the resolver of registered services. The phone registers its
// services with Xamarin.Forms' DependencyService, so that is where they are looked up.
using Xamarin.Forms;

namespace XLabs.Ioc
{
    public static class Resolver
    {
        /// <summary>The registered implementation of T, or null when none is registered.</summary>
        public static T Resolve<T>() where T : class
        {
            return DependencyService.Get<T>();
        }
    }
}
