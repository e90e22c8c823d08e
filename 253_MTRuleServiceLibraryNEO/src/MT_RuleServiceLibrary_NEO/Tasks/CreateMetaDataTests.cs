/*
 * NUnit tests for the CreateMetaData task, which resolves a rule interface type by name and writes
 * rows through a results storage writer. They check which writer it picks: a ResultDBStorage when
 * no storage is registered for the path, or the IResultsStorage substitute registered in the
 * singleton ResultsStorageService, which must then receive WriteRows. One test swaps in a
 * substitute rule service to confirm the interface type is resolved through its
 * RuleInterfacesAssembly. Tests that register storage unregister it again, because the service
 * instance is shared by every test.
 */
using GALDALOR.BRIX.Rules.Tasks;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.ShipRules.Common;
using GALDALOR.ShipRules.Common.Assemblies;
using NSubstitute;
using NUnit.Framework;
using Weldetec.TaskExecution;

namespace MT_RuleServiceLibrary_NEO.Tasks
{
    public class CreateMetaDataTests
    {
        private CreateMetaData createMetaData;
        private IExecutionContext context;
        /// <summary>
        /// This path is stored under filePath in the context and returned by each substitute's
        /// Path, so the task's lookup by path finds the registered storage.
        /// </summary>
        private const string PATH = "C:/some/path/WriteRuleObjects.h5";

        [SetUp]
        public void SetUp()
        {
            // The task reads paths indirectly: H5PathVariableName and TablePathVariableName name
            // the context keys filePath and tablePath set here.
            context = new DualRuleTaskExecutionContext();
            context["tablePath"] = "MetaData";
            context["filePath"] = PATH;
            createMetaData = new CreateMetaData
            {
                InterfaceTypeName = "MT_RuleServiceLibrary_NEO.Tasks.SomeRuleInterfaceWithMetaDataAttributes",
                H5PathVariableName = "filePath",
                TablePathVariableName = "tablePath",
                TableNames = "MetaData"
            };
        }

        [Test]
        public void ResultDBStorageIsUsedIfNoRepositoryIsRegistered()
        {
            createMetaData.InterfaceTypeName = "MT_RuleServiceLibrary_NEO.Tasks.SomeRuleInterfaceWithNoMetaDataAttributes";
            createMetaData.Execute(context);
            Assert.IsTrue(createMetaData.ResultsStorageWriter is ResultDBStorage);
        }

        [Test]
        public void RegisteredRepositoryIsUsed()
        {
            var storage = Substitute.For<GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces.IResultsStorage>();
            storage.Path.Returns(PATH);
            // Unregister takes the path, so the registration is tied to the stubbed Path value;
            // Path must be stubbed before Register.
            ResultsStorageService.Instance.Register(storage);
            context["HDF5Path"] = PATH;
            createMetaData.Execute(context);
            Assert.AreSame(storage, createMetaData.ResultsStorageWriter);
            ResultsStorageService.Instance.Unregister(storage.Path);
        }

        [Test]
        public void WriteRowsIsCalledOnExecute()
        {
            var storage = Substitute.For<GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces.IResultsStorage>();
            storage.Path.Returns(PATH);
            ResultsStorageService.Instance.Register(storage);
            context["HDF5Path"] = PATH;
            createMetaData.Execute(context);
            // ReceivedWithAnyArgs ignores the null and 0 placeholders and only checks that
            // WriteRows was called.
            storage.ReceivedWithAnyArgs().WriteRows(null, null, null, 0, null);
            ResultsStorageService.Instance.Unregister(storage.Path);
        }

        [Test]
        public void CallsAssemblyWrapperGetType()
        {
            createMetaData.InterfaceTypeName = "MT_RuleServiceLibrary_NEO.Tasks.SomeRuleInterfaceWithNoMetaDataAttributes";
            var assemblyWrapper = Substitute.For<IAssemblyWrapper>();
            // The wrapper substitute returns the real test type for this exact name, so Execute
            // can continue past the lookup.
            assemblyWrapper.GetType("MT_RuleServiceLibrary_NEO.Tasks.SomeRuleInterfaceWithNoMetaDataAttributes").Returns(
                typeof(SomeRuleInterfaceWithNoMetaDataAttributes));
            var ruleService = Substitute.For<IRuleService>();
            ruleService.RuleInterfacesAssembly.Returns(assemblyWrapper);
            // With Service set, the type lookup goes through the substitute's
            // RuleInterfacesAssembly; Received(1) below then requires exactly one GetType call
            // with this name.
            createMetaData.Service = ruleService;
            createMetaData.Execute(context);
            assemblyWrapper.Received(1).GetType("MT_RuleServiceLibrary_NEO.Tasks.SomeRuleInterfaceWithNoMetaDataAttributes");
        }
    }
}
