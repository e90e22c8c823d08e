/*
 * Tests the tool library's view models. The add/edit tool dialog derives a name from the tool
 * file, validates name and file, and packages its fields onto an ICalculationTool, setting the
 * file read-only. ToolLibraryViewModel selects a tool and one of its revisions from a library
 * answered by a RealProxy. Dispose removes the temporary tool file after clearing its read-only
 * flag.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using GALDALOR.NMCP.Explorer.ViewModel;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using Xunit;

namespace GALDALORNMCPExplorer.Tests
{
    /// <summary>
    /// The tool library's add/edit calculation tool dialog (its window is WPF; the dialog's view model is tested).
    /// </summary>
    public class ToolLibraryTests : IDisposable
    {
        /// <summary>
        /// A random temporary .xlsm path; only the first test writes the file.
        /// </summary>
        private readonly string _file = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".xlsm");

        public void Dispose()
        {
            if (File.Exists(_file))
            {
                // PackageTool leaves the file read-only, and File.Delete fails on a read-only
                // file, so the attribute is cleared first.
                File.SetAttributes(_file, FileAttributes.Normal);
                File.Delete(_file);
            }
        }

        [Fact]
        public void AddTool_PackagesTheDialogsFieldsOntoTheLibraryTool_AndLocksItsFile()
        {
            File.WriteAllText(_file, "tool");
            var dialog = new AddEditCalculationToolViewModel { OriginalPath = _file, ToolType = "Excel", RuleEdition = "2024", RuleReference = "Pt.4 Ch.4", ResponsibleUnit = "MCH", RevisionDescription = "First issue" };
            // With only OriginalPath set, the tool name is the file's name without its extension.
            Assert.Equal(Path.GetFileNameWithoutExtension(_file), dialog.CalculationToolName);
            Assert.Null(dialog.Error);

            ICalculationTool tool = new CalculationTool();
            // The tool is passed by ref, so the assertions read whatever instance the variable
            // holds after the call.
            dialog.PackageTool(ref tool, ActionType.Add);

            Assert.Equal(dialog.CalculationToolName, tool.Name);
            Assert.Equal("Excel", tool.ToolTypeDescription);
            Assert.Equal("Pt.4 Ch.4", tool.RuleReference);
            Assert.Equal("MCH", tool.ResponsibleUnit);
            Assert.Equal("First issue", tool.RevisionDescription);
            Assert.Equal(ActionType.Add, tool.RevisionAction);
            // Only the date part is compared, since the time of day differs between packaging and
            // the assertion.
            Assert.Equal(DateTime.Now.Date, tool.RevisionDateSort.Date);
            Assert.True(File.GetAttributes(_file).HasFlag(FileAttributes.ReadOnly));
        }

        [Fact]
        public void ToolDialog_RefusesANewToolWithoutFileOrAnyToolWithoutName_ButAnExistingToolKeepsItsFile()
        {
            // This test never writes the file, so a new tool whose path does not exist is refused
            // even though it has a name.
            var dialog = new AddEditCalculationToolViewModel { CalculationToolName = "Shaft", OriginalPath = _file };
            Assert.Equal("Select the file of the tool.", dialog.Error);

            var existing = new CalculationTool { Name = "Shaft", OriginalPath = _file };
            // An existing tool does not need its file to exist: IsNew is false and there is no
            // error.
            var edit = new AddEditCalculationToolViewModel(existing);
            Assert.False(edit.IsNew);
            Assert.Null(edit.Error);
            edit.CalculationToolName = " ";
            // A name of only whitespace counts as no name.
            Assert.Equal("The tool needs a name.", edit.Error);
        }

        /// <summary>
        /// A library of two tools with one revision each.
        /// </summary>
        private class Library : RealProxy
        {
            /// <summary>
            /// The two tools and their single revisions, which the assertions compare by reference.
            /// </summary>
            public readonly CalculationTool Gear = new CalculationTool { Name = "Gear", ToolTypeDescription = "Excel" };
            public readonly CalculationTool Shaft = new CalculationTool { Name = "Shaft", ToolTypeDescription = "Excel" };
            public readonly Dictionary<ICalculationTool, List<ICalculationTool>> Revisions = new Dictionary<ICalculationTool, List<ICalculationTool>>();

            public Library() : base(typeof(ICalculationToolLibrary))
            {
                Revisions[Gear] = new List<ICalculationTool> { new CalculationTool { Name = "Gear" } };
                Revisions[Shaft] = new List<ICalculationTool> { new CalculationTool { Name = "Shaft" } };
            }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object result = null;
                switch (call.MethodName)
                {
                    case "get_ToolsFromLibrary": result = new CalculationTools { Gear, Shaft }; break;
                    case "GetToolsFromLibrary": result = new BindingList<ICalculationTool> { Gear, Shaft }; break;
                    // Revisions are looked up by the tool argument; a tool that is not a key makes
                    // the dictionary throw KeyNotFoundException.
                    case "GetVersions": result = Revisions[(ICalculationTool)call.Args[0]]; break;
                }
                return new ReturnMessage(result, null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public void SelectingAnotherTool_SelectsARevisionOfThatTool()
        {
            var library = new Library();
            // Setting ToolLibrary selects the first tool the library returns (Gear) and that
            // tool's first revision.
            var vm = new ToolLibraryViewModel { ToolLibrary = (ICalculationToolLibrary)library.GetTransparentProxy() };
            Assert.Same(library.Gear, vm.SelectedCalculationTool);
            Assert.Same(library.Revisions[library.Gear][0], vm.SelectedRevision);

            // Changing the selected tool moves the revision to the first revision of the new tool.
            vm.SelectedCalculationTool = library.Shaft;
            Assert.Same(library.Revisions[library.Shaft][0], vm.SelectedRevision);
        }
    }
}
