// Plain stand-in for the cloud blob access of the storage service (Azure blobs addressed by a SAS
// URL), which can't be reached here: each blob is a text file in a folder of this machine, named
// after the SAS URL's host and path.
using System;
using System.IO;

namespace GALDALOR.Commons.Plugin.Storage
{
    public static class AzureService
    {
        /// <summary>
        /// The folder that holds the blobs; the temporary folder of this machine unless set.
        /// </summary>
        public static string BlobRoot { get; set; } = Path.Combine(Path.GetTempPath(), "AzureBlobs");

        /// <summary>
        /// The text of the blob, or an empty string when it does not exist.
        /// </summary>
        public static string SASReadTextFromBlob(string sasUrl, string blobName)
        {
            var path = GetBlobPath(sasUrl, blobName);
            return File.Exists(path) ? File.ReadAllText(path) : "";
        }

        public static void SASWriteTextToBlob(string sasUrl, string blobName, string text)
        {
            var path = GetBlobPath(sasUrl, blobName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllText(path, text);
        }

        private static string GetBlobPath(string sasUrl, string blobName)
        {
            var uri = new Uri(sasUrl);
            return Path.Combine(BlobRoot, uri.Host, uri.AbsolutePath.Trim('/'), blobName);
        }
    }
}
