namespace DataLayer.Helpers
{
    /// <summary>
    /// Packs files into a zip archive.
    /// </summary>
    public interface ICompressor
    {
        /// <summary>
        /// Writes arrFiles into sZipToDirectory/sZipFileName; false when it fails.
        /// </summary>
        bool ZipFile(string[] arrFiles, string sZipToDirectory, string sZipFileName);
    }
}
