using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;

namespace TestUtilities
{
    /// <summary>
    /// Console output held back while a comparison runs: the lines queued by WriteLine are written together by WriteAll.
    /// </summary>
    public static class QueuedConsole
    {
        private static readonly Queue<string> Lines = new Queue<string>();

        public static void WriteLine(string line)
        {
            lock (Lines) Lines.Enqueue(line);
        }

        /// <summary>Writes the queued lines, then <paramref name="line"/> if given.</summary>
        public static void WriteAll(string line = null)
        {
            lock (Lines)
            {
                while (Lines.Count > 0) Console.WriteLine(Lines.Dequeue());
                if (line != null) Console.WriteLine(line);
            }
        }
    }

    /// <summary>
    /// Compares two XML documents node by node; every difference is queued on the QueuedConsole with the baseline's path.
    /// </summary>
    public static class XmlTest
    {
        /// <summary>
        /// True when both documents have the same elements, attributes and texts in the same order. Elements named in
        /// <paramref name="ignorables"/> are skipped; with <paramref name="stopAtFirst"/> the comparison ends at the first difference.
        /// </summary>
        public static bool AreEqualChildNodes(XmlNode baseline, XmlNode actual, string baselinePath, bool stopAtFirst = true, ISet<string> ignorables = null)
        {
            var path = baseline is XmlDocument ? "" : baseline.Name;
            if (baseline.Name != actual.Name)
                return Difference(baselinePath, path, "name " + baseline.Name, "name " + actual.Name);
            var same = true;
            foreach (XmlAttribute attribute in (IEnumerable<XmlAttribute>)baseline.Attributes?.Cast<XmlAttribute>() ?? new XmlAttribute[0])
            {
                var other = actual.Attributes?[attribute.Name];
                if (other == null || other.Value != attribute.Value)
                {
                    same = Difference(baselinePath, path + "/@" + attribute.Name, attribute.Value, other?.Value);
                    if (stopAtFirst) return false;
                }
            }
            var baselineChildren = Children(baseline, ignorables);
            var actualChildren = Children(actual, ignorables);
            if (baselineChildren.Count != actualChildren.Count)
                return Difference(baselinePath, path, baselineChildren.Count + " child nodes", actualChildren.Count + " child nodes");
            for (int i = 0; i < baselineChildren.Count; i++)
            {
                var b = baselineChildren[i];
                var a = actualChildren[i];
                bool equal = b.NodeType == XmlNodeType.Text || b.NodeType == XmlNodeType.CDATA
                    ? b.Value == a.Value || Difference(baselinePath, path + "/text()", b.Value, a.Value)
                    : AreEqualChildNodes(b, a, baselinePath, stopAtFirst, ignorables);
                if (!equal)
                {
                    same = false;
                    if (stopAtFirst) return false;
                }
            }
            return same;
        }

        private static List<XmlNode> Children(XmlNode node, ISet<string> ignorables)
        {
            return node.ChildNodes.Cast<XmlNode>().Where(n => n.NodeType == XmlNodeType.Element && ignorables?.Contains(n.Name) != true
                || n.NodeType == XmlNodeType.Text || n.NodeType == XmlNodeType.CDATA).ToList();
        }

        private static bool Difference(string baselinePath, string path, string baseline, string actual)
        {
            QueuedConsole.WriteLine($"{baselinePath}: {path}: baseline '{baseline}', actual '{actual}'");
            return false;
        }
    }

    /// <summary>
    /// A dump file of a test, written in the test data folder: &lt;folder&gt;\Actual\&lt;name&gt;.txt, compared with
    /// &lt;folder&gt;\Baselines\&lt;name&gt;.txt when present.
    /// </summary>
    public sealed class TestDumpFileScope : IDisposable
    {
        private readonly string actualPath;
        private readonly string baselinePath;
        private readonly StreamWriter writer;

        public TestDumpFileScope(string folder, string fileName)
        {
            actualPath = Path.Combine(folder, "Actual", fileName + ".txt");
            baselinePath = Path.Combine(folder, "Baselines", fileName + ".txt");
            Directory.CreateDirectory(Path.GetDirectoryName(actualPath));
            writer = new StreamWriter(actualPath, false);
        }

        public void Dump(string text)
        {
            writer.Write(text);
        }

        /// <summary>Closes the dump; a baseline that differs from it fails the test.</summary>
        public void Dispose()
        {
            writer.Dispose();
            if (File.Exists(baselinePath) && File.ReadAllText(baselinePath) != File.ReadAllText(actualPath))
                NUnit.Framework.Assert.Fail($"'{actualPath}' differs from its baseline '{baselinePath}'.");
        }
    }

    public static class WorkspaceTestUtilities
    {
        /// <summary>
        /// The folder <paramref name="relativePath"/> under the test data: under the TestData environment variable's
        /// folder if set, else under the first folder up from the test assembly's that holds it. Null if none holds it.
        /// </summary>
        public static string TryFindTestDataPath(string relativePath)
        {
            var testData = Environment.GetEnvironmentVariable("TestData");
            if (!string.IsNullOrEmpty(testData))
                return Path.Combine(testData, relativePath);
            for (var directory = new DirectoryInfo(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)); directory != null; directory = directory.Parent)
            {
                var path = Path.Combine(directory.FullName, relativePath);
                if (Directory.Exists(path))
                    return path;
            }
            return null;
        }

        /// <summary>A part read again from its file replaces the one it was read for in the current workspace.</summary>
        public static void ModelLoadedAndDeserializedCallback(ICrossSectionPart part, ICrossSectionPart partToRemove)
        {
            PluginWorkspace.CurrentInstance()?.OnModelLoaded(part, partToRemove);
        }
    }
}
