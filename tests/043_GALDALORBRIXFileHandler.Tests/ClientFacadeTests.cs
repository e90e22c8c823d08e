/*
 * Tests the client-side file handler facade: building the web service proxy, compression, and the
 * local file cache. The nested ClientFacade subclass makes a direct-connection facade and replaces
 * its _fileHandler with a substitute, so calls bound for the store go to the fake and can be
 * counted. The cache tests point the temp environment variable at a fresh folder. They restore the
 * variable and delete the folder in finally.
 */
using System;
using System.IO;
using System.Text;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.FileHandler;
using NSubstitute;
using Xunit;
using File = GALDALOR.BRIX.FileHandler.File;

namespace GALDALOR.BRIX.FileHandler.Tests
{
    public class ClientFacadeTests
    {
        /// <summary>A direct client facade whose business facade is replaced by the test's.</summary>
        private class ClientFacade : FileHandlerClientFacade
        {
            public ClientFacade(IFileHandler fileHandler) : base(BFConnectionType.Direct, BasisCommon.DefaultUserInfo)
            {
                // _fileHandler is set after the base constructor has run, so it replaces whatever
                // the base assigned before the test calls anything.
                _fileHandler = fileHandler;
            }
        }

        [Fact]
        public void ServiceProxyIsBuiltForAllExchangedTypesWithTheUserInHeader()
        {
            IUserInfo user = BasisCommon.DefaultUserInfo;

            // Building the SOAP client reflects every web method, so each exchanged type must serialize.
            GALDALOR.BRIX.FileHandler.WSProxies.FileHandlerWS proxy = new GALDALOR.BRIX.FileHandler.WSProxies.FileHandlerWS(user);

            Assert.Equal("http://localhost/BRIXWeb/BRIXWebServices/FileHandlerWS.asmx", proxy.Url);
            // The proxy is expected to hold its own user info object, yet send the same user name
            // in its SOAP header.
            Assert.NotSame(user, proxy.UserInfo);
            Assert.Equal(user.UserName, proxy.UserInfoSoapHeaderValue.UserName);
        }

        [Fact]
        public void CompressedBytesUncompressToTheOriginal()
        {
            // 5000 repeated characters compress well, so the result must be shorter, and the round
            // trip must give back the same bytes.
            byte[] bytes = Encoding.UTF8.GetBytes(new string('x', 5000) + "end");

            byte[] compressed = FileHandlerClientFacade.Compress(bytes);

            Assert.True(compressed.Length < bytes.Length);
            Assert.Equal(bytes, FileHandlerClientFacade.Uncompress(compressed));
        }

        [Fact]
        public void FetchedFileIsCachedAndServedFromTheCacheAfterwards()
        {
            string temp = Path.Combine(Path.GetTempPath(), "fh-cache-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(temp);
            string oldTemp = Environment.GetEnvironmentVariable("temp");
            // Only the process's variable changes. Restoring oldTemp removes the variable again if
            // it was unset, because setting it to null deletes it.
            Environment.SetEnvironmentVariable("temp", temp);
            try
            {
                Guid oid = Guid.NewGuid();
                IFileHandler backend = Substitute.For<IFileHandler>();
                backend.GetFile(oid).Returns(new File { guid = oid, group = Guid.NewGuid(), fileExtension = "txt", content = new byte[] { 1, 2, 3 } });
                ClientFacade cf = new ClientFacade(backend);

                string path = cf.DownloadFile(oid);
                File cached = cf.GetFile(oid);

                Assert.True(System.IO.File.Exists(path));
                Assert.Equal(new byte[] { 1, 2, 3 }, cached.content);
                // The extension is expected back with a leading dot, although the backend gave
                // "txt".
                Assert.Equal(".txt", cached.fileExtension);
                // A single backend call for both DownloadFile and GetFile shows that the second
                // one was served from the cache.
                backend.Received(1).GetFile(oid);
            }
            finally
            {
                Environment.SetEnvironmentVariable("temp", oldTemp);
                Directory.Delete(temp, true);
            }
        }

        [Fact]
        public void ReplacementRejectedByTheStore_LeavesTheCachedFileAsItWas()
        {
            string temp = Path.Combine(Path.GetTempPath(), "fh-cache-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(temp);
            string oldTemp = Environment.GetEnvironmentVariable("temp");
            Environment.SetEnvironmentVariable("temp", temp);
            try
            {
                Guid oid = Guid.NewGuid();
                IFileHandler backend = Substitute.For<IFileHandler>();
                backend.GetFile(oid).Returns(new File { guid = oid, group = Guid.NewGuid(), fileExtension = "txt", content = new byte[] { 1, 2, 3 } });
                // The store refuses every replacement, so the cached content must stay 1, 2, 3.
                backend.ReplaceFileContents(oid, Arg.Any<byte[]>()).Returns(false);
                ClientFacade cf = new ClientFacade(backend);
                cf.DownloadFile(oid);

                Assert.False(cf.ReplaceFileContents(oid, new byte[] { 9 }));

                Assert.Equal(new byte[] { 1, 2, 3 }, cf.GetFile(oid).content);
            }
            finally
            {
                Environment.SetEnvironmentVariable("temp", oldTemp);
                Directory.Delete(temp, true);
            }
        }
    }
}
