/*
 * Checks FileHelper's file and directory existence checks against fixed test-data folders,
 * including the result for null paths. Init resolves both folders once for the whole fixture, and
 * both tests depend on them.
 */
using System;
using System.IO;

using GALDALOR.Nauticus.Hull.ApplicationMenu.Helpers;

using NUnit.Framework;

namespace HullApplicationMenuPlugin.Tests
{
    [TestFixture]
    public class FileHelperTests
    {
        private static string InputDirectory;
        private static string OutputDirectory;

        [OneTimeSetUp]
        public void Init()
        {
            // Relative paths below resolve against the current directory, so pointing it at the
            // test binaries' folder keeps them independent of the runner's working directory.
            Environment.CurrentDirectory = TestContext.CurrentContext.TestDirectory;

            InputDirectory = Path.GetFullPath(@"TestData\HullApplicationMenuPlugin.TestAll\input\");
            OutputDirectory = Path.GetFullPath(@"TestData\HullApplicationMenuPlugin.TestAll\output\");

        }

        [Test]
        public void TestFileExists()
        {
            Assert.IsTrue(FileHelper.FileExists(Path.Combine(InputDirectory, "FileHelper", "FileExists.txt")));
            Assert.IsFalse(FileHelper.FileExists(Path.Combine(InputDirectory, "FileHelper", "FileDoesNotExists.txt")));
            // A null path is expected to report false rather than throw.
            Assert.IsFalse(FileHelper.FileExists(null));
        }

        [Test]
        public void TestDirectoryExists()
        {
            Assert.IsTrue(FileHelper.DirectoryExists(OutputDirectory));

            var folder = OutputDirectory + "Folder";
            Directory.CreateDirectory(folder);
            Assert.IsTrue(FileHelper.DirectoryExists(folder));

            // Directory.Delete without recursion only removes an empty folder, which this freshly
            // created one is.
            Directory.Delete(folder);
            Assert.IsFalse(FileHelper.DirectoryExists(folder));

            Assert.IsFalse(FileHelper.DirectoryExists(null));
        }
    }
}
