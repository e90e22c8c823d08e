using System;
using System.Collections.Generic;
using System.Linq;
using SyteLio.GUI.Model.Mesh;
using SyteLio.GUI.Model.ModelEnvironment;
using SyteLio.GUI.Model.Iccp;
using SyteLio.GUI.Model.AnalysisControl;
using SyteLio.GUI.Model.Materials;
using SyteLio.GUI.Model.Sections;
using SyteLio.GUI.DataAccess.FileAccess;
using SyteLio.GUI.DataAccess.FileAccess.RemusFiles;
using System.Windows;
using SyteLio.GUI.DataAccess.FileAccess.SesamFiles;
using SyteLio.GUI.DataAccess.FileAccess.SyteLioFiles;
using SyteLio.GUI.Logging;

namespace SyteLio.GUI.DataAccess
{
    public class DataStore
    {
        private static readonly ILogger logger = LoggingManager.GetLogger(typeof(DataStore));

        //Instance variables
        private static DataStore instance = null;
        private MeshData meshData;
        private List<IccpZone> iccpZoneData;
        private SortedDictionary<int, Material> materials;
        private List<MTT> materialsLibrary;
        private List<Section> sections;
        private AnalysisControl controlData;

        private enum currentTask
        {
            FindHeader = 0,
            ReadNodeData = 1,
            ReadElementData = 2,
        }
        
        public MeshData MeshData { get { return meshData; } }

        public ModelEnvironment Environment { get; set;}

        public List<IccpZone> IccpZoneData { get { return iccpZoneData; } }

        /// <summary>
        /// Keys are the material IDs.  Values are the materials.
        /// </summary>
        public SortedDictionary<int, Material> Materials { get { return materials; } }

        public List<MTT> MaterialsLibrary { get { return materialsLibrary; } }

        public List<Section> Sections { get { return sections; } }

        public AnalysisControl ControlData { get { return controlData; } }


        /// <summary>
        /// Private constructor for Singleton Pattern.
        /// </summary>
        private DataStore()
        {
            Initialise();
        }

        /// <summary>
        /// Gets the singleton instance of this type.
        /// </summary>
        public static DataStore Instance
        {
            get
            {
                // The instance is created on first access and is shared by every caller from then
                // on.
                if (instance == null)
                { instance = new DataStore(); }
                return instance;
            }
        }

        /// <summary>
        /// Initalise the data store
        /// </summary>
        public void Initialise()
        {
            //initialise variables
            meshData = new MeshData();
            Environment = new ModelEnvironment();
            iccpZoneData = new List<IccpZone>();
            materials = new SortedDictionary<int, Material>();
            materialsLibrary = new List<MTT>();
            controlData = new AnalysisControl();
            sections = new List<Section>();

            //Set the default materials,
            SetDefaultMaterials();
        }

        public bool ImportFEMMeshData(string fileName)
        {
            // The model is cleared before reading, so on failure it is left empty rather than
            // holding the previous model.
            ResetModelData();

            if (!ReadFemData.ReadDataFromFemFile(fileName, out meshData, out sections))
            {
                logger.Warning("Reading FEM file data failed.  Filename \"{0}\".", fileName);
                return false;
            }
            // Symmetry is set only after a successful read, and only about Z.
            meshData.Symmetry.X = false;
            meshData.Symmetry.Y = false;
            meshData.Symmetry.Z = true;

            return true;
        }

        /// <summary>
        /// Read in the model mesh data and element data from their respective files.
        /// </summary>
        /// <param name="modelFileName"></param>
        /// <returns>True if successful, false otherwise.</returns>
        public bool ReadInRemusMeshData(string modelFileName)
        {
            //b.	read modelFileName.dat – stores in meshData
            bool success = true;
            // Both files are always read so that a failure in each one gets logged.
            if (!ReadDatData.ReadMeshDataFromDatFile(modelFileName + ".dat", out meshData))
            {
                success = false;
                logger.Error("Invalid mesh file: \"{0}\".", modelFileName + ".dat");
            }
            //c.	read modelFileName.elm – stores in sections
            if (!ReadElmData.ReadSectionDataFromElmFile(modelFileName + ".elm", out sections))
            {
                success = false;
                logger.Error("Invalid sections file: \"{0}\".", modelFileName + ".elm");
            }

            // If either file fails, both are replaced with empty data, so the mesh and sections
            // are never left half-loaded.
            if (!success)
            {
                meshData = new MeshData();
                sections = new List<Section>();
            }

            return success;
        }

        /// <summary>
        /// Resets the model data to its defaults.
        /// </summary>
        private void ResetModelData()
        {
            //initialise variables
            meshData = new MeshData();
            controlData = new AnalysisControl();
            Environment = new ModelEnvironment();
            iccpZoneData = new List<IccpZone>();
            materials = new SortedDictionary<int, Material>();
            SetDefaultMaterials();
            sections = new List<Section>();
        }

        /// <summary>
        /// Read in the data from the Remus files into the data store
        /// </summary>
        /// <param name="modelFileName"></param>
        /// <returns></returns>
        public bool ReadInRemusData(string modelFileName)
        {
            ResetModelData();

            //a.	read modelFileName.taf – stores in tafMaterials.
            List<MTT> tafMaterials;
            // Materials are read before the mesh. A failed mesh read below resets them again
            // together with the control data.
            ReadTafData.ReadDataFromTafFile(modelFileName + ".taf", out tafMaterials);
            //i.	Also read modelFileName.mxy

            List<XYMaterial> xyMaterials ;
            ReadMxyData.ReadDataFromMxyFile(modelFileName + ".mxy", out xyMaterials);

            ResetMaterials(tafMaterials, xyMaterials);

            if ((tafMaterials.Count + xyMaterials.Count) == 0)
            {
                logger.Warning("No model materials found");
            }


            //b.	read modelFileName.inp – stores in controlData
            controlData = ReadInpData.ReadDataFromInpFile(modelFileName + ".inp");

            if (!ReadInRemusMeshData(modelFileName))
            {
                ResetModelData();
                return false;
            }

            bool hasAnode = false;
            foreach (Section s in this.sections)
            {
                if (s.Material != null && s.Material.IsIccpAnode())
                {
                    hasAnode = true;
                    break;
                }
            }

            // Without an anode, the ICCP zones stay as the empty list from ResetModelData.
            if (!hasAnode)
            {
                logger.Trace("The loaded mesh does not define an ICCP Anode. No ICCP data will be loaded");
                return true;
            }

            //f.	read modelFileName.and – stores in iccpZoneData
            if (hasAnode && !ReadAndData.ReadDataFromAndFile(modelFileName + ".and", out iccpZoneData))
            {
                logger.Warning("The model contains an ICCP anode, but no valid ICCP zone data found in file: \"{0}\".", modelFileName + ".and");
            }

            return true;
        }

        /// <summary>
        /// Write the model data to their respective files.
        /// </summary>
        /// <param name="modelFileName"></param>
        public void WriteOutRemusData(string modelFileName)
        {
            //b.	Write the .taf file
            if (!WriteTafData.WriteDataToTafFile(Materials, modelFileName + ".taf"))
            {
                logger.Error("Unsuccessful writing file: \"{0}\".", modelFileName + ".taf");
            }
            if (!WriteMatData.WriteDataToMatFile(Materials, modelFileName + ".mat"))
            {
                logger.Trace("Unsuccessful writing file: \"{0}\".", modelFileName + ".mat");
            }
            if (!WriteMxyData.WriteDataToMxyFile(Materials, modelFileName + ".mxy"))
            {
                logger.Trace("Unsuccessful writing file: \"{0}\".", modelFileName + ".mxy");
            }

            //c.	Write the .inp file
            controlData.IccpRun = false;
            foreach (Section s in this.sections)
            {
                if (s.IsIccpAnode)
                {
                    controlData.IccpRun = true;
                    break;
                }
            }
            if (!WriteInpData.WriteDataToInpFile(controlData, modelFileName + ".inp"))
            {
                logger.Error("Unsuccessful writing file: \"{0}\".", modelFileName + ".inp");
            }
            //d.	Write the .dat file
            if (!WriteDatData.WriteDataToDatFile(meshData, Environment.Conductivity, modelFileName + ".dat"))
            {
                logger.Error("Unsuccessful writing file: \"{0}\".", modelFileName + ".dat");
            }
            //e.	Write the .elm file
            if (!WriteElmData.WriteDataToElmFile(sections, modelFileName + ".elm"))
            {
                logger.Error("Unsuccessful writing file: \"{0}\".", modelFileName + ".elm");
            }
            //f.	Write the .and file - only for ICCP runs with zone data
            if (controlData.IccpRun && iccpZoneData != null && iccpZoneData.Count > 0)
            {
                if (!WriteAndData.WriteDataToAndFile(iccpZoneData, modelFileName + ".and"))
                {
                    logger.Error("Unsuccessful writing file: \"{0}\".", modelFileName + ".and");
                }
            }
            else
            {
                FileAccessUtilities.DeleteFileIfExists(modelFileName + ".and");
            }

        }

        /// <summary>
        /// Adds a material, giving it a unique name and a valid ID.
        /// </summary>
        /// <remarks>Assumes that there is no material with name (m.Name + " (" + (suffix + 1) + ")").  
        /// This currently cannot happen as AddMaterial is only called at the start. E.G. At file read in or New Model created.  
        /// Also there is no other way to create a new name on the fly or by accident.  It is a design weakness, but not encountered yet.</remarks>
        /// <param name="m"></param>
        public void AddMaterial(Material m)
        {
            //First try the proposed name
            string validName = GetValidNewMaterialName(m, m.Name);
            // The name is changed before the ID is checked, so a material that is rejected still
            // keeps its new name.
            m.Name = validName;

            int? validID = GetValidNewMaterialD(m.ID);
            if (validID == null)
            {
                logger.Error("Unable to add material \"{0}\".", m.Name);
                return;
            }
            m.ID = (int)validID;
            // Materials are keyed by ID, and GetValidNewMaterialD has already ensured the key is
            // free.
            materials.Add(m.ID, m);
        }

        public void DeleteMaterial(Material m)
        {
            // An ID that is not present is ignored.
            materials.Remove(m.ID);
        }

        /// <summary>
        /// Reads the material library from the embedded resource.
        /// </summary>
        public void ReadInMaterialLibraryData()
        {
            // Splitting on both '\r' and '\n' while dropping empty entries handles LF and CRLF
            // line endings, and it also drops blank lines.
            if (!ReadTafData.ExtractTafMaterialsDataFromLines(Properties.Resources.LibraryMaterials.Split(new char[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries), out materialsLibrary))
            {
                logger.Warning("Invalid TAF materials data: {0}", Properties.Resources.LibraryMaterials.ToString());
            }
        }

        public void SetDefaultMaterials()
        {
            // The IDs 0, -4 and -5 lie outside 1..99, so they never clash with IDs from
            // GetValidNewMaterialD. Calling this twice on the same dictionary throws, so it needs
            // a fresh dictionary.
            materials.Add(0, new Material(0, "Insulating Material"));
            materials.Add(-4, new Material(-4, "Fixed Current"));
            materials.Add(-5, new Material(-5, "ICCP Anode"));
        }

        /// <summary>
        /// Replaces the model materials with the default materials plus the given ones.
        /// </summary>
        /// <param name="tafMaterials"></param>
        /// <param name="xyMaterials"></param>
        public void ResetMaterials(List<MTT> tafMaterials, List<XYMaterial> xyMaterials)
        {
            materials = new SortedDictionary<int, Material>();

            SetDefaultMaterials();

            // On a duplicate ID the first material wins: defaults beat file materials, and .taf
            // beats .mxy. The later one is skipped with a warning. IDs are not checked against the
            // 1..99 range here.
            foreach (Material m in tafMaterials.Concat<Material>(xyMaterials))
            {
                try
                {
                    materials.Add(m.ID, m);
                }
                catch (ArgumentException)
                {
                    logger.Warning("Material with ID {0} already exists", m.ID);
                }
            }
        }

        /// <summary>
        /// The material itself is skipped by reference, so keeping its own name is allowed. For
        /// example, with "Steel" and "Steel (1)" already present, "Steel" becomes "Steel (2)".
        /// </summary>
        public string GetValidNewMaterialName(Material material, string proposedName, int suffix = 0)
        {
            string newName = proposedName;
            if (suffix > 0)
            {
                newName = newName + String.Format(" ({0})", suffix);
            }

            foreach (Material m in Materials.Values)
            {
                if (m == material)
                    continue;

                if (m.Name == newName)
                {
                    suffix++;
                    // Each retry starts again from the base name with a higher suffix and rechecks
                    // all materials.
                    newName = GetValidNewMaterialName(material, proposedName, suffix);
                    return newName;
                }
            }

            return newName;
        }

        /// <summary>
        /// IDs 1..99 that are free are kept. Any other ID gets the lowest free ID in that range;
        /// for example, 150 with 1 and 2 taken gives 3. Returns null when all 99 are in use.
        /// </summary>
        public int? GetValidNewMaterialD(int ID)
        {
            if (ID <= 0 || ID >= 100)
            {
                logger.Trace("Material ID \"{0}\" invalid.  An alternative ID will be created.", ID);
            }
            else if (!IsTaken(ID))
            {
                return ID;
            }

            for (int newID = 1; newID < 100; newID++)
            {
                if (!IsTaken(newID))
                {
                    logger.Trace("Material ID {0} invalid or already in use.  ID {1} used instead.", ID, newID);
                    return newID;
                }
            }
            logger.Error("Material ID {0} invalid or already in use.  Maximum number of materials (99) reached.", ID);
            return null;
        }

        private bool IsTaken(int ID)
        {
            foreach (Material m in Materials.Values)
            {
                if (m.ID == ID)
                    return true;
            }
            return false;
        }
    }
}
