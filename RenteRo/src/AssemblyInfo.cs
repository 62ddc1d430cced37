using Xamarin.Forms.Xaml;

// Every XAML file of the assembly is compiled at build time (XamlC), so its errors show in the build.
[assembly: XamlCompilation(XamlCompilationOptions.Compile)]
