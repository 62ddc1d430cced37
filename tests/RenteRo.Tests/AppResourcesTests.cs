using System.Globalization;
using System.Reflection;
using System.Resources;
using RenteRo.Resx;
using Xunit;

namespace RenteRo.Tests
{
    public class AppResourcesTests
    {
        [Fact]
        public void StringsLoadByNameAsTheAppLoadsThem()
        {
            Assert.Equal("HW Viewer", AppResources._BrandAppName);
            Assert.Contains("8 characters", AppResources._PasswordTooShort);

            // The Android head loads the assembly by name and reads the strings by base name.
            var manager = new ResourceManager("RenteRo.Resx.AppResources", Assembly.Load("AppResources"));
            Assert.Equal("HW Viewer", manager.GetString("_BrandAppName", CultureInfo.InvariantCulture));
        }

        [Fact]
        public void MultiLineValueKeepsItsLineBreaks()
        {
            Assert.EndsWith("\n", AppResources._StringFillRegistrationData);
            Assert.Contains("\n", AppResources.BugReportBody.TrimEnd('\n'));
        }
    }
}
