/*
 * NUnit tests for WriteRuleObjectsToHDF5 with an empty list under ArrayName in the context. They
 * check that the task writes through a ResultDBStorage when no storage is registered for the HDF5
 * path, and through the registered IResultsStorage substitute otherwise. With the substitute,
 * WriteRows must still be called even though the list has no items. Tests that register storage
 * unregister it from the shared ResultsStorageService at the end.
 */
using System.Collections.Generic;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.Rules.Tasks;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;
using NSubstitute;
using NUnit.Framework;

namespace MT_RuleServiceLibrary_NEO.Tasks
{
    [TestFixture]
    internal class WriteRuleObjectGivenEmptyListOnContext
    {
        private WriteRuleObjectsToHDF5 writeRuleObjects;
        private IExecutionContext context;
        private const string PATH = "C:/some/path/WriteRuleObjects.h5";

        [SetUp]
        public void SetUp()
        {
            context = new DualRuleTaskExecutionContext();
            context["HDF5Path"] = PATH;
            context["HDF5Group"] = "some/group";
            // ItemArrayName below points at this key, so the task writes an empty item list.
            context["ArrayName"] = new List<object>();
            writeRuleObjects = new WriteRuleObjectsToHDF5
            {
                ItemArrayName = "ArrayName",
            };
        }

        [Test]
        public void ResultDBStorageIsUsedIfNoRepositoryIsRegistered()
        {
            // No storage is registered for PATH here, so the task falls back to ResultDBStorage;
            // unlike the read test, any exception from Execute fails this test.
            writeRuleObjects.Execute(null, context);
            Assert.IsTrue(writeRuleObjects.ResultsStorageWriter is ResultDBStorage);
        }

        [Test]
        public void RegisteredRepositoryIsUsed()
        {
            var storage = Substitute.For<GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces.IResultsStorage>();
            storage.Path.Returns(PATH);
            ResultsStorageService.Instance.Register(storage);
            context["HDF5Path"] = PATH;
            writeRuleObjects.Execute(null, context);
            Assert.AreSame(storage, writeRuleObjects.ResultsStorageWriter);
            ResultsStorageService.Instance.Unregister(storage.Path);
        }

        [Test]
        public void WriteRowsIsCalledOnExecute()
        {
            var storage = Substitute.For<GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces.IResultsStorage>();
            storage.Path.Returns(PATH);
            ResultsStorageService.Instance.Register(storage);
            context["HDF5Path"] = PATH;
            writeRuleObjects.Execute(null, context);
            // Any arguments are accepted; only the fact that WriteRows is called is checked.
            storage.ReceivedWithAnyArgs().WriteRows(null, null, null, 0, null);
            ResultsStorageService.Instance.Unregister(storage.Path);
        }
    }
}
