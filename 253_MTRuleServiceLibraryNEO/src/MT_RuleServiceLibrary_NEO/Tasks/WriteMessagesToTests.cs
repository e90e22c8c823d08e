/*
 * NUnit test for WriteMessagesToHDF5. A context holds one warning in a RuleErrorList, a module
 * name and a group path, and the task is given the context keys to read them from. After Execute,
 * the substitute storage registered for the HDF5 path must have received WriteRows for that group
 * and the Messages table. The call must carry exactly one message matching the warning, followed
 * by 0 and the module name.
 */
using System.Collections.Generic;
using System.Linq;
using Weldetec.TaskExecution;
using GALDALOR.BRIX.Rules.Tasks;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.ShipRules.Common.Tasks;
using NSubstitute;
using NUnit.Framework;
using MessageType = GALDALOR.Common.MessageType;

namespace MT_RuleServiceLibrary_NEO.Tasks
{
    [TestFixture]
    internal class WriteMessagesToTests
    {
        private const string Path = "C:/some/path/WriteMessages.h5";

        [Test]
        public void WriteRowsIsCalledOnExecute()
        {
            var storage = Substitute.For<IResultsStorage>();
            storage.Path.Returns(Path);
            ResultsStorageService.Instance.Register(storage);

            var context = new DualRuleTaskExecutionContext()
            {
                ["HDF5Path"] = Path,
                ["CalculationModule"] = "SomeCalculationModuleName",
                ["ErrorList"] = new RuleErrorList()
                {
                    new GALDALOR.Common.Message("SomeText", "SomeDescription", MessageType.Warning)
                },
                ["GroupPath"] = "SomeGroup"
            };
            // Each identifier is a context key, not a value: CalculationModule, ErrorList and
            // GroupPath resolve to the entries set above.
            var writeMessages = new WriteMessagesToHDF5
            {
                CalculationModuleNameIdentifier = "CalculationModule",
                ErrorListIdentifier = "ErrorList",
                PathIdentifier = "GroupPath",
            };
            writeMessages.Execute(context);

            // SingleOrDefault gives non-null only when exactly one message matches the predicate,
            // and it throws if several do; the check against the string Warning shows the message
            // type is written as text.
            storage.Received().WriteRows("SomeGroup", "Messages", Arg.Is<IEnumerable<WriteMessagesToHDF5.Message>>(_ =>
                _.SingleOrDefault(
                    message => message.CalculationModuleName == "SomeCalculationModuleName" && message.Type == "Warning" &&
                        message.Text == "SomeText" && message.Description == "SomeDescription") != null), 0, "SomeCalculationModuleName");
            // Unregistering by path keeps this storage from being found by other tests through the
            // shared service.
            ResultsStorageService.Instance.Unregister(storage.Path);
        }
    }
}
