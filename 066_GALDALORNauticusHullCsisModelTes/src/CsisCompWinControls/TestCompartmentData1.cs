using GALDALOR.Nauticus.Hull.Basis;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO;
using GALDALOR.Obrezo.Hull.CrossSection;
using NUnit.Framework;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.IO;

namespace GALDALOR.Nauticus.Hull.CsisModel.Test.CsisCompWinControls
{
    /// <summary>Create new temporary compartment table.</summary>
    /// <date>2012-02-28 Created.</date>
    [TestFixture]
    public class TestCompartmentData1
    {
        #region Variables

        /// <summary>Step number for information.</summary>
        private int step;

        /// <summary>> Set test vessel id</summary>
        const string vesselID = "D27861_new";

        /// <summary>> Directory that will be used for testing</summary>
        const string testVesselDir = @"C:\Documents\TmpVesselDir";

        #endregion Variables

        #region Testmethod

        /// <summary>
        /// The culture used by the current thread. If NULL, the culture is set to invariant culture information.
        /// Note:
        /// During Csis model unit testing in NUnit this setup reduced failing from 57 to 6.
        /// The than remaining failing is caused by argumentConvertsions of doubles in CsisException methods.
        ///
        /// </summary>
        /// <date>2012-02-28 Created.</date>
        private CultureInfo orgCulture;

        /// <summary>Old vesseldirectory.</summary>
        /// <date>2012-03-02 Created.</date>
        private string oldVesselDir;

        [SetUp]
        public void Init()
        {
            // The culture is saved here so TearDown can restore it on this thread.
            orgCulture = Thread.CurrentThread.CurrentCulture;
            Console.WriteLine("**** Change thread culture to '" + CultureInfo.InvariantCulture.DisplayName + "'.");
            // Invariant culture makes number formatting and parsing independent of the machine
            // settings.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            // This part will set the correct path for TestData
            DirectoryInfo dir = new DirectoryInfo(Path.Combine(Environment.CurrentDirectory, @"TestData\MT_CsisModel"));
            Assert.IsTrue(dir.Exists, "TestData does not exist. '" + dir.FullName + "'");

            // Only an exact match on the vessel id folder is copied; if it is missing, the tests
            // still run without fresh data.
            DirectoryInfo[] dirList = dir.GetDirectories(vesselID, SearchOption.TopDirectoryOnly);
            if (dirList.Length == 1) //this checks if TestData exist for vesselID "D27861_new"
            {
                FileInfo[] topFileSet = dirList[0].GetFiles();                         //Get Directory sources
                DirectoryInfo testVesDir = new DirectoryInfo(testVesselDir);
                if (!testVesDir.Exists)
                {
                    testVesDir.Create();
                }

                DirectoryInfo vesDir = new DirectoryInfo(Path.Combine(testVesDir.FullName, vesselID)); //set the same name as source
                // An old copy is deleted so each run starts from the unchanged TestData.
                if (vesDir.Exists)  // Delete if the folder already exist, to be sure to get updated data
                {
                    // Vessel dir exist. Delete it!
                    vesDir.Delete(true); // delete directory with subfolders
                    Console.WriteLine("OBS: Vessel folder exist. Delete it!. '" + vesDir.FullName + "'.");
                }
                vesDir.Create();                                                       //Create testing directory

                foreach (FileInfo fi in topFileSet)                                    //copy all the files in root
                {
                    fi.CopyTo(vesDir.FullName + @"\" + fi.Name);
                }

                // Only one level of subfolders is copied; files nested deeper are not.
                DirectoryInfo[] dirSet = dirList[0].GetDirectories();
                foreach (DirectoryInfo di in dirSet)                                 //create folders, and copy all the files in folders
                {
                    FileInfo[] fileSet = di.GetFiles();
                    DirectoryInfo di2 = vesDir.CreateSubdirectory(di.Name);
                    foreach (FileInfo fi in fileSet)
                    {
                        fi.CopyTo(di2.FullName + @"\" + fi.Name);
                    }
                }

                Console.WriteLine("--- Start of test class: " + ToString() + " ---");
                Console.WriteLine("Set vessel directory '" + testVesDir.FullName + "'");

                step = 1;
            }
            else
            {
                Console.WriteLine("TestData not found for vessel " + vesselID);
            }
        }

        [TearDown]
        public void Dispose()
        {
            //Set back current culture for thread to original
            Console.WriteLine("**** Change thread culture back to '" + orgCulture.DisplayName + "'.");
            Thread.CurrentThread.CurrentCulture = orgCulture;

            // oldVesselDir is not set in this class, so the cleanup and directory restore only run
            // when it holds a value.
            if (!String.IsNullOrEmpty(oldVesselDir))
            {
                // A file named NoDelete in the test folder keeps the vessel files for inspection.
                if (!File.Exists(Path.Combine(testVesselDir, @"NoDelete")))
                {
                    // Delete test vessel path (lock of file '.lck' might cause error, will have to delete manual sometimes.
                    try
                    {
                        DirectoryInfo di = new DirectoryInfo(HullPath.ShipDir());
                        // Deletes only when the ship folder lies under the temporary test
                        // directory.
                        if (di.Exists && di.FullName.Contains(testVesselDir))
                        {
                            di.Delete(true);
                            Console.WriteLine("Delete temporary vessel folder. " + di.FullName);
                        }
                        else
                        {
                            Console.WriteLine("Did NOT delete temporary vessel folder. " + di.FullName + @" vs. C:\Documents\TmpVesselDir");
                        }

                    }
                    catch (Exception ex)
                    {
                        Console.WriteLine("Fail to delete temporary vessel directory.\n" + ex.Message);
                    }
                }

                // Restore vessel directory
                HullPath.SetShipDir(oldVesselDir);
                Console.WriteLine("Reset vessel directory to '" + oldVesselDir + "'");

                step = 0;
            }
        }

        /// <summary>Test if changes in mirror compartmsnts was accepted directly. buggs 619537, 616272, 616274 and 616273</summary>
        /// <date>2015-07-07 Created this method to test change of mirror value.</date>
        [Test]
        [Category("WinForms")]
        public void Test1_CompartmentMirrorData()
        {

            // Add vessel id to special folders
            HullPath.SpecialVesselFolder_Add(vesselID, Path.Combine(testVesselDir, vesselID));

            CsisShip ship = LoadShipData(vesselID);
            CrossSectionComponent m_csComp = new CrossSectionComponent();
            m_csComp.Ship = ship;
            m_csComp.LoadCrossectionExtents();

            EditCompartmentController m_controller = new EditCompartmentController();
            m_controller.SelectedShip = ship;
            // CrossSectionComponent must be set before the temporary table is created.
            m_controller.CrossSectionComponent = m_csComp; // Needed by Mac editor
            m_controller.CreateTemporaryCompartmentTable();
            m_controller.UpdateTempCompDataTable();
            int changeNumsBeforeMirrorChange = 0;

            CompAndLoadsDS cls = ship.CompAndLoads.DataSet;

            foreach (MCrossSectionExtent mcse in m_csComp.CrossSectionExtents)
            {
                foreach (MCrossSection mcs in mcse.CrossSections)
                {

                    foreach (MCompartment mc in mcs.Compartments)
                    {
                        if (mc.IsMirrorObject == false)
                        {
                            int compId = mc.CSISCompID;
                            foreach (CompAndLoadsDS.CCompartment VARIABLE in cls.CCompartmentTable)
                            {
                                // Detached and deleted rows are skipped because reading their
                                // columns throws.
                                if (VARIABLE.RowState != DataRowState.Detached && VARIABLE.RowState != DataRowState.Deleted)
                                {
                                    if (VARIABLE.CCompartment_Id == compId)
                                    {

                                        foreach (DataRow row in m_controller.GetTemporaryCompartmentTable().Rows)
                                        {
                                            if (row["CCompartment_Id"].ToString() == VARIABLE.CCompartment_Id.ToString())
                                            {
                                                // -100 is a marker value that is found again after
                                                // UpdateOriginalTables.
                                                row["mVolume"] = -100;
                                                m_controller.SetTemporaryAttribute(VARIABLE, row, "mVolume");
                                                changeNumsBeforeMirrorChange++;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Update original compartment tables
            m_controller.UpdateOriginalTables();

            int changeNumsAfterMirrorChange = 0;

            foreach (MCrossSectionExtent mcse in m_csComp.CrossSectionExtents)
            {
                foreach (MCrossSection mcs in mcse.CrossSections)
                {
                    foreach (MCompartment mc in mcs.Compartments)
                    {
                        int cmpId1 = mc.CSISCompID;
                        foreach (CompAndLoadsDS.CCompartment row in cls.CCompartmentTable)
                        {

                            if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                            {
                                if (row.CCompartment_Id == cmpId1)
                                {
                                    string xpString = "CCompartment_Id = '" + row.CCompartment_Id.ToString() + "'";
                                    DataRow[] dr = ship.CompAndLoads.DataSet.CCompGeometryAttrTable.Select(xpString);

                                    if (dr.Length > 0)
                                    {
                                        // The geometry row is cast through object to reach the
                                        // typed row and its mVolume.
                                        if (((CompAndLoadsDS.CCompGeometryAttr)(object)dr[0]).mVolume == -100)
                                        {
                                            changeNumsAfterMirrorChange++;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            Console.WriteLine("Number of compartments changed before mirroring =" + changeNumsBeforeMirrorChange.ToString());
            Console.WriteLine("Number of compartments changed after automatic mirroring =" + changeNumsAfterMirrorChange.ToString());
            // Every changed compartment is expected to keep its marker value after the update; the
            // second pass also counts the mirror compartments that received it.
            Assert.AreNotEqual(0, changeNumsBeforeMirrorChange);
            Assert.GreaterOrEqual(changeNumsAfterMirrorChange, changeNumsBeforeMirrorChange);
        }

        /// <summary>Create new temporary compartment table.</summary>
        /// <date>2012-02-28 Created.</date>
        /// <remarks>
        /// <para>Failes on the second run of UnitTests in Visual Studio because the TestData has been updated,
        /// and can not be copied to the vessel folder again.
        /// Has to run the first time to copy the new evessel.</para>
        /// </remarks>
        [Test]
        [Category("WinForms")]
        public void Test2_CompartmentData()
        {
            // Add vessel id to special folders
            HullPath.SpecialVesselFolder_Add(vesselID, Path.Combine(testVesselDir, vesselID));

            CsisShip ship = LoadShipData(vesselID);
            CrossSectionComponent m_csComp = new CrossSectionComponent();
            m_csComp.Ship = ship;
            m_csComp.LoadCrossectionExtents();

            EditCompartmentController m_controller = new EditCompartmentController();
            m_controller.SelectedShip = ship;
            m_controller.CreateTemporaryCompartmentTable();

            int compRowCountbeforurupdate = 0;
            foreach (MCrossSectionExtent mcse in m_csComp.CrossSectionExtents)
            {
                foreach (MCompartment3D mc in mcse.Compartments3D)
                {
                    if (mc.IsMirrorObject == false)
                    {
                        int compId = mc.CSISCompID;
                        foreach (CompAndLoadsDS.CCompartment VARIABLE in ship.CompAndLoads.DataSet.CCompartmentTable)
                        {

                            if (VARIABLE.RowState != DataRowState.Deleted && VARIABLE.RowState != DataRowState.Detached)
                            {
                                // Every live compartment row is renamed, once for each non-mirror
                                // 3D compartment, so the count goes up by the row count on each
                                // pass.
                                VARIABLE.mName = "UnitTest";
                                compRowCountbeforurupdate++;
                            }
                        }
                    }
                }
            }

            // Update originals
            m_controller.UpdateTempCompDataTable();
            m_controller.UpdateOriginalTables();

            int compRowCountAfterUpdate = 0;
            foreach (MCrossSectionExtent mcse in m_csComp.CrossSectionExtents)
            {
                foreach (MCompartment3D mc in mcse.Compartments3D)
                {
                    if (mc.IsMirrorObject == false)
                    {
                        int compId = mc.CSISCompID;
                        foreach (CompAndLoadsDS.CCompartment VARIABLE in ship.CompAndLoads.DataSet.CCompartmentTable)
                        {
                            if (VARIABLE.RowState != DataRowState.Deleted && VARIABLE.RowState != DataRowState.Detached)
                            {
                                if (VARIABLE.mName == "UnitTest") // If names are updated, it is presumably correct.
                                {
                                    compRowCountAfterUpdate++;
                                }
                            }
                        }
                    }
                }
            }
            Assert.AreEqual(compRowCountbeforurupdate, compRowCountAfterUpdate);
        }

        #endregion Testmethod

        #region Helper methods

        /// <summary>Initiate and load data.</summary>
        /// <date>2012-03-02 Created.</date>
        /// <param name="shipId">The ship id to load.</param>
        /// <returns></returns>
        public static CsisShip LoadShipData(string shipId)
        {
            CsisShip ship = new CsisShip();
            ship.LoadData(shipId);

            //SET Shipid: "SelectedVessel" in ini file "NauticusCommon1.ini"
            NauticusIniFile.UpdateSelectedVesselInNauticusIni(shipId);
            Assert.AreEqual(shipId, ship.VesselID);
            Assert.IsTrue(ship.IsDataLoadedFromFile, "Ship was not loaded from file.");

            Console.WriteLine("Ship data is loaded for '" + shipId + "'.");
            return ship;
        }

        #endregion Helper methods
    }
}
