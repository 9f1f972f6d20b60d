using Xamarin.Forms;

namespace DraviRia
{
    /// <summary>The application class of an app built on this library.</summary>
    public class TELMEVOApplication : Application
    {
    }
}
