using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Storage;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Nauticus.DesignParameters.Plugin.Commands;
using GALDALOR.Nauticus.DesignParameters.Plugin.Model;
using GALDALOR.Nauticus.DesignParameters.Plugin.ViewModels;
using Xunit;
using IWorkspaceService = GALDALOR.Commons.Plugin.Service.IWorkspaceService;

namespace GALDALOR.Nauticus.DesignParameters.Plugin.Tests
{
    /// <summary>
    /// One workspace of our own with design parameters made by the New command, edited as the
    /// grid edits them: rows of its entry collection, kept in step with the model by the binding
    /// handler. (The grid's view model sorts through a WPF CollectionViewSource, which Mono can't
    /// load.) One workspace per run: closing a workspace reads Application.Current.
    /// </summary>
    public sealed class DesignParametersWorkspace
    {
        public DesignParametersWorkspace()
        {
            var container = ProgramContainer.Get();
            new DesignParametersPlugin().Initialize(container);
            PluginServiceConfig.RunSilent = true;
            Root = Path.Combine(Path.GetTempPath(), "dp-" + Guid.NewGuid().ToString("N"));
            ((PluginStorageService)container.Resolve<IPluginStorageService>()).ClientRoot = Root;
            var workspaces = container.Resolve<IWorkspaceService>();
            workspaces.Create("Hull", "V1");
            Workspace = (PluginWorkspace)workspaces.CurrentWorkspace;
            Scripting = (ScriptingService)container.Resolve<IScriptingService>();

            Commands = new DesignParametersCommands();
            Commands.NewParameterWorkspaceName = "Loads";
            Commands.NewDesignParametersCommand.Execute();
            Parameters = Workspace.Items.OfType<Model.DesignParameters>().Single();
            Entries = new ParameterEntryCollection(Parameters);
            Handler = new ParameterCollectionBindingHandler(Entries, new DesignParameterGroupFacade(Parameters));
        }

        public string Root { get; }
        public PluginWorkspace Workspace { get; }
        public ScriptingService Scripting { get; }
        public DesignParametersCommands Commands { get; }
        public Model.DesignParameters Parameters { get; }
        public ParameterEntryCollection Entries { get; }
        public ParameterCollectionBindingHandler Handler { get; }

        /// <summary>A new grid row, filled cell by cell as a user types.</summary>
        public ParameterGridEntry Row(string group, string name, string expression)
        {
            var row = new ParameterGridEntry(Entries, group);
            Entries.Add(row);
            row.ParameterName = name;
            row.Expression = expression;
            return row;
        }
    }

    public class DesignParametersTests : IClassFixture<DesignParametersWorkspace>
    {
        private readonly DesignParametersWorkspace ws;

        public DesignParametersTests(DesignParametersWorkspace fixture) { ws = fixture; }

        private static string Errors(INotifyDataErrorInfo row, string property) =>
            string.Join(";", row.GetErrors(property)?.Cast<object>() ?? Enumerable.Empty<object>());

        [Fact]
        public void ParametersOfOurOwn_EnteredInTheGrid_AreReadByScripts_AndSavedAndReopened()
        {
            Assert.Equal("Loads.xml", ws.Parameters.FileName);

            ws.Row("Hull", "draught", "12.5");
            ws.Row("Hull", "freeboard", "DP_Hull.draught * 0.4");
            ws.Row("Tank", "height", "20");

            // (the other test of the workspace adds a Deck group)
            Assert.Equal(new[] { "Hull", "Tank" }, ws.Parameters.Children.Select(g => g.Name).Where(n => n != "Deck"));
            Assert.Equal(new[] { "draught", "freeboard" }, ws.Parameters.Children.Single(g => g.Name == "Hull").Children.Select(p => p.DynamicName));
            Assert.Equal(12.5, Convert.ToDouble(ws.Scripting.Execute("DP_Hull.draught")));
            Assert.Equal(5.0, Convert.ToDouble(ws.Scripting.Execute("DP_Hull.freeboard")), 9);
            Assert.Equal(20.0, Convert.ToDouble(ws.Scripting.Execute("DP_Tank.height")));

            // An edited expression changes the value scripts read.
            var draught = ws.Entries.Single(e => e.ParameterName == "draught");
            draught.Expression = "10";
            Assert.Equal(4.0, Convert.ToDouble(ws.Scripting.Execute("DP_Hull.freeboard")), 9);

            // Saved with the workspace and read back.
            ws.Workspace.Save();
            var file = Directory.GetFiles(ws.Root, "Loads.xml", SearchOption.AllDirectories).Single();
            var reopened = new Model.DesignParameters();
            using (var stream = File.OpenRead(file))
            {
                reopened.Open(stream);
            }
            Assert.Equal(new[] { "Hull", "Tank" }, reopened.Children.Select(g => g.Name).Where(n => n != "Deck"));
            var hull = reopened.Children.Single(g => g.Name == "Hull");
            Assert.Equal("DP_Hull", hull.ScriptableName);
            Assert.Equal(new[] { "draught:10", "freeboard:DP_Hull.draught * 0.4" },
                hull.Children.Select(p => p.DynamicName + ":" + p.Expression));
            Assert.Same(hull, hull.Children[0].Parent);
            Assert.Equal(4.0, Convert.ToDouble(ws.Scripting.Execute("DP_Hull.freeboard")), 9);
        }

        /// <summary>A row moved to a group of its own leaves its sibling in the old group, and both groups in the model.</summary>
        [Fact]
        public void ARowMovedToANewGroup_LeavesItsSiblingInTheOldGroup()
        {
            var parameters = new Model.DesignParameters();
            var entries = new ParameterEntryCollection(parameters);
            new ParameterCollectionBindingHandler(entries, new DesignParameterGroupFacade(parameters));
            var spacing = new ParameterGridEntry(entries, "Frame");
            entries.Add(spacing);
            spacing.ParameterName = "spacing";
            spacing.Expression = "0.8";
            var depth = new ParameterGridEntry(entries, "Frame");
            entries.Add(depth);
            depth.ParameterName = "depth";
            depth.Expression = "1.2";

            spacing.GroupName = "Web";

            Assert.Equal(new[] { "Frame:depth", "Web:spacing" },
                parameters.Children.SelectMany(g => g.Children.Select(p => g.Name + ":" + p.DynamicName)).OrderBy(x => x));
            Assert.All(parameters.Children, g => Assert.Same(parameters, g.GetParent()));
        }

        [Fact]
        public void InvalidRows_StayOutOfTheModel_AndANameInUseIsRefused()
        {
            ws.Row("Deck", "camber", "0.3");
            var deck = ws.Parameters.Children.Single(g => g.Name == "Deck");

            // A name scripts can't use, an expression that can't be evaluated, an empty
            // expression: the row shows the error and the model stays as it was.
            var badName = ws.Row("Deck", "1st", "1");
            Assert.Equal("Parameter name is not valid.", Errors(badName, "ParameterName"));
            var badExpression = ws.Row("Deck", "sheer", "no_such_parameter * 2");
            Assert.Equal("The expression can't be evaluated.", Errors(badExpression, "Expression"));
            var empty = ws.Row("Deck", "rise", "");
            Assert.Equal("Expression is required.", Errors(empty, "Expression"));
            Assert.Equal(new[] { "camber" }, deck.Children.Select(p => p.DynamicName));

            // The same parameter twice in a group.
            var twice = ws.Row("Deck", "camber", "0.4");
            Assert.Equal("This parameter already exists", Errors(twice, "ParameterName"));
            Assert.Single(deck.Children);
            Assert.Equal(0.3, Convert.ToDouble(ws.Scripting.Execute("DP_Deck.camber")));

            // A second parameter set under a name in use.
            ws.Commands.NewParameterWorkspaceName = "Loads";
            Assert.Equal("Such parameter workspace already exist.", ws.Commands["NewParameterWorkspaceName"]);
            ws.Commands.NewDesignParametersCommand.Execute();
            Assert.Single(ws.Workspace.Items.OfType<Model.DesignParameters>());
            ws.Commands.NewParameterWorkspaceName = " ";
            Assert.Equal("Please provide a name.", ws.Commands["NewParameterWorkspaceName"]);
        }
    }
}
