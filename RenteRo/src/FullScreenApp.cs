using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace RenteRo
{
    /// <summary>
    /// The application of a full-screen activity: the app's theme and the one page named by its
    /// class (e.g. "ImagePreviewPage" or "RenteRo.ImagePreviewPage"), made with the named
    /// parameters when it takes a dictionary, else with the plain ones when it takes a list.
    /// </summary>
    public class FullScreenApp : Application
    {
        public FullScreenApp(string formName, Dictionary<string, string> namedParameters, IList<string> parameters)
        {
            Resources.MergedWith = typeof(SellarenTheme);
            var assembly = typeof(FullScreenApp).Assembly;
            var type = assembly.GetType(formName) ?? assembly.GetType(typeof(FullScreenApp).Namespace + "." + formName)
                ?? throw new ArgumentException("No page " + formName, nameof(formName));
            var arguments = new object[][] { new object[] { namedParameters }, new object[] { parameters }, new object[0] };
            var chosen = arguments.First(args => type.GetConstructors().Any(c => Accepts(c.GetParameters(), args)));
            MainPage = (Page)Activator.CreateInstance(type, chosen);
        }

        private static bool Accepts(System.Reflection.ParameterInfo[] parameters, object[] args)
        {
            return parameters.Length == args.Length
                && parameters.Zip(args, (p, a) => a == null ? !p.ParameterType.IsValueType : p.ParameterType.IsInstanceOfType(a)).All(ok => ok);
        }
    }
}
