/*
 * Drives regression tests for hull rule calculations. Each test loads a vessel workspace from a
 * test-data folder and builds analyses for one structural part from the given calculation
 * descriptors. It then runs them and compares the written output (HDF5 results, capacity-model XML
 * or .cspart files) with files in the workspace's Baselines folder. TestSetup must run before any
 * Run* helper, because it resolves WorkspaceFullPath and creates Workspace, which every helper
 * uses. FoldersToDeleteWhenDone and the CspartFilesToBeCopied flag carry state from the tests into
 * TestFixtureTearDown, which closes services, copies leftover .cspart output and deletes temporary
 * folders.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Nauticus.CrossSection.Plugin;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.Hull.Basis.ResultsStorage.Interfaces;
using GALDALOR.Nauticus.Hull.Calculations;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.PrescriptiveCalcComponent;
using GALDALOR.Nauticus.RuleInprocService.Commands;
using GALDALOR.Nauticus.RuleInprocService.Model;
using GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements;
using GALDALOR.Nauticus.Scantlings.Plugin.ScantlingsUpdate.Commands;
using GALDALOR.ShipRules.Common;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Analyses;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Nauticus.Hull.Basis;
using NUnit.Framework;
using RT_Calculations;
using TestUtilities;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using GALDALOR.Commons.SurfaceGeometry.Services;
using GALDALOR.Nauticus.GlobalGeometryAndRoomsService;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Libraries.Plugin;
using GALDALOR.Nauticus.Libraries.Plugin.Model;
using GALDALOR.Nauticus.Scantlings.Plugin.ScantlingsUpdate;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Nauticus.TransverseBulkhead.Plugin.Model;

namespace RulebaseRegressionTests
{
    /// <summary>
    /// Deriving from MarshalByRefObject lets an instance created in another AppDomain by
    /// NewClientInAppDomain be called through a proxy instead of being copied across the domain
    /// boundary.
    /// </summary>
    [TestFixture]
    public abstract class RulebaseRegressionTest: MarshalByRefObject
    {
        /// <summary>
        /// Folders created for a test, such as unzipped or copied data and the TempWS save folder,
        /// are listed here. TestFixtureTearDown deletes them unless
        /// KeepRuleRegressionTestsActualFiles asks to keep them.
        /// </summary>
        private readonly List<String> FoldersToDeleteWhenDone = new List<string>();

        /// <summary>
        /// SetConsoleOut redirects Console output to this writer, after setting its ClientBuffer to
        /// the caller's buffer.
        /// </summary>
        private readonly ServerStringWriter _consoleOutBuffer = new ServerStringWriter();


        #region Public SetUp

        

        /// <summary>
        /// True only while RunUpdateScantlingsTest compares generated .cspart files. If a
        /// comparison assertion throws, it stays true, so TestFixtureTearDown copies the generated
        /// files into the Actual folder.
        /// </summary>
        private bool CspartFilesToBeCopied { get; set; }
        /// <summary>
        /// May be a path relative to the assembly folder, an absolute folder, or an absolute path
        /// to a .zip archive. TestSetup handles each case and may rewrite the value when it falls
        /// back to the TestData search.
        /// </summary>
        public string TestDirectory { get; set; }
        /// <summary>
        /// Both are used as path segments: the workspace folder is
        /// TestDirectoryFullPath\VesselId\WorkspaceName, and it holds WorkspaceName.nhx.
        /// </summary>
        public string VesselId { get; set; }
        public string WorkspaceName { get; set; }

        /// <summary>
        /// Set by TestSetup. WorkspaceFullPath is derived from it and is the root for the Baselines
        /// and Actual folders.
        /// </summary>
        public string TestDirectoryFullPath { get; private set; }
        public string WorkspaceFullPath { get; private set; }

        /// <summary>
        /// Folder into which RunUpdateScantlingsTest saves the whole workspace, e.g.
        /// ...\WorkspaceName\Actual\TempWS. Its CrossSectionParts subfolder holds the .cspart files
        /// compared with the baselines.
        /// </summary>
        public string TempWSFullPath
        {
            get { return Path.Combine(WorkspaceFullPath, "Actual", "TempWS"); }
        }

        /// <summary>
        /// Facade opened on the .nhx file in TestSetup; every run helper takes its structural parts
        /// and rule calculation service from it.
        /// </summary>
        public WorkspaceTestFacade Workspace { get; private set; }

        /// <summary>
        /// Loads the WorkspaceTestFacade components. Unlike TestFixtureTearDown it carries no NUnit
        /// attribute, so it runs only where a caller invokes it.
        /// </summary>
        public void TestFixtureSetup()
        {
            WorkspaceTestFacade.RunAndLoadComponents();
        }

        /// <summary>
        /// Resolves the test data location and opens the workspace. Absolute paths are copied or
        /// unzipped under c:\tmptest so the run works on its own copy; relative paths are used in
        /// place. If the workspace folder is still missing, the data is looked up through the
        /// TestData environment variable or by walking up from the assembly folder. The test fails
        /// if none of these finds it.
        /// </summary>
        public void TestSetup()
        {
            // Passing a null handler switches off HDF5's automatic printing of the error stack.
            GALDALOR.Nauticus.Hull.Basis.HDF5v18.HDF5.H5Eset_auto2(0, null, null);

            // Folder of the test assembly. It is the base for relative TestDirectory values and
            // the starting point of the upward search for Hull.TestData.Rules.
            var currentFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);

            // A relative TestDirectory skips all copying; only rooted paths are copied or
            // extracted first.
            if (Path.IsPathRooted(TestDirectory))
            {
                // Testdatafolder was rooted, i.e. an absolute path.
                if (string.Compare(Path.GetExtension(TestDirectory), ".zip", true) == 0 && File.Exists(TestDirectory)) //if zip file
                {
                    //Test data given as absolute path to zip file
                    string targetFolder = @"c:\tmptest";
                    // ExtractToDirectory writes into c:\tmptest itself, so the workspace lookup
                    // expects the archive's top-level folder to carry the zip's name: X.zip gives
                    // c:\tmptest\X.
                    TestDirectoryFullPath = Path.Combine(targetFolder, Path.GetFileNameWithoutExtension(TestDirectory));
                    // A folder left from an earlier run is removed first, because extraction
                    // throws when a file it writes already exists.
                    if (Directory.Exists(TestDirectoryFullPath)) Directory.Delete(TestDirectoryFullPath, true);
                    Console.WriteLine($"Start unzip test data from '{TestDirectory}' to '{targetFolder}'.");
                    System.IO.Compression.ZipFile.ExtractToDirectory(TestDirectory, targetFolder);
                    Console.WriteLine("Unzip done.");
                    // Recorded so the extracted copy is removed in TestFixtureTearDown.
                    FoldersToDeleteWhenDone.Add(TestDirectoryFullPath);
                }
                else if (System.IO.Directory.Exists(TestDirectory)) // if folder
                {
                    // Test folder given as absolute path to unzipped data
                    var targetFolder = Path.Combine(@"c:\tmptest", Path.GetFileName(TestDirectory));
                    Console.WriteLine($"Start copy test data from '{TestDirectory}' to '{targetFolder}'.");
                    // Copies recursively and overwrites files already in the target, so a leftover
                    // copy from an earlier run is refreshed instead of causing a failure.
                    DirectoryCopy(TestDirectory, targetFolder, true);
                    Console.WriteLine("Copy done.");
                    FoldersToDeleteWhenDone.Add(targetFolder);
                    TestDirectoryFullPath = targetFolder;
                }
                else
                {
                    Assert.Fail($"Test data not found. '{TestDirectory}'");
                }
            }
            else
            {
                // No copy is made; results are written into the Actual subfolders of this folder
                // directly.
                TestDirectoryFullPath = Path.Combine(currentFolder, TestDirectory);
            }

            // Example: TestDirectoryFullPath c:\tmptest\Set1, VesselId V1 and WorkspaceName WS
            // give c:\tmptest\Set1\V1\WS.
            WorkspaceFullPath = Path.Combine(TestDirectoryFullPath, VesselId, WorkspaceName);
            Console.WriteLine("*********************** New test *****************************");
            Console.WriteLine("*");
            Console.WriteLine("*");
            Console.WriteLine("*         " + VesselId);
            Console.WriteLine("*         " + WorkspaceName);
            Console.WriteLine("*         " + WorkspaceFullPath);
            Console.WriteLine("*");
            Console.WriteLine("*");
            Console.WriteLine("**************************************************************");
            // Fallback search. A non-empty TestData environment variable wins; otherwise
            // Hull.TestData.Rules is searched for from the assembly folder upward.
            if (!Directory.Exists(WorkspaceFullPath))
            {
                string testData = Environment.GetEnvironmentVariable("TestData");
                if(String.IsNullOrEmpty(testData))
                    testData = TryFindDirectory("Hull.TestData.Rules", currentFolder);
                else
                {
                    Console.WriteLine("Got test data folder from environment variable 'TestData': " + testData);

                    // The variable may point at the Hull.TestData.Rules folder itself or at its
                    // parent; the subfolder is used when it exists.
                    string subPath = Path.Combine(testData, "Hull.TestData.Rules");
                    if (Directory.Exists(subPath))
                    {
                        testData = subPath;
                    }
                }

                if (!String.IsNullOrEmpty(testData))
                {
                    // TestDirectory is re-rooted under the found folder, so TestData\Set1 becomes
                    // <testData>\Set1. The property itself is changed, so later calls on this
                    // instance see the shortened value.
                    if(TestDirectory.StartsWith("TestData\\"))
                        TestDirectory = TestDirectory.Replace("TestData\\", "");
                    TestDirectoryFullPath = Path.Combine(testData, TestDirectory);
                    WorkspaceFullPath = Path.Combine(TestDirectoryFullPath, VesselId, WorkspaceName);
                }
                // If TryFindDirectory found nothing, it returned an empty string and the paths
                // stay as they were, so this check fails the test.
                if (!Directory.Exists(WorkspaceFullPath))
                    Assert.Fail("Test data not found. " + WorkspaceFullPath);
            }
            // The workspace file must sit inside the workspace folder and be named after it, e.g.
            // WS\WS.nhx.
            var workspace = Path.Combine(WorkspaceFullPath, WorkspaceName + ".nhx");
            Workspace = new WorkspaceTestFacade(workspace);

            // Blocks until the task models are loaded; a faulted load surfaces here as an
            // exception. Later reads of LoadTaskModelsTask.Result in the run helpers then return
            // at once.
            Workspace.RuleCalculationsInprocService.LoadTaskModelsTask.Wait();
        }

        #endregion

        /// <summary>
        /// Walks from start up through each parent folder and returns the full path of the first
        /// child folder named dir. It returns an empty string once the root has been passed.
        /// Example: starting at C:\a\b\bin, it checks bin, b, a and C:\ in that order.
        /// </summary>
        private string TryFindDirectory(string dir, string start)
        {
            var directory = new DirectoryInfo(start);
            do
            {
                // dir is used as a search pattern. A plain name matches at most one folder, and a
                // pattern that matches several folders counts as no match at that level.
                var firstOrDefault = directory.GetDirectories(dir);
                if (firstOrDefault.Length == 1)
                {
                    Console.WriteLine("Found test data at: " + firstOrDefault[0].FullName);
                    return firstOrDefault[0].FullName;
                }

                directory = directory.Parent;
            } while (directory != null);
            // TestSetup treats the empty string as not found and keeps its earlier paths.
            return string.Empty;
        }

        /// <summary>
        /// Run all queued checkAcis tasks.
        /// This should be private, don't make any tests rely on public methods, it is too easy to change them.
        /// </summary>
        public void CheckAcis()
        {
            GeometryAsyncService.Service.AddAndAwaitCheckAcisTask();
        }

        /// <summary>
        /// Called once per test class after all tests are run, always called, even if calls to TestSetUp or test fails
        /// </summary>
        [OneTimeTearDown]
        public void TestFixtureTearDown()
        {
            // The workspace is closed first; then the geometry background services are terminated
            // and their static references cleared.
            ServiceContainer.Current.Resolve<IWorkspaceService>().Close();

            if (GeometryAsyncService.Service != null)
            {
                // Make sure all background geometry tasks are done
                GeometryAsyncService.Service.Terminate();
                // Clearing the static reference means later code in this AppDomain finds no
                // geometry service until a new one is assigned.
                GeometryAsyncService.Service = null;
            }

            (ServiceContainer.Current.Resolve<IGlobalGeometryAndRoomsService>() as GlobalGeometryAndRoomsService)?.Terminate();
            // Set to null whether or not the resolved service was a GlobalGeometryAndRoomsService
            // that could be terminated.
            GlobalGeometryAndRoomsService.Service = null;

            // Copy all newly generated cspart-files to actual results
            if (CspartFilesToBeCopied)
            {
                // A failure while copying is only logged, so it cannot stop the folder cleanup
                // below.
                try
                {
                    Console.WriteLine("Copy .cspart files to actual folder.");
                    CopyCspartFiles();
                }
                catch (Exception e)
                {
                    Console.WriteLine("Fail to copy .cspart files to actual folder. " + e.Message);
                }
            }

            // Clean up temporary unzipped or copied data.
            string setting = Environment.GetEnvironmentVariable("KeepRuleRegressionTestsActualFiles");
            // Folders are deleted when the variable is unset, blank, or "false" in any casing. Any
            // other value, such as "true", keeps them for inspection.
            if (String.IsNullOrWhiteSpace(setting) || setting.ToLower() == "false")
            {
                foreach (var f in FoldersToDeleteWhenDone)
                {
                    try
                    {
                        Console.WriteLine($"Delete temporary folder '{f}'.");
                        // Recursive delete. A failure on one folder is logged, and the loop goes
                        // on with the rest.
                        Directory.Delete(f, true);
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine($"Fail to delete temporary folder '{f}'. {e.Message}");
                    }
                }
            }

            // Emptied so a later teardown on the same instance does not try to delete these
            // folders again.
            FoldersToDeleteWhenDone.Clear();
        }

        /// <summary>
        /// Create a new instance of the test in the specified AppDomain 
        /// </summary>
        /// <param name="appDomain">The name of the AppDomain to run the test in</param>
        /// <param name="domain">The appDomain object (needed to unload appdomain) Pass the variable here with the same value
        /// every time so that the AppDomain can be unloaded straights away when a new one needed to be created for a new test</param>
        /// <param name="testTypeName">The type of the Test, with namespace qualifiers</param>
        /// <returns></returns>
        public static RulebaseRegressionTest NewClientInAppDomain(string appDomain, ref AppDomain domain, string testTypeName)
        {
            // Unloading the previous domain first releases the last test's assemblies and static
            // state before a new domain is created. domain is then overwritten, so the caller's
            // variable always holds the domain to unload next time.
            if (domain != null)
                AppDomain.Unload(domain);

            var assembly = Assembly.GetAssembly(typeof(RulebaseRegressionTest));
            domain = CreateNewAppDomain(appDomain, assembly);
            // testTypeName must name a type in this assembly that derives from
            // RulebaseRegressionTest, or the cast throws. The returned object is a proxy to the
            // instance living in the new domain.
            var item = (RulebaseRegressionTest)domain.CreateInstanceAndUnwrap(assembly.FullName, testTypeName);
            return item;
        }

        public static AppDomain CreateNewAppDomain(string appDomainName, Assembly assembly)
        {
            // Setting ApplicationBase to the test assembly's folder lets the new domain load this
            // assembly and its dependencies from there.
            AppDomainSetup info = new AppDomainSetup {ApplicationBase = Path.GetDirectoryName(assembly.Location)};
            // Relative to ApplicationBase, so assemblies in <assembly folder>\RuleBase\Bin are
            // probed as well.
            info.PrivateBinPath = @"RuleBase\Bin";
            AppDomain remoteDomain = AppDomain.CreateDomain(appDomainName, null, info);
            remoteDomain.GetLifetimeService(); //This seems to be needed to make the AppDomain inherit AppDomain.RemotingConfiguration
            return remoteDomain;
        }

        /// <summary>
        /// Redirects Console output in the AppDomain this instance lives in. Text written by the
        /// tests and by the code they call ends up in the buffer the caller supplied.
        /// </summary>
        public void SetConsoleOut(ClientTextBuffer buffer)
        {
            _consoleOutBuffer.ClientBuffer = buffer;
            Console.SetOut(_consoleOutBuffer);
        }

        /// <summary>
        /// Defaults: structuralPartId equals the part name, and the result file is compressed
        /// before comparison.
        /// </summary>
        protected void RunCalculationTest(string structuralPartName, params CalcBaseRuleServiceWithCommonProperties[] calculations)
        {
            RunCalculationTest(structuralPartName, structuralPartName, true, calculations);
        }

        /// <summary>
        /// Same defaults, but the caller chooses whether the result is compressed.
        /// </summary>
        protected void RunCalculationTest(string structuralPartName, bool iCompress, params CalcBaseRuleServiceWithCommonProperties[] calculations)
        {
            RunCalculationTest(structuralPartName, structuralPartName, iCompress, calculations);
        }

        /// <summary>
        /// Takes a separate id, which MakeBaselineAt passes on when it strips part-specific data
        /// from a mismatching result.
        /// </summary>
        protected void RunCalculationTest(string structuralPartName, string structuralPartId, params CalcBaseRuleServiceWithCommonProperties[] calculations)
        {
            RunCalculationTest(structuralPartName, structuralPartId, true, calculations);
        }

        /// <summary>
        /// Compares only the capacity model built for the part. The model is saved as XML under
        /// Actual and compared node by node with the Baselines XML of the same name. Afterwards the
        /// temporary slots and end connections it refers to are checked and dumped.
        /// </summary>
        protected void RunCapacityModelTests(string structuralPartName,params CalcBaseRuleServiceWithCommonProperties[] calculations)
        {
            var part = Workspace.GetStructuralPart(structuralPartName, calculations);
            var csp = part as CrossSectionPart;
            Assert.IsNotNull(csp);

            Workspace.TestStructuralPart(part, VesselId, structuralPartName);

            Workspace.RuleCalculationsInprocService.ShipWrapper.UpdateFromWorkspace();

            SetAnalysesProperties(csp, calculations);
            var capacityModel = Workspace.RuleCalculationsInprocService.RunCrossSectionAnalysesJob_CapacityModelOnly(csp);


            // fileName is the concatenated result-file name without extension and later names the
            // connections dump. This call also deletes any old actual XML.
            string capacityModelActualPath = GetActualCapacityModelPath(calculations, out var fileName);
            var capacityModelBaselinePath = this.GetBaselineCapacityModelPath(calculations);

            capacityModel.SaveAsPWX(capacityModelActualPath);

            TestUtilities.QueuedConsole.WriteLine("Start testing " + capacityModelActualPath);

            XmlDocument baselineDoc = new XmlDocument();
            XmlDocument actualDoc = new XmlDocument();
            baselineDoc.Load(capacityModelBaselinePath);
            actualDoc.Load(capacityModelActualPath);

            // Passed to the comparison as the node names to leave out.
            HashSet<string> ignorables = new HashSet<string> { "VersionInfo" };

            // Differences are queued on QueuedConsole, which is flushed before the assertion so
            // the details appear even when it fails.
            var same = XmlTest.AreEqualChildNodes(baselineDoc, actualDoc, capacityModelBaselinePath, false, ignorables);
            TestUtilities.QueuedConsole.WriteAll();
            Assert.AreEqual(true, same, "Xml files equal");
            TestUtilities.QueuedConsole.WriteAll("Finished testing " + capacityModelActualPath);

            // Reached only when the XML matched, because a failed assertion throws; a mismatching
            // actual file stays for inspection.
            if (File.Exists(capacityModelActualPath))
            {
                File.Delete(capacityModelActualPath);
            }

            // Only the first analysis object is checked; the test fails if it is missing or is not
            // a PrCrossSection.
            var prCrossSection = capacityModel.AnalysisObjects.FirstOrDefault() as PrCrossSection;
            Assert.IsNotNull(prCrossSection, "prCrossSection != null");

            TestConverted3DModelConnections(prCrossSection, WorkspaceFullPath, fileName);
        }

        /// <summary>
        /// Handles every stiffener end in the capacity model that refers to a slot or end
        /// connection, meaning ids other than -1 and 0. It asserts the row exists in the capacity
        /// model's own ship data but not in the workspace ship data. Those rows are then written to
        /// a dump file named &lt;fileName&gt;_Connections.
        /// </summary>
        private static void TestConverted3DModelConnections(PrCrossSection capacityModel, string path, string fileName)
        {
            var emeciConnections = GetConnections(capacityModel.CrossSection);

            var shipData = ShipData.CurrentInstance();
            Assert.IsNotNull(shipData, "shipData != null");
            var shipDataDS = shipData.CsisShipData.DataSet;
            var cModelShipDataDS = capacityModel.CSISShip.ShipData.DataSet;
            var connDump = new StringBuilder();

            foreach (var emeciConnection in emeciConnections)
            {
                // Check temporary Cslot.
                if (emeciConnection.RefIdToCSlot != -1 && emeciConnection.RefIdToCSlot != 0)
                {
                    var cslot = cModelShipDataDS.CSlots.FindBymIdNo(emeciConnection.RefIdToCSlot);
                    Assert.IsNotNull(cslot, "Temporary slot: " + emeciConnection.RefIdToCSlot);
                    Assert.IsNull(shipDataDS.CSlots.FindBymIdNo(emeciConnection.RefIdToCSlot), "Slot data set row in workspace: " + emeciConnection.RefIdToCSlot);

                    // Rows are appended in stiffener order, aft end before forward end, so the
                    // dump follows the order of panels and stiffeners in the model.
                    connDump.AppendLine(cslot.Stringify());
                }

                // check temporary Cendconnection
                if (emeciConnection.RefIdToCEndConnections != -1 && emeciConnection.RefIdToCEndConnections != 0)
                {
                    var endConnection = cModelShipDataDS.CEndConnections.FindBymId(emeciConnection.RefIdToCEndConnections);
                    Assert.IsNotNull(endConnection, "Temporary end connection: " + emeciConnection.RefIdToCEndConnections);
                    Assert.IsNull(shipDataDS.CEndConnections.FindBymId(emeciConnection.RefIdToCEndConnections), "End connection data row in workspace: " + emeciConnection.RefIdToCEndConnections);

                    connDump.AppendLine(endConnection.Stringify());
                }
            }

            // All collected rows are handed to the dump scope in one call, and the scope is
            // disposed right after.
            using (var dumpScope = InitDumpFileScope(path, fileName + "_Connections"))
            {
                dumpScope.Dump(connDump.ToString());
            }
        }

        /// <summary>
        /// Collects two entries per stiffener across all panels, aft end first. A model with two
        /// panels of three stiffeners each yields six entries.
        /// </summary>
        private static List<MEndConnection> GetConnections(MCrossSection capacityModel)
        {
            var result = new List<MEndConnection>();
            foreach (var emeciStiffener in capacityModel.Panels.SelectMany(p => p.Stiffeners))
            {
                result.Add(emeciStiffener.EndConnectionAft);
                result.Add(emeciStiffener.EndConnectionFwd);
            }

            return result;
        }

        /// <summary>
        /// When testFolderName is an absolute path, Path.Combine returns it unchanged, so
        /// TryFindTestDataPath then receives testFolderName itself.
        /// </summary>
        private static TestDumpFileScope InitDumpFileScope(string testFolderName, string testFileName)
        {
            return new TestDumpFileScope(WorkspaceTestUtilities.TryFindTestDataPath(Path.Combine("MT_ConceptModels\\GlobalModels", testFolderName)), testFileName);
        }

        /// <summary>
        /// Replaces the part's analyses with ones built from calculations, the same way
        /// RunCalculations does, so the capacity model reflects exactly these calculations.
        /// </summary>
        private static void SetAnalysesProperties(CrossSectionPart part, CalcBaseRuleServiceWithCommonProperties[] calculations)
        {
            var structuralObject = part.CrossSectionStructuralObject;
            ClearAnalyses(structuralObject);
            var analyses = CrossSectionAnalysesFactory.Build(calculations).ToArray();

            using (new InitializationScope(false))
            {
                // ClearAnalyses has already reset the old entries' jobs and calculations. Both
                // their removal and the new additions happen inside the same InitializationScope.
                structuralObject.Analyses.Clear();
                foreach (var a in analyses)
                {
                    structuralObject.Analyses.Add(a);
                }
            }
        }

        /// <summary>
        /// Core regression run: computes the result paths and runs the analyses with file storage,
        /// compressing the output if asked. It then compares the result with the baseline HDF5
        /// file. On a mismatch it prepares the actual file before failing. Memory use before and
        /// after is logged.
        /// </summary>
        protected void RunCalculationTest(string structuralPartName, string structuralPartId, bool iCompress, params CalcBaseRuleServiceWithCommonProperties[] calculations)
        {
            // Forces a collection first so the figure is comparable. Integer division truncates:
            // 2,345,678,901 bytes logs as 2345 MB.
            var initialMemory = GC.GetTotalMemory(true) / 1000 / 1000; //in MBytes

            string actualResultsPath = GetActualResultsPath(calculations);
            string baselinePath = GetBaselinePath(calculations, out string baselineName);
            string actualResultsPathToCompare = actualResultsPath;
            // With compression, the calculation writes ...\X.h5.uncompress.h5. Compress then
            // receives both paths, and the comparison and cleanup use X.h5.
            if (iCompress)
            {
                actualResultsPathToCompare = actualResultsPath + ".uncompress.h5";
            }

            CrossSectionPart part = null;
            Console.WriteLine("+------------- Calculation of ----------------");
            Console.WriteLine("|");
            Console.WriteLine("|");
            Console.WriteLine("|         " + structuralPartName);
            Console.WriteLine("|         " + structuralPartId);
            Console.WriteLine("|");
            Console.WriteLine("|");
            Console.WriteLine("+----------------------------------------------");
            RunCalculations(calculations, structuralPartName, actualResultsPathToCompare, false, ref part);

            // Checks for the file the calculation was told to write, so a storage that wrote
            // nothing fails here before any comparison.
            Assert.IsTrue(File.Exists(actualResultsPathToCompare));
            Console.WriteLine($"Output of comparison with {baselineName}:");
            if (iCompress)
            {
                Common.Compress(actualResultsPath, actualResultsPathToCompare);
            }
            // The option string goes to Common.AreSame unchanged; the bulkhead runs use the same
            // string.
            var same = Common.AreSame(baselinePath, actualResultsPath, "-N -r -c -p 0.00001 -d 0.00001");

            // Create new baseline for sucessfull calculation but not same as baseline (basically the code is ok but not the baseline)
            if (!same)            
            {
                // The mismatching actual file is edited in place, removing summary, message,
                // metadata and part-specific pressure and rule-message data. Nothing is copied to
                // Baselines here.
                MakeBaselineAt(actualResultsPath, structuralPartId);
            }

            Assert.IsTrue(same, $"Actual and baseline ({baselineName}) results are not the same.");

            // Clean up
            string environmentVariable = Environment.GetEnvironmentVariable("KeepRuleRegressionTestsActualFiles");
            // Runs only after the assertion passed, so a failing result file always remains. If
            // KeepRuleRegressionTestsActualFiles holds anything but blank or "false", passing
            // results are kept too.
            if (String.IsNullOrWhiteSpace(environmentVariable) || environmentVariable.ToLower() == "false")
            {
                if (File.Exists(actualResultsPath))
                {
                    File.Delete(actualResultsPath);
                }
            }

            // Forced collection again; the change can be negative when the run freed more than it
            // kept.
            var finalMemory = GC.GetTotalMemory(true) / 1000 / 1000; //in MBytes
            Console.WriteLine("initialMemory: " + initialMemory + "MByte finalMemory: " + finalMemory + "MByte");
            Console.WriteLine("Memory change: " + (finalMemory - initialMemory) + "MByte (" + VesselId + ")");
        }

        /// <summary>
        /// Uses the in-memory branch of RunCalculations, so no result file is compared. The loaded
        /// part is handed back through the out parameter.
        /// </summary>
        protected void RunCalculation(string structuralPartName, string structuralPartId, out CrossSectionPart part, params CalcBaseRuleServiceWithCommonProperties[] calculations)
        {
            string actualResultsPath = GetActualResultsPath(calculations);
            part = null;
            RunCalculations(calculations, structuralPartName, actualResultsPath, true, ref part);
        }

        /// <summary>
        /// The "Libraries" component must be registered exactly once, or Single throws. It is
        /// initialised with the service container and a session before the workspace's single
        /// Libraries child is read.
        /// </summary>
        protected void LoadProfileLibrary()
        {
            Console.WriteLine("Start loading profile library");

            var pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
            Assert.IsNotNull(pluginService);

            var clc = pluginService.Categories.SelectMany(c => c.ComponentTypes).Single(c => c.Name == "Libraries").Component;
            clc.Initialize(ServiceContainer.Current);
            clc.InitializeSession();

            var libraryConcept = PluginWorkspace.CurrentInstance().Children.OfType<Libraries>().Single();
            Assert.IsNotNull(libraryConcept, "libraryConcept is null");

            var profiles = libraryConcept.GetAllProfiles();
            Assert.IsNotNull(profiles, "profiles is null");
            // The test fails if the library loaded without any profiles.
            Assert.Greater(profiles.Count, 0, "Profile library doesn't contain any profiles");

            Console.WriteLine("Finished loading profile library");
        }

        protected void ClearProfileLibrary()
        {
            var pluginService = ServiceContainer.Current.Resolve<IPluginService>() as PluginService;
            Assert.IsNotNull(pluginService);

            // Looks up the same component as LoadProfileLibrary; Clear is called only when it is a
            // LibrariesPlugin.
            var clc = pluginService.Categories.SelectMany(c => c.ComponentTypes).Single(c => c.Name == "Libraries").Component;
            (clc as LibrariesPlugin)?.Clear();
        }

        /// <summary>
        /// Runs the scantlings update on part with the six increase/decrease switches and saves the
        /// whole workspace into TempWS. It then compares each .cspart file in Baselines with the
        /// file of the same name under TempWS\CrossSectionParts.
        /// </summary>
        protected void RunUpdateScantlingsTest(CrossSectionPart part, bool increasePlates, bool decreasePlates, bool increaseStiff, bool decreaseStiff, bool increaseTrvStiff, bool decreaseTrvStiff)
        {
            var storageService = ServiceContainer.Current.Resolve<IPluginStorageService>();
            var workspace = PluginWorkspace.CurrentInstance();
            string clientRoot = storageService.ClientRoot;
            string serverRoot = storageService.ServerRoot;
            string projectPath = workspace.WorkspaceRoot;
            // Computed from the workspace root before that root is redirected to TempWS below, so
            // baselines still come from the original workspace.
            string baselinesPath = Path.Combine(workspace.WorkspaceRoot, "Baselines");
            var actualCSPartsPath = Path.Combine(TempWSFullPath, "CrossSectionParts");
            string errorMsg = string.Empty;

            // Added before the existence check, so TempWS is deleted at teardown even when this
            // test stops early.
            FoldersToDeleteWhenDone.Add(TempWSFullPath);
            try
            {
                // Assert.Fail throws here. The catch below turns that into errorMsg, and the
                // finally fails the test with it after the roots are restored.
                if (Directory.Exists(TempWSFullPath))
                {
                    Assert.Fail("Test canceled, please delete " + TempWSFullPath + " and restart test.");
                }
                // Remove old cspart files
                foreach (string filename in Directory.GetFiles(Path.Combine(workspace.WorkspaceRoot, @"Actual"), "*.cspart"))
                    File.Delete(filename);

                Console.WriteLine("Start updating scantlings");

                //Make sure commands are created
                CrossSectionCommands.Current = new CrossSectionCommands();
                // errorMsg holds a fallback text while the update runs and is cleared only once
                // the update has finished.
                errorMsg = @"Error updating scantlings";
                // The six flags are passed in the same order as this method's parameters. Wait
                // blocks until the update task ends and rethrows a failure wrapped in an
                // AggregateException.
                UpdateScantlingsCommand
                    .UpdateScantlingsAndWait(part, increasePlates, decreasePlates, increaseStiff, decreaseStiff, increaseTrvStiff, decreaseTrvStiff)
                    .Wait();
                errorMsg = string.Empty;

                Console.WriteLine("Finished updating scantlings");

                //since the pluginStorage is singleton we must first set the
                // client and server to the correct roots.

                storageService.ClientRoot = TempWSFullPath;
                storageService.ServerRoot = TempWSFullPath;
                workspace.RelativePath = string.Empty;
                workspace.RelativeVesselPath = string.Empty;
                // With the relative paths emptied and the root changed, Save writes the workspace
                // files under TempWS.
                workspace.WorkspaceRoot = TempWSFullPath;

                //save the modifed cspart files by updating scantlings to a temporary
                //folder which can then later be moved to the actual folder.
                workspace.Save(forceSaveUnchanged: true);

            }
            catch (Exception e)
            {
                // Any exception, including assertion exceptions raised above, is reduced to its
                // message.
                errorMsg = e.Message;
            }
            finally
            {
                // Restore path to work with Baseline
                storageService.ClientRoot = clientRoot;
                storageService.ServerRoot = serverRoot;

                // The roots are already restored at this point; a recorded error fails the test,
                // and no comparison runs.
                if (!string.IsNullOrEmpty(errorMsg))
                {
                    // UpdateScantlings failed so we know that it hasn't generated newly cspart files to the temporary
                    // folder which we can now compare against the baseline files.
                    Assert.Fail(errorMsg);
                }
            }

            // No failure so UpdateScantlings have generated cspart files to temporary folder
            // Compare the newly generated cspart files to the Baseline
            CspartFilesToBeCopied = true;
            // At least one baseline .cspart file must exist.
            var baselineFiles = Directory.GetFiles(baselinesPath, "*.cspart");
            Assert.IsTrue(baselineFiles != null && baselineFiles.Length != 0, "Found no baseline file");
            foreach (var baselinePath in baselineFiles)
            {
                TestUtilities.QueuedConsole.WriteLine("Start testing " + baselinePath);
                XmlDocument baselineDoc = new XmlDocument();
                XmlDocument actualDoc = new XmlDocument();
                string baseline = baselinePath;
                // Maps each baseline to its generated file by swapping the folder prefix:
                // Baselines\Hold1.cspart becomes TempWS\CrossSectionParts\Hold1.cspart. If the
                // generated file is missing, Load throws.
                string actual = baselinePath.Replace(baselinesPath, actualCSPartsPath);

                baselineDoc.Load(baseline);
                actualDoc.Load(actual);
                var same = XmlTest.AreEqualChildNodes(baselineDoc, actualDoc, baseline);
                TestUtilities.QueuedConsole.WriteAll();
                Assert.IsTrue(same, $"Actual and baseline ({baseline}) results are not the same.");
                TestUtilities.QueuedConsole.WriteAll("Finished testing " + baselinePath);
            }

            // Reached only when every file matched. A failed assertion leaves the flag true, so
            // teardown copies the generated files into Actual.
            CspartFilesToBeCopied = false;
        }

        /// <summary>
        /// Unlike RunCalculationTest, the bulkhead variant defaults to no compression.
        /// </summary>
        protected void RunCalculationTestTBHD(string structuralPartName, string structuralPartId, params CalcBaseRuleServiceWithCommonProperties[] calculations)
        {
            RunCalculationTestTBHD(structuralPartName, structuralPartId, false, calculations);
        }

        protected void RunCalculationTestTBHD(string structuralPartName, string structuralPartId, bool iCompress, params CalcBaseRuleServiceWithCommonProperties[] calculations)
        {
            // Passing false forces no collection, so unlike RunCalculationTest these figures
            // include garbage not yet collected.
            var initialMemory = GC.GetTotalMemory(false) / 1000 / 1000; //in MBytes

            var actualResultsPath = GetActualResultsPath(calculations);
            string baselineName = string.Empty;
            string baselinePath = GetBaselinePath(calculations, out baselineName);
            var actualResultsPathToCompare = actualResultsPath;

            if (iCompress)
            {
                actualResultsPathToCompare = actualResultsPath + ".uncompress.h5";
            }

            // From here it follows RunCalculationTest. It compresses if asked and compares with
            // the baseline. On a mismatch it prepares the actual file and fails. The actual file
            // is deleted only after success.
            RunCalculationsTBHD(calculations, structuralPartName, actualResultsPathToCompare);
            Assert.IsTrue(File.Exists(actualResultsPathToCompare));
            Console.WriteLine("Output of comparison with " + baselineName + ":");
            if (iCompress)
            {
                Common.Compress(actualResultsPath, actualResultsPathToCompare);
            }
            var same = Common.AreSame(baselinePath, actualResultsPath, "-N -r -c -p 0.00001 -d 0.00001");

            //Create new baseline for sucessfull calculation but not same as baseline (basically the code is ok but not the baseline)
            if (!same)
            {
                MakeBaselineAt(actualResultsPath, structuralPartId);
            }

            Assert.IsTrue(same, $"Actual and baseline ({baselineName}) results are not the same.");

            // Clean up
            string environmentVariable = Environment.GetEnvironmentVariable("KeepRuleRegressionTestsActualFiles");
            if (String.IsNullOrWhiteSpace(environmentVariable) || environmentVariable.ToLower() == "false")
            {
                if (File.Exists(actualResultsPath))
                {
                    File.Delete(actualResultsPath);
                }
            }
            var finalMemory = GC.GetTotalMemory(false) / 1000 / 1000; //in MBytes
            Console.WriteLine("initialMemory: " + initialMemory + "MByte finalMemory: " + finalMemory + "MByte");
            Console.WriteLine("Memory change: " + (finalMemory - initialMemory) + "MByte (" + VesselId + ")");
        }

        /// <summary>
        /// Shared by the cross-section runs. It loads and checks the part unless the caller already
        /// passed one, then replaces the part's analyses with ones built from calculations. It runs
        /// them and afterwards clears cached results from the capacity models.
        /// </summary>
        private void RunCalculations(CalcBaseRuleServiceWithCommonProperties[] calculations, string structuralPartName, string actualResultsPath, bool inMemoryStorage, ref CrossSectionPart part)
        {
            // A non-null part is reused as is, skipping the lookup and the TestStructuralPart
            // check.
            if (part == null)
            {
                var structuralPart = Workspace.GetStructuralPart(structuralPartName, calculations);
                part = structuralPart as CrossSectionPart;
                Assert.IsNotNull(part);

                Workspace.TestStructuralPart(structuralPart, VesselId, structuralPartName);
            }

            var structuralObject = part.CrossSectionStructuralObject;
            Assert.IsNotNull(structuralObject, $"StructuralPart {structuralPartName} has no StructuralObject.");

            ClearAnalyses(structuralObject);
            var analyses = CrossSectionAnalysesFactory.Build(calculations).ToArray();

            using (new InitializationScope(false))
            {
                structuralObject.Analyses.Clear();
                foreach (var a in analyses)
                {
                    structuralObject.Analyses.Add(a);
                }
            }

            //Just make sure NHA memory not loaded
            var csisFileResultsFacade = CsisFileResultsFacade.GetInstance();

            Workspace.RuleCalculationsInprocService.CheckRuleExecutions = true;
            // Result blocks until the load task finishes; the test fails if the task reports
            // false.
            Assert.IsTrue(Workspace.RuleCalculationsInprocService.LoadTaskModelsTask.Result, "Fail to load task models");
            var runAnalysesCommand = new RunAnalysesCommand(Workspace.RuleCalculationsInprocService);
            // CanExecute is checked first, so a part the command would reject fails with this
            // message instead of inside the job.
            Assert.IsTrue(runAnalysesCommand.CanExecute(part), "Can't execute RunCrossSectionAnalysesCommand");
            // Check if it should be saved to IN-Memory Storage
            if (inMemoryStorage)
            {
                // The in-memory case passes a null storage factory. The file case passes a factory
                // that creates ResultDBStorage on actualResultsPath when the job invokes it.
                Workspace.RuleCalculationsInprocService.RunCrossSectionAnalysesJobs(part, null, false, null).Wait();
            }
            else
            {
                Workspace.RuleCalculationsInprocService.RunCrossSectionAnalysesJobs(part, () => new ResultDBStorage(actualResultsPath), false, null).Wait();
            }

            foreach (var analysis in analyses)
            {
                // A direct cast: a capacity model of another type throws, while a null one is
                // skipped.
                var emeciModel = (CrossSectionWrapper)analysis.CapacityModel;
                if (emeciModel != null)
                {
                    // Results held by each PrCrossSection of the capacity model are cleared once
                    // the job has run.
                    foreach (var prCrossSection in emeciModel.CrossSection.AnalysisObjects.OfType<PrCrossSection>())
                    {
                        prCrossSection.ClearResults();
                    }
                }
            }

            // Each element of analyses is enumerated as a collection, and every item in it must
            // have ended as Successful or Failed; any other status fails the test.
            Assert.IsTrue(analyses.All(analyses => analyses.AsEnumerable().All(analysis => analysis.AnalysisStatus == AnalysisStatusEnum.Successful || analysis.AnalysisStatus == AnalysisStatusEnum.Failed)), "All analyses are successful.");

            csisFileResultsFacade?.Dispose();
        }

        /// <summary>
        /// Bulkhead counterpart of RunCalculations. It always looks the part up and builds analyses
        /// with TransverseBulkheadAnalysesFactory. CanExecute is checked on the analyses rather
        /// than the part, and results always go to ResultDBStorage on actualResultsPath.
        /// </summary>
        private void RunCalculationsTBHD(CalcBaseRuleServiceWithCommonProperties[] calculations, string structuralPartName, string actualResultsPath)
        {
            var structuralPart = Workspace.GetTrvBhdPart(structuralPartName);
            var transverseBulkheadPart = structuralPart as TransverseBulkheadPart;
            Assert.IsNotNull(transverseBulkheadPart);
            Workspace.TestStructuralPart(structuralPart, VesselId, structuralPartName);
            // The analyses run on the bulkhead part's cross-section structural object.
            var structuralObject = transverseBulkheadPart.CrossSectionStructuralObject;

            Assert.IsNotNull(structuralObject, $"StructuralPart {structuralPartName} has no StructuralObject.");

            ClearAnalyses(structuralObject);
            var analyses = TransverseBulkheadAnalysesFactory.Build(calculations).ToArray();

            using (new InitializationScope(false))
            {
                structuralObject.Analyses.Clear();
                foreach (var a in analyses)
                {
                    structuralObject.Analyses.Add(a);
                }
            }

            //Just make sure NHA memory not loaded
            var csisFileResultsFacade = CsisFileResultsFacade.GetInstance();

            Workspace.RuleCalculationsInprocService.CheckRuleExecutions = true;
            Assert.IsTrue(Workspace.RuleCalculationsInprocService.LoadTaskModelsTask.Result, "Fail to load task models");
            var runAnalysesCommand = new RunAnalysesCommand(Workspace.RuleCalculationsInprocService);
            Assert.IsTrue(runAnalysesCommand.CanExecute(analyses), "Can't execute RunTransverseBulkheadAnalysesCommand");
            Workspace.RuleCalculationsInprocService.RunTransverseBulkheadAnalysesJobs(transverseBulkheadPart, () => new ResultDBStorage(actualResultsPath), false, null).Wait();
            Assert.IsTrue(analyses.All(analyses => analyses.AsEnumerable().All(analysis => analysis.AnalysisStatus == AnalysisStatusEnum.Successful || analysis.AnalysisStatus == AnalysisStatusEnum.Failed)), "All analyses are successful.");

            csisFileResultsFacade?.Dispose();
        }

        /// <summary>
        /// Resets the analyses job and every cross-section and bulkhead analysis on the object
        /// before the caller replaces the list. Entries of other types are left untouched.
        /// </summary>
        private static void ClearAnalyses(StructuralObject structuralObject)
        {
            structuralObject.AnalysesJob.Clear(true);
            foreach (var analysis in structuralObject.Analyses.OfType<CrossSectionAnalyses>())
            {
                analysis.ClearCalculation(true);
            }
            foreach (var analysis in structuralObject.Analyses.OfType<TransverseBulkheadAnalyses>())
            {
                analysis.ClearCalculation(true);
            }
        }

        private string GetBaselinePath(CalcBaseRuleServiceWithCommonProperties[] calculations, out string baselineName)
        {
            // Concatenates the part of each ResultFile before its first dot, in array order.
            // ResultFile values Strength.h5 and Buckling.res.h5 give StrengthBuckling.h5; a name
            // without a dot is used whole.
            baselineName = $"{String.Concat(calculations.Select(c => c.ResultFile.Split('.').First()))}.h5";
            return new FileInfo(Path.Combine(WorkspaceFullPath, "Baselines", baselineName)).FullName;
        }

        /// <summary>
        /// Same name rule as GetBaselinePath, placed under Actual; the folder is created if needed.
        /// </summary>
        private string GetActualResultsPath(CalcBaseRuleServiceWithCommonProperties[] calculations)
        {
            string fileName = $"{String.Concat(calculations.Select(c => c.ResultFile.Split('.').First()))}.h5";
            var actualPath = new FileInfo(Path.Combine(WorkspaceFullPath, "Actual", fileName));
            Assert.IsNotNull(actualPath.Directory);
            if (actualPath.Directory.Exists == false)
                actualPath.Directory.Create();
            // Deleting an earlier result means the comparison can only read a file written by this
            // run.
            if (actualPath.Exists)
                actualPath.Delete();
            return actualPath.FullName;
        }

        /// <summary>
        /// The filename will be the concatenated ResultFile fields of the calculations without the extension,
        /// followed by .xml
        /// </summary>
        private string GetBaselineCapacityModelPath(CalcBaseRuleServiceWithCommonProperties[] calculations)
        {
            string fileName = $"{String.Concat(calculations.Select(c => c.ResultFile.Split('.').First()))}.xml";
            return new FileInfo(Path.Combine(WorkspaceFullPath, "Baselines", fileName)).FullName;
        }

        /// <summary>
        /// The filename will be the concatenated ResultFile fields of the calculations without the extension,
        /// followed by .xml
        /// </summary>
        private string GetActualCapacityModelPath(CalcBaseRuleServiceWithCommonProperties[] calculations, out string fileNameWithoutExtension)
        {
            fileNameWithoutExtension = $"{String.Concat(calculations.Select(c => c.ResultFile.Split('.').First()))}";
            string fileName = fileNameWithoutExtension + ".xml";
            var actualPath = new FileInfo(Path.Combine(WorkspaceFullPath, "Actual", fileName));
            Assert.IsNotNull(actualPath.Directory);
            if (actualPath.Directory.Exists == false)
                actualPath.Directory.Create();
            if (actualPath.Exists)
                actualPath.Delete();
            return actualPath.FullName;
        }
        #region Helpers
        /// <summary>
        /// Edits the actual result file in place; the five removals run in this fixed order on the
        /// same path.
        /// </summary>
        private static void MakeBaselineAt(string actualResultsPath, string structuralPartId)
        {
            Common.RemoveSummaryAndExecutedRules(actualResultsPath);
            Common.RemoveMessages(actualResultsPath);
            Common.RemoveMetadata(actualResultsPath);
            Common.RemoveEppPressureData(actualResultsPath, structuralPartId);
            Common.RemoveRuleCalculationMessages(actualResultsPath, structuralPartId);
        }

        /// <summary>
        /// Copies every file from sourceDirName to destDirName, creating the target if needed. It
        /// recurses into subfolders when copySubDirs is true. Existing files are overwritten unless
        /// overwrite is false.
        /// </summary>
        private static void DirectoryCopy(string sourceDirName, string destDirName, bool copySubDirs, bool overwrite = true)
        {
            var dir = new DirectoryInfo(sourceDirName);

            if (!dir.Exists)
                throw new DirectoryNotFoundException("Source directory does not exist or could not be found: " + sourceDirName);

            // The subfolder list is read before the target is created, so a target inside the
            // source is not copied into itself.
            var dirs = dir.GetDirectories();

            if(!Directory.Exists(destDirName)) 
                Directory.CreateDirectory(destDirName);

            foreach (var file in dir.GetFiles())
            {
                var targetFilePath = Path.Combine(destDirName, file.Name);
                file.CopyTo(targetFilePath, overwrite);
            }

            if (copySubDirs)
            {
                foreach (var subdir in dirs)
                {
                    var newDestDirName = Path.Combine(destDirName, subdir.Name);
                    DirectoryCopy(subdir.FullName, newDestDirName, copySubDirs, overwrite);
                }
            }
        }

        private void CopyCspartFiles()
        {
            // Copy newly generated cspart files that match baselined names to the actual folder.
            string baselinesPath = Path.Combine(WorkspaceFullPath, "Baselines");
            string actualPath = Path.Combine(WorkspaceFullPath, "Actual");
            string tempCSPartsPath = Path.Combine(TempWSFullPath, "CrossSectionParts");
            foreach (string baselineFile in Directory.GetFiles(baselinesPath, "*.cspart"))
            {
                // Each baseline name is mapped into Actual and into TempWS\CrossSectionParts by
                // swapping the folder prefix. Baselines without a generated file are skipped.
                string actualFile = baselineFile.Replace(baselinesPath, actualPath);
                string generatedFile = baselineFile.Replace(baselinesPath, tempCSPartsPath);
                if (File.Exists(generatedFile))
                    File.Copy(generatedFile, actualFile, true);
            }
            // Reset so a later teardown on the same instance does not copy the files again.
            CspartFilesToBeCopied = false;
        }
        #endregion
    }
}
