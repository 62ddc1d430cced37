/*
 * Checks that AttachmentsViewModel leaves a photo attachment pending when the server refuses its
 * download. The constructor sets a media path inside the fresh folder, points the API at the
 * fixture's server and deletes the saved token, so every request goes out signed out and is
 * refused.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using DataLayer.Models;
using DataLayer.Services;
using DataLayerPCL;
using Plugin.SecureStorage;
using Xunit;
using State = RenteRo.AttachmentsViewModel.AttachmentFileState;

namespace RenteRo.Tests
{
    /// <summary>
    /// An attachment's download that the server refuses, on a fresh database and media folder.
    /// </summary>
    [Collection("Server")]
    public class AttachmentsViewModelTests : FreshFolderTest
    {
        private readonly CancellationToken _ct = new CancellationTokenSource(TimeSpan.FromSeconds(30)).Token;

        public AttachmentsViewModelTests(ServerClientTests.Server server)
        {
            LocalDatabaseAccess.GlobalSettings.MediaStoragePath = Path.Combine(_folder, "media");
            DataRequestService.ServerAPI = ServerClientTests.Server.ClientFor(server.App);
            CrossSecureStorage.Current.DeleteKey(WareHouseHttpServiceClient.AccessTokenKey);
        }

        [Fact]
        public async Task ImageStaysNotLoadedWhileTheServerRefusesIt()
        {
            // The attachment is saved to the database first, so it counts among those still to
            // load, and the view model is built over the same object.
            var photo = new AttachmentObject { Id = 5001, DeviceId = 1, ActivityId = 1038, FileName = "photo.png", MimeType = "image/png" };
            LocalDatabaseAccess.Instance.SaveAttachments(new[] { photo });
            var model = new AttachmentsViewModel(new List<AttachmentObject> { photo });
            int loaded = 0;
            model.AttachmentLoaded += (s, e) => loaded++;

            // Without a login the server refuses: nothing is recorded and the button stays.
            await model.LoadAttachmentsAsync(_ct);
            Assert.Equal(0, loaded);
            Assert.Equal(State.ATTACH_NOT_LOADED, model.PrimaryImageState);
            Assert.True(model.HasNotLoadedAttachments);
            // The refused download leaves this one record in the to-load list.
            Assert.Single(LocalDatabaseAccess.Instance.GetAttachmentsToLoad(10));
        }
    }
}
