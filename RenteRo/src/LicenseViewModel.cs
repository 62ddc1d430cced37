using System.IO;
using RenteRo.Resx;

namespace RenteRo
{
    /// <summary>
    /// The licence agreement shown by LicensePage; the text ships embedded in the resources
    /// assembly.
    /// </summary>
    public class LicenseViewModel
    {
        private const string LicenseResourceName = "RenteRo.Resx.LicenseAgreement.txt";

        public LicenseViewModel()
        {
            using (var stream = typeof(AppResources).Assembly.GetManifestResourceStream(LicenseResourceName))
            using (var reader = new StreamReader(stream))
            {
                LicenseText = reader.ReadToEnd();
            }
        }

        public string LicenseText { get; }
    }
}
