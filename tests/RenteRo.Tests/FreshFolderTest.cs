using System;
using System.IO;
using DataLayer.Services;

namespace RenteRo.Tests
{
    /// <summary>
    /// A test on the test platform's services over a new empty folder, whose database is opened
    /// there on first use; the database closes and the folder goes when the test ends.
    /// </summary>
    public abstract class FreshFolderTest : IDisposable
    {
        protected readonly string _folder = TestPlatform.UseFreshFolder();

        protected FreshFolderTest()
        {
            LocalDatabaseAccess.CloseInstance();
        }

        public virtual void Dispose()
        {
            LocalDatabaseAccess.CloseInstance();
            Directory.Delete(_folder, true);
        }
    }
}
