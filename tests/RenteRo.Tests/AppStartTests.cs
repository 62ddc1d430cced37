using System;
using Xunit;

namespace RenteRo.Tests
{
    [Collection("Server")]
    public class AppStartTests : IDisposable
    {
        public AppStartTests(ServerClientTests.Server server) => RunningApp.Start(server);

        public void Dispose() => RunningApp.Stop();

        [Fact]
        public void MainActivityBringsUpTheAppAndTheFirstRunPage()
        {
            Assert.IsType<App>(Xamarin.Forms.Application.Current);
            RunningApp.WaitFor<HelloPage>();
        }
    }
}
