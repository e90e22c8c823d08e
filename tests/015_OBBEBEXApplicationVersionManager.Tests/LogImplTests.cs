/*
 * Checks that LogImpl writes one line per call to the file it is given, with the level name before
 * the message and the exception text on the error line.
 */
using System;
using System.IO;
using OBBEBEX.ApplicationVersionManager.Core.Log;
using Xunit;

namespace OBBEBEXApplicationVersionManager.Tests
{
    public class LogImplTests
    {
        [Fact]
        public void EachLevelWritesItsLineToTheBaseFile()
        {
            // A unique temp file per run, removed in finally.
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".log");
            try
            {
                ILog log = new LogImpl(file);
                log.Info("started");
                log.Error("failed", new InvalidOperationException("boom"));
                var lines = File.ReadAllLines(file);
                // Two calls give exactly two lines, so the exception text must sit on the error
                // line rather than on a line of its own.
                Assert.Equal(2, lines.Length);
                Assert.Contains("INFO started", lines[0]);
                Assert.Contains("ERROR failed", lines[1]);
                Assert.Contains("boom", lines[1]);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
