/*
 * NUnit tests for ReadRuleObjectsFromHDF5, starting from a context that holds an HDF5 path, a
 * group path and an empty list under ArrayName. They check that the task reads through a
 * ResultDBStorage when no storage is registered for the path, uses the registered IResultsStorage
 * substitute otherwise, and puts the rows it reads on the context under ItemArrayName. Each test
 * that registers storage removes it from the shared ResultsStorageService at the end.
 */
using System.Collections.Generic;
using System.IO;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.Rules.Tasks;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;
using NSubstitute;
using NUnit.Framework;

namespace MT_RuleServiceLibrary_NEO.Tasks
{
    [TestFixture]
    internal class ReadRuleObjectsGiveEmptyListOnContext
    {
        private ReadRuleObjectsFromHDF5 readRuleObjects;
        private IExecutionContext context;
        private const string Path = "C:/some/path/ReadRuleObjects.h5";
        private const string ArrayVariableName = "ArrayName";
        private const string GroupPath = "some/group";
        private const string DataSetName = "SomeName";

        [SetUp]
        public void SetUp()
        {
            context = new DualRuleTaskExecutionContext();
            context["HDF5Path"] = Path;
            context["HDF5Group"] = GroupPath;
            // The last test reads the value under this name back to count the rows the task
            // produced.
            context[ArrayVariableName] = new List<object>();

            readRuleObjects = new ReadRuleObjectsFromHDF5
            {
                ItemArrayName = ArrayVariableName,
                HDF5Table = DataSetName
            };
        }

        [Test]
        public void ResultDBStorageIsUsedIfNoRepositoryIsRegistered()
        {
            try
            {
                // Nothing exists at this path, so Execute may throw FileNotFoundException; the
                // test only needs the reader the task chose.
                readRuleObjects.Execute(null, context);
            }
            catch (FileNotFoundException)
            {
            }     // Ignore - we are only interested in reader type
            Assert.IsTrue(readRuleObjects.ResultsStorageReader is ResultDBStorage);
        }

        [Test]
        public void RegisteredRepositoryIsUsed()
        {
            var storage = Substitute.For<GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces.IResultsStorage>();
            storage.Path.Returns(Path);
            ResultsStorageService.Instance.Register(storage);
            context["HDF5Path"] = Path;
            readRuleObjects.Execute(null, context);
            Assert.AreSame(storage, readRuleObjects.ResultsStorageReader);
            ResultsStorageService.Instance.Unregister(storage.Path);
        }

        [Test]
        public void ReturnedInstacesAreSetOnContext()
        {
            var storage = Substitute.For<GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces.IResultsStorage>();
            storage.Path.Returns(Path);
            // The stub answers only this exact call: group path from the context, HDF5Table as
            // data set name, -1, null and typeof(object); if the task passes other arguments, the
            // one-item list is not returned.
            storage.ReadRows(GroupPath, DataSetName, -1, null, typeof(object))
                .Returns(new List<object>(){new object()});
            ResultsStorageService.Instance.Register(storage);
            context["HDF5Path"] = Path;
            readRuleObjects.Execute(null, context);
            // The stub returns one row, so a count of 1 shows the rows read from storage end up
            // under ArrayName.
            Assert.AreEqual(1, ((IList<object>) context[ArrayVariableName]).Count);
            ResultsStorageService.Instance.Unregister(storage.Path);
        }
    }
}
