/*
 * NUnit tests that copy a vessel's test data into a fixed temporary folder, load that ship, and
 * check that compartment edits made through EditCompartmentController's temporary compartment
 * table survive the write-back to the ship's data set. Init switches the thread to the invariant
 * culture and rebuilds the copy before each test. Dispose restores the culture and, when
 * oldVesselDir holds a path, deletes the ship directory and resets it. Each test points the vessel
 * id at the copied folder, loads the ship and its cross-section extents, and marks rows with a
 * value. It then calls UpdateOriginalTables and counts the rows that still carry that value.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Threading;

using NUnit.Framework;

using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisWinNEO;

namespace GALDALOR.Nauticus.Hull.CsisModel.Test.CsisCompWinControls
{
    [TestFixture]
    public class TestCompartmentData2
    {
        /// <summary>
        /// Set to 1 once Init has copied the vessel data and back to 0 in Dispose.
        /// </summary>
        private int step = 0;
        private const string vesselID = "08-7213 NEW";
        /// <summary>
        /// Root under which a folder named vesselID is rebuilt for every test; Dispose deletes the
        /// ship directory only when its path contains this string.
        /// </summary>
        private const string testVesselDir = @"C:\Documents\TmpVesselDir";
        /// <summary>
        /// Saved in Init and put back in Dispose.
        /// </summary>
        private CultureInfo orgCulture;
        private string oldVesselDir;

        [SetUp]
        public void Init()
        {
            // Saved before the change so Dispose can restore it; the invariant culture keeps
            // number formatting and parsing during the test independent of the machine's regional
            // settings.
            orgCulture = Thread.CurrentThread.CurrentCulture;

            System.Console.WriteLine("**** Change thread culture to '" + CultureInfo.InvariantCulture.DisplayName
                                     + "'.");
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            DirectoryInfo rootDir = new DirectoryInfo(Path.Combine(Environment.CurrentDirectory, @"TestData\MT_CsisModel"));
            // Test data is looked up relative to the working directory; if it is absent, setup
            // fails the test here.
            Assert.IsTrue(rootDir.Exists, "TestData does not exist. '" + rootDir.FullName + "'");

            DirectoryInfo[] vessels = rootDir.GetDirectories(vesselID, SearchOption.TopDirectoryOnly);
            // Exactly one matching folder is required; with none, only a message is printed and
            // step stays 0, so the test then runs without a fresh copy.
            if (vessels.Length == 1)
            {
                FileInfo[] vesselFiles = vessels[0].GetFiles();

                var root = new DirectoryInfo(testVesselDir);
                if (!root.Exists)
                {
                    root.Create();
                }

                // Create vessel folder in root folder
                DirectoryInfo vesselDir = new DirectoryInfo(Path.Combine(root.FullName, vesselID));
                if (vesselDir.Exists)
                {
                    // A leftover copy is removed recursively because FileInfo.CopyTo without
                    // overwrite throws if the target file already exists.
                    vesselDir.Delete(true);
                    System.Console.WriteLine("OBS: Vessel folder exist. Delete it!. '" + vesselDir.FullName + "'.");

                }
                vesselDir.Create();

                // Copy all files in vessel folder
                foreach (FileInfo file in vesselFiles)
                {
                    file.CopyTo(vesselDir.FullName + @"\" + file.Name);
                }

                // Copy all files and create all subdirs
                var vesselSubDirectories = vessels[0].GetDirectories();
                // Only one level of subdirectories is copied; files in deeper nested folders are
                // not.
                foreach (DirectoryInfo subDir in vesselSubDirectories)
                {
                    FileInfo[] subFiles = subDir.GetFiles();

                    var newSubDir = vesselDir.CreateSubdirectory(subDir.Name);
                    foreach (FileInfo file in subFiles)
                    {
                        file.CopyTo(newSubDir.FullName + @"\" + file.Name);
                    }
                }

                System.Console.WriteLine("--- Start of test class: " + this + " ---");
                System.Console.WriteLine("Set vessel directory '" + root.FullName + "'");

                step = 1;
            }
            else
            {
                System.Console.WriteLine("TestData not found for vessel " + vesselID);
            }

        }

        [TearDown]
        public void Dispose()
        {
            // Runs after every test as the TearDown.
            System.Console.WriteLine("**** Change thread culture back to '" + orgCulture.DisplayName + "'.");
            Thread.CurrentThread.CurrentCulture = orgCulture;

            if (!String.IsNullOrEmpty(oldVesselDir))
            {
                try
                {
                    DirectoryInfo vesselDir = new DirectoryInfo(HullPath.ShipDir());
                    // The ordinal Contains check means a ship directory outside the temporary
                    // root, or one written with different letter case, is left in place.
                    if (vesselDir.Exists && vesselDir.FullName.Contains(testVesselDir))
                    {
                        vesselDir.Delete(true);
                        System.Console.WriteLine("Delete temporary vessel folder. " + vesselDir.FullName);
                    }
                    else
                    {
                        System.Console.WriteLine("Did NOT delete temporary vessel folder. " +
                                                 vesselDir.FullName + " vs. C:\\Documents\\TmpVesselDir");
                    }
                }
                catch (Exception ep)
                {
                    // The error is only logged, so resetting the ship directory below still runs.
                    System.Console.WriteLine("Fail to delete temporary vessel directory.\n" + ep.Message);
                }

                // Reset vessel dir
                HullPath.SetShipDir(oldVesselDir);
                System.Console.WriteLine("Reset vessel directory to '" + oldVesselDir + "'");
            }



            step = 0;
        }

        /// <summary>
        /// Sets a marker volume on each non-mirror compartment through the temporary table, then
        /// expects at least as many compartments, mirrors included, to hold it in the original
        /// attribute table.
        /// </summary>
        [Test, Category("WinForms")]
        public void Test3_CompartmentMirrorData2()
        {
            // Maps the vessel id to the copy made in Init so LoadShipData reads that copy.
            HullPath.SpecialVesselFolder_Add(vesselID, Path.Combine(testVesselDir, vesselID));
            CsisShip ship = LoadShipData(vesselID);
            CrossSectionComponent xsComponent = new CrossSectionComponent();
            xsComponent.Ship = ship;
            xsComponent.LoadCrossectionExtents();

            var editController = new EditCompartmentController();
            editController.SelectedShip = ship;
            editController.CrossSectionComponent = xsComponent;
            // The temporary table must be created and filled before its rows can be matched by
            // CCompartment_Id below.
            editController.CreateTemporaryCompartmentTable();
            editController.UpdateTempCompDataTable();

            //Changes the compartment
            int changed = 0;
            CompAndLoadsDS dSet = ship.CompAndLoads.DataSet;

            foreach (MCrossSectionExtent xs in xsComponent.CrossSectionExtents)
            {
                foreach (MCompartment3D comp in xs.Compartments3D)
                {
                    // Only non-mirror compartments are edited here; mirror compartments are left
                    // to UpdateOriginalTables.
                    if (comp.IsMirrorObject == false)
                    {
                        int csisID = comp.CSISCompID;
                        foreach (CompAndLoadsDS.CCompartment r in dSet.CCompartmentTable)
                        {
                            // Reading columns of a Deleted DataRow throws, so rows in that state
                            // and detached rows are skipped before the id is read.
                            if ((r.RowState != DataRowState.Detached) && (r.RowState != DataRowState.Deleted) &&
                                (r.CCompartment_Id == csisID))
                            {
                                foreach (DataRow tableRow in editController.GetTemporaryCompartmentTable().Rows)
                                {

                                    // Ids are compared by their string form, since the temporary
                                    // row is read through the untyped indexer.
                                    if (tableRow["CCompartment_Id"].ToString() == r.CCompartment_Id.ToString())
                                    {
                                        // -100 serves as a marker value. A compartment that
                                        // appears in several extents is counted once per extent
                                        // and temporary row match.
                                        tableRow["mVolume"] = -100;
                                        editController.SetTemporaryAttribute(r, tableRow, "mVolume");
                                        changed++;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            editController.UpdateOriginalTables();
            int changedZero = 0;

            foreach (MCrossSectionExtent xs in xsComponent.CrossSectionExtents)
            {
                foreach (MCompartment3D comp in xs.Compartments3D)
                {
                    int csisID = comp.CSISCompID;
                    foreach (CompAndLoadsDS.CCompartment r in dSet.CCompartmentTable)
                    {
                        if ((r.RowState != DataRowState.Deleted) && (r.RowState != DataRowState.Detached)
                            && (r.CCompartment_Id == csisID))
                        {
                            String action = "CCompartment_Id = '" + r.CCompartment_Id.ToString() + "'";
                            // For id 12 the filter reads "CCompartment_Id = '12'"; only the first
                            // matching attribute row is checked.
                            DataRow[] rows = ship.CompAndLoads.DataSet.CCompGeometryAttrTable.Select(action);
                            if (rows.Length > 0)
                            {
                                CompAndLoadsDS.CCompGeometryAttr row = (CompAndLoadsDS.CCompGeometryAttr)rows[0];
                                // This pass does not filter on IsMirrorObject, so mirror
                                // compartments that received the marker are counted too.
                                if (row.mVolume == -100)
                                    changedZero++;
                            }
                        }
                    }
                }
            }

            Console.WriteLine("Number of compartments changed before mirroring =" + changed.ToString());
            Console.WriteLine("Number of compartments changed after automatic mirroring =" + changedZero.ToString());

            // A zero count would mean no compartment was edited and the second assertion would
            // pass trivially.
            Assert.AreNotEqual(0, changed);
            //Not really an error since it is not always we have mirror coordinates in the first place
            // The second pass also counts the mirror compartments that received the marker.
            Assert.GreaterOrEqual(changedZero, changed);
        }

        /// <summary>
        /// Renames rows directly in the original compartment table and then runs the
        /// temporary-table update and write-back, expecting every renamed row to keep its new name.
        /// </summary>
        [Test, Category("WinForms")]
        public void Test4_CompartmentData3()
        {
            HullPath.SpecialVesselFolder_Add(vesselID, Path.Combine(testVesselDir, vesselID));
            CsisShip ship = LoadShipData(vesselID);
            CrossSectionComponent xsComponent = new CrossSectionComponent();
            xsComponent.Ship = ship;
            xsComponent.LoadCrossectionExtents();

            var editController = new EditCompartmentController();            
            editController.SelectedShip = ship;
            // No CrossSectionComponent is assigned here, and the temporary table is filled only
            // after the edits.
            editController.CreateTemporaryCompartmentTable();

            //Changes the compartment
            int changed = 0;
            CompAndLoadsDS dSet = ship.CompAndLoads.DataSet;

            foreach (MCrossSectionExtent xs in xsComponent.CrossSectionExtents)
            {
                foreach (MCompartment3D comp in xs.Compartments3D)
                {
                    if (comp.IsMirrorObject == false)
                    {
                        int csisID = comp.CSISCompID;
                        foreach (CompAndLoadsDS.CCompartment r in dSet.CCompartmentTable)
                        {
                            // There is no id filter, so every live row is renamed once per
                            // non-mirror compartment. With 3 non-mirror compartments and 10 live
                            // rows, changed becomes 30.
                            if ((r.RowState != DataRowState.Deleted) && (r.RowState != DataRowState.Detached))
                            {
                                r.mName = "UnitTest";
                                changed++;
                            }
                        }
                    }
                }
            }
            editController.UpdateTempCompDataTable();
            editController.UpdateOriginalTables();

            int changedZero = 0;

            foreach (MCrossSectionExtent xs in xsComponent.CrossSectionExtents)
            {
                foreach (MCompartment3D comp in xs.Compartments3D)
                {
                    if (comp.IsMirrorObject == false)
                    {
                        int csisID = comp.CSISCompID;
                        foreach (CompAndLoadsDS.CCompartment r in dSet.CCompartmentTable)
                        {
                            // The loop has the same shape as the edit pass, so it gives the same
                            // product only if every live row still reads "UnitTest" after
                            // UpdateOriginalTables.
                            if ((r.RowState != DataRowState.Deleted) && (r.RowState != DataRowState.Detached)
                                && (r.mName == "UnitTest"))
                            {
                                changedZero++;
                            }
                        }
                    }
                }
            }

            Assert.AreEqual(changed, changedZero);
        }

        /// <summary>
        /// Loads a ship by id and records it as the selected vessel. It fails the calling test
        /// unless the loaded id matches and the data came from file.
        /// </summary>
        public static CsisShip LoadShipData(string shipId)
        {
            CsisShip ship = new CsisShip();
            ship.LoadData(shipId);
            NauticusIniFile.UpdateSelectedVesselInNauticusIni(shipId);

            Assert.AreEqual(shipId, ship.VesselID);
            Assert.IsTrue(ship.IsDataLoadedFromFile, "Ship was not loaded from file.");

            System.Console.WriteLine("Ship data is loaded for '" + shipId + "'.");

            return ship;
        }
    }

}
