using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers;
using Xunit;

namespace GALDALOR.Nauticus.Hull.ApplicationMenu.Tests
{
    /// <summary>
    /// A workspace zipped and sent by the menu's "zip and send", then unzipped and opened by "unzip and open", as the menu
    /// commands pack and unpack it.
    /// </summary>
    public class ZipHelperTests : IDisposable
    {
        private readonly string root = Path.Combine(Path.GetTempPath(), "wszip-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(root, true);
        }

        [Fact]
        public void WorkspaceZippedForEmailUnzipsWithItsJournalScripts()
        {
            var workspace = Path.Combine(root, "Hull");
            Directory.CreateDirectory(Path.Combine(workspace, "Journal"));
            File.WriteAllText(Path.Combine(workspace, "Hull.nhx"), "<Workspace />");
            File.WriteAllText(Path.Combine(workspace, "Journal", "Hull.js"), "Frame(1);");
            var zip = Path.Combine(root, "V1.Hull.zip");

            ZipHelper.SaveZipForEmail(workspace, zip, CompressionLevel.Fastest, true);

            var unzipped = Path.Combine(root, "V2", "Copy");
            using (var archive = ZipFile.OpenRead(zip))
            {
                // the workspace file at the top, the journal hidden from mail filters
                Assert.Equal(new[] { "Hull.nhx", "Journal/Hull.js.txt" }, archive.Entries.Select(e => e.FullName).OrderBy(n => n));
                archive.ExtractToDirectory(unzipped);
            }
            ZipHelper.JsFileRenameBack(unzipped);

            Assert.Equal("Frame(1);", File.ReadAllText(Path.Combine(unzipped, "Journal", "Hull.js")));
            Assert.False(File.Exists(Path.Combine(unzipped, "Journal", "Hull.js.txt")));
        }
    }
}
