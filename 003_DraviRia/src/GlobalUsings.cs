// Names that two imported namespaces both hold: the files mean Xamarin.Forms' and the base library's own.
global using ListView = Xamarin.Forms.ListView;
global using NavigationPage = Xamarin.Forms.NavigationPage;
global using IDeviceCamera = Interfaces.IDeviceCamera;
global using IDeviceCameraEventArgs = Interfaces.IDeviceCameraEventArgs;
global using iOS = Xamarin.Forms.PlatformConfiguration.iOS;
global using Button = Xamarin.Forms.Button;
