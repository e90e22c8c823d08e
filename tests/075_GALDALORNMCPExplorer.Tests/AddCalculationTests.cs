using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Explorer.ViewModel;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.WorkflowManager.Models;
using GALDALOR.NMCP.WorkflowManager.Models.Behaviors;
using GALDALOR.NMCP.WorkflowManager.Sqlite;
using Xunit;
using DataModel = GALDALOR.NMCP.ShaftAlignment.Model.DataModel;
using Shaft = GALDALOR.NMCP.ShaftAlignment.Model.Shaft;
using Bearing = GALDALOR.NMCP.ShaftAlignment.Model.Bearing;

namespace GALDALORNMCPExplorer.Tests
{
    /// <summary>
    /// The explorer's add calculation dialog adds a shaft alignment calculation, started from a
    /// model file of our own, to a project node; the workflow database gets it and the calculations
    /// view is asked to open it, which reads the model back the way the tool does.
    /// </summary>
    [Collection("ServiceContainer")]
    public class AddCalculationTests
    {
        /// <summary>
        /// xUnit makes a new class instance for every fact, so each test gets its own random folder
        /// and therefore its own database.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public AddCalculationTests()
        {
            Directory.CreateDirectory(_folder);
            // The DataDirectory is set before the scripts run, so the schema and seed data are
            // created in the new folder rather than in one shared between tests.
            AppDomain.CurrentDomain.SetData("DataDirectory", _folder);
            foreach (var script in new[] { "CreateDatabase.sql", "InitData.sql" })
                SqliteDataAccess.ExecuteNoQuery(File.ReadAllText(Path.Combine(SqlFolder(), script)), null);
        }

        /// <summary>
        /// CallerFilePath fills in the compile-time path of this source file, so the SQL scripts
        /// are found from the source tree (two folders up, then into the Sqlite project's src/SQL)
        /// and not from the build output.
        /// </summary>
        private static string SqlFolder([CallerFilePath] string here = null)
        {
            return Path.Combine(Path.GetDirectoryName(here), "..", "..", "087_GALDALORNMCPWorkflowManagerSqlit", "src", "SQL");
        }

        [Fact]
        public void AddCalculation_OwnShaftAlignmentModel_IsStoredInTheProjectAndOpened()
        {
            var model = new DataModel();
            model.AddOperatingCondition("Static");
            model.AddShaft(new Shaft(3.0, 0.5, 0.1));
            model.AddBearing(new Bearing(model, "Aft", 1.0, 0.0005));
            var file = Path.Combine(_folder, "intermediate shaft.xml");
            // Save returns a stream holding the XML; it is copied into the file, and both streams
            // are disposed before the dialog reads the file.
            using (var stream = ObjectXMLSerializer<DataModel>.Save(model))
            using (var output = File.Create(file))
                stream.CopyTo(output);

            // The BackgroundSaving callback sets this event when a background save finishes; the
            // wait at the assertions below depends on it.
            var saved = new ManualResetEventSlim();
            var services = new ServiceContainerAdapter();
            services.RegisterInstance<IBackgroundSaving>(new BackgroundSaving(() => saved.Set()));
            // ServiceContainer.Current is static, and the "ServiceContainer" collection keeps the
            // test classes that replace it from running in parallel.
            ServiceContainer.Current = services;

            var tool = new CalculationTool();
            tool.SetProperties("Shaft Alignment", "Pt.4 Ch.4", "16.1", "SubWf", "Shaft alignment", "MCH", "2024");
            var project = new ProjectNode();
            var calculationsView = new CalculationsView();
            // OpenCalculationOwner routes the opening of the added calculation to
            // CalculationsView.ActivateCalculation, which records what it read.
            var dialog = new AddEditCalculationViewModel(project, null) { OpenCalculationOwner = calculationsView, CalculationName = "Intermediate shaft" };
            ILightCalculation reported = null;
            // Only an add (isNew true) keeps the calculation; an update event would clear reported
            // back to null.
            dialog.CalculationAddedUpdated += (c, isNew) => reported = isNew ? c : null;

            // no tool chosen yet: the dialog keeps its values and adds nothing
            Assert.Null(dialog.Save());
            Assert.Equal("Please select a tool.", dialog.ErrorMsg);
            Assert.Empty(project.Calculations);

            dialog.SelectedTool = tool;
            dialog.CalculationFile = file;
            // Once a tool and a file are set, Save returns the new calculation, where the first
            // call without a tool returned null.
            var calculation = dialog.Save();

            // Single also proves that the refused first Save left nothing behind in the project.
            Assert.Same(calculation, project.Calculations.Single());
            Assert.Same(calculation, reported);
            Assert.Equal("Shaft Alignment", calculation.ProgID);
            Assert.Equal(ToolType.Nauticus, calculation.ToolType);

            // The database rows are written in the background, so they are read only after the
            // callback has fired; the wait gives up after 60 seconds.
            Assert.True(saved.Wait(TimeSpan.FromSeconds(60)));
            // The join ties the Calculation row to its Attachment through CalculationID, and the
            // OID is passed as a string parameter. Single fails if the file was stored as no
            // attachment or as several.
            var stored = SqliteDataAccess.ExecuteTable("SELECT c.Name, c.ProgramID, a.FileName, a.Content FROM Calculation c JOIN Attachment a ON a.CalculationID = c.OID WHERE c.OID = @CalculationID;",
                null, new Dictionary<string, object> { { "@CalculationID", calculation.OID.ToString() } }).Rows.Cast<System.Data.DataRow>().Single();
            Assert.Equal("Intermediate shaft", stored["Name"]);
            Assert.Equal("Shaft Alignment", stored["ProgramID"]);
            Assert.Equal("intermediate shaft.xml", stored["FileName"]);
            // The stored content must match the model file byte for byte.
            Assert.Equal(File.ReadAllBytes(file), (byte[])stored["Content"]);

            var opened = calculationsView.Opened.Single();
            // the bearing 1 m from the aft end splits the 3 m shaft into two elements
            Assert.Equal(new[] { 1.0, 2.0 }, opened.ElementsByPosition.Select(e => Math.Round(e.Length.Amount, 9)));
            Assert.Equal("Aft", opened.Bearings.Single().Description);
            // Assert.Same needs the element's conditional input to hold the very
            // OperatingCondition object from the model's list, which only holds after the load is
            // followed by FixCircularReferencesAfterDeSerialize.
            Assert.Same(opened.OperatingConditions[0], opened.Elements[0].conditionalInput[0].OperatingCondition);

            // the name is now taken in this project
            var second = new AddEditCalculationViewModel(project, null) { CalculationName = " intermediate SHAFT ", SelectedTool = tool };
            // The second name differs from the stored one only in surrounding spaces and letter
            // case, yet it is refused, so the name check ignores both.
            Assert.False(second.IsCalculationPropertiesValid);
        }

        /// <summary>
        /// The calculations view's part: it opens a calculation of the current version in its
        /// tool, which reads the stored model.
        /// </summary>
        private class CalculationsView : ICalculationOpener
        {
            /// <summary>
            /// One entry is added for each ActivateCalculation call, in call order.
            /// </summary>
            public List<DataModel> Opened { get; } = new List<DataModel>();

            public void ActivateCalculation(ICalculation calculation, bool activated, string openedBy, string lockedBy, string offlineBy)
            {
                // The calculation's stored data is loaded, deserialized and re-linked, and the
                // stream is disposed before the model is recorded.
                using (var stream = calculation.LoadDataToStream())
                {
                    var model = ObjectXMLSerializer<DataModel>.Load(stream);
                    model.FixCircularReferencesAfterDeSerialize();
                    Opened.Add(model);
                }
            }
        }

        /// <summary>
        /// The project's tree object (the scope); it makes its calculations as the workflow
        /// database's tree objects do.
        /// </summary>
        internal class ProjectNode : ITreeObject
        {
            public Guid OID { get; } = Guid.NewGuid();
            public IList<ICalculation> Calculations { get; } = new List<ICalculation>();
            /// <summary>
            /// A new list is built from Calculations on every read, so changes to it don't flow
            /// back.
            /// </summary>
            public IList<ILightCalculation> LightCalculations => Calculations.Cast<ILightCalculation>().ToList();
            /// <summary>
            /// This is the only member that adds to Calculations, so finding the saved calculation
            /// there shows that the dialog went through it. Each call makes a CalculationObject
            /// with this node as parent and a fresh TreeObjectId.
            /// </summary>
            public ICalculation AddCalculation(string calculation)
            {
                var c = new CalculationObject { Name = calculation, ParentNode = this, TreeObjectId = Guid.NewGuid() };
                Calculations.Add(c);
                return c;
            }

            /// <summary>
            /// The remaining members throw NotSupportedException or return false, so a tested path
            /// that reaches attachments, drawings, functions or components fails at once.
            /// </summary>
            public IList<IAttachment> Attachments => throw new NotSupportedException();
            public IList<IDrawing> Drawings => throw new NotSupportedException();
            public IList<IMachineryFunction> Functions => throw new NotSupportedException();
            public bool IsFreehandFunction => false;
            public bool IsTemplateFunction => false;
            public bool IsComponent => false;
            public IMachineryFunction DuplicateFunction(IMachineryFunction functions) => throw new NotSupportedException();
            public ICalculation AddCalculation(ICalculation calculation) => throw new NotSupportedException();
            public IAttachment AddAttachment(IAttachment attachment) => throw new NotSupportedException();
            public IAttachment AddAttachment(string file) => throw new NotSupportedException();
            public void DeleteDrawing(IDrawing drawing) => throw new NotSupportedException();
            public void AddComponent(ITreeObject obj) => throw new NotSupportedException();
            public void RemoveComponent(Guid oid) => throw new NotSupportedException();
            public void DeleteComponent(Guid oid) => throw new NotSupportedException();
            public IDrawing AddDrawing(string name) => throw new NotSupportedException();
            public IMachineryFunction AddFunction(string longname, string shortname, string iconkey) => throw new NotSupportedException();
            public bool IsParent(Guid oid) => false;
            public bool MoveCalculationTo(Guid calculationOid, ITreeObject targetTreeObject) => throw new NotSupportedException();
        }
    }
}
