using System.Threading.Tasks;

namespace Services
{
    /// <summary>Moves between the pages of the view models.</summary>
    public interface INavigator
    {
        Task PushAsync<TViewModel>() where TViewModel : class;
        Task PopAsync();
        Task PopModalAsync();
        Task PopToRootAsync();
    }
}
