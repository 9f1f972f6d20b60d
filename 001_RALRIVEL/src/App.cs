using DraviRia;
using Config;

namespace RALRIVEL
{
    /// <summary>The app: its Bootstrapper sets the services up and shows the first page.</summary>
    public class App : TELMEVOApplication
    {
        public static int LangNum => BaseConfiguration.LangNum;

        public App()
        {
            new Bootstrapper(this).Run();
        }
    }
}
