// Names that two imported namespaces both hold: the files mean Xamarin.Forms' own.
global using NavigationPage = Xamarin.Forms.NavigationPage;
