/*
 * Holds a single-panel fatigue model, made of file references, units, general data and the
 * hot-spot list, and moves it to and from disk as XML. ImportGenieXML fills the hot-spot list
 * through GenieData.ReadGenieXML, which also writes the file's length unit into this model. Save,
 * Open and both Equals overloads all work on the XmlSerializer form of the whole object. Every
 * serialized public member therefore takes part in comparisons, while FilePath, marked XmlIgnore,
 * does not.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using System.Reflection;

namespace GALDALOR.Nauticus.Hull.SinglePanelFatigueModel
{

    /// <summary>
    /// XmlSerializer only writes or reads a HotSpotBase subclass in HotSpotList if it is listed
    /// here. An unlisted subclass makes serialization fail.
    /// </summary>
    [XmlInclude(typeof(HotSpotCruciformWeb))]
    [XmlInclude(typeof(HotSpotCruciformFlange))]
    [XmlInclude(typeof(HotSpotWeldedTypea))]
    [XmlInclude(typeof(HotSpotFreeEdge))]
    [XmlInclude(typeof(HotSpotScreeningBracketToe))]
    [XmlInclude(typeof(HotSpotScreeningKnuckleDetail))]
    [XmlInclude(typeof(HotSpotWeldedTypeaCrProp))]
    [XmlInclude(typeof(HotSpotWeldedTypeaFractMech))]
    public class FEF_Model : IEquatable<FEF_Model>
    {
        public FEF_Model()
        {
            // Only the stress unit gets a default. SinLengthUnit keeps the enum's default value
            // until a Genie file or a saved model sets it.
            SinStressUnit = Enums.StressUnits.MPa;
        }

        public string VesselId { get; set; }

        public string Messages { get; set; } //not a path, only used for presenting messages to user.
        public string SinFile { get; set; }
        public string SinFileLowCycle { get; set; }
        public Enums.LengthUnits SinLengthUnit { get; set; }
        public Enums.StressUnits SinStressUnit { get; set; }
        public string GenieXmlFile { get; set; }
        
        private List<HotSpotBase> _hotSpotList = new List<HotSpotBase>();

        public List<HotSpotBase> HotSpotList
        {
            get { return _hotSpotList; }
            set { _hotSpotList = value; }
        }
        /// <summary>
        /// The constructor does not create this, so GeneralData is null until it is assigned or
        /// read back from a saved file that contains it.
        /// </summary>
        private FEMFatigueGeneralData _generalData;

        public FEMFatigueGeneralData GeneralData
        {
            get { return _generalData; }
            set { _generalData = value; }
        }


        public void ImportGenieXML( string genieXmlFile)
        {
            GenieXmlFile = genieXmlFile;
            // The list is cleared before the path is checked, so an empty or whitespace path
            // leaves the model with no hot spots. If ReadGenieXML throws, the list stays empty
            // while GenieXmlFile already holds the new path.
            _hotSpotList.Clear();
            if(!string.IsNullOrWhiteSpace( GenieXmlFile))
            {
                List<HotSpotBase> hotSpotList;
                // Besides returning the hot spots, this call writes the length unit found in the
                // file into SinLengthUnit.
                GenieData.ReadGenieXML(GenieXmlFile, this, out hotSpotList);
                foreach (var hs in hotSpotList)
                {
                    _hotSpotList.Add(hs);
                }
            }

        }
        public void DeleteResults()
        {
            foreach (var hs in HotSpotList) { hs.DeleteResults(); }
        }



        #region File handling
        /// <summary>
        /// Left out of the XML. Save and Open set it from the path actually used, as an absolute
        /// path.
        /// </summary>
        [XmlIgnore]
        public string FilePath { get; set; }
        public class ModelInfo
        {
            public ModelInfo()
            {
            }
            public string ProgramName { get; set; }
            public string ProgramVersion { get; set; }
            public string User { get; set; }
            public string SavedDate { get; set; }
            public string SavedTime { get; set; }
            public bool Is64BitOperatingSystem { get; set; }
            public bool Is64BitProcess { get; set; }
            public string OSVersion { get; set; }
            public int ProcessorCount { get; set; }
            public string CLR_Ver { get; set; }
        }
        /// <summary>
        /// Every Save stamps this afresh. Because it holds the save date and time, two otherwise
        /// identical models saved at different moments serialize differently and compare unequal in
        /// Equals.
        /// </summary>
        public ModelInfo SaveInfo { get; set; }

        /// <summary>
        /// Save model
        /// </summary>
        public void Save(string file)
        {
            XmlSerializer xmlso;
            try
            {
                FilePath = Path.GetFullPath(file);
                AssemblyName assemblyName = Assembly.GetExecutingAssembly().GetName();

                SaveInfo = new ModelInfo();
                SaveInfo.ProgramName = assemblyName.Name;
                SaveInfo.ProgramVersion = assemblyName.Version.ToString();
                // Date and time are stored as text in day-month-year and 24-hour formats, not as a
                // DateTime.
                SaveInfo.SavedDate = DateTime.Now.ToString("dd-MM-yyyy");
                SaveInfo.SavedTime = DateTime.Now.ToString("HH:mm:ss");
                SaveInfo.User = System.Environment.UserName;
                SaveInfo.Is64BitOperatingSystem = System.Environment.Is64BitOperatingSystem;
                SaveInfo.Is64BitProcess = System.Environment.Is64BitProcess;
                SaveInfo.OSVersion = System.Environment.OSVersion.ToString();
                SaveInfo.ProcessorCount = System.Environment.ProcessorCount;
                SaveInfo.CLR_Ver = System.Environment.Version.ToString();
            }
            catch
            {
                // A failure while collecting the stamp only sets SaveInfo to null; the model is
                // still written.
                SaveInfo = null;
            }
            // The model is serialized into memory first, so a serialization error is thrown before
            // the target file is opened. An existing file is therefore not overwritten with a
            // partial document.
            xmlso = new XmlSerializer(typeof(FEF_Model));
            using (MemoryStream memoryStream = new MemoryStream())
            {
                xmlso.Serialize(memoryStream, this);

                using (StreamWriter sw = new StreamWriter(file))
                {
                    memoryStream.WriteTo(sw.BaseStream);
                }
            }
        }

        /// <summary>
        /// Open model
        /// </summary>
        public static FEF_Model Open(string fileName)
        {
            FEF_Model theFatigueModel = null;
            XmlSerializer dataContractSer = new XmlSerializer(typeof(FEF_Model));
            using (FileStream fileStream = new FileStream(fileName, FileMode.Open))
            {

                // An empty file is accepted and yields a default model instead of a
                // deserialization error.
                if (fileStream.Length == 0)
                {
                    theFatigueModel = new FEF_Model();
                }
                else
                {
                    theFatigueModel = (FEF_Model)dataContractSer.Deserialize(fileStream);
                }
            }
            // FilePath is not stored in the XML, so it is restored here from the opened path.
            theFatigueModel.FilePath = Path.GetFullPath(fileName);
            return theFatigueModel;
        }
        #endregion File handling


        #region implementation of IEquatable

        /// <summary>
        /// Returns true if the two models are equal.
        /// </summary>
        /// <param name="other"></param>
        /// <returns>True if equal</returns>
        public bool Equals(FEF_Model other)
        {
            bool retval = false;

            // A null argument gives false. Otherwise both models are serialized and compared byte
            // for byte through Equals(byte[]).
            if (other != null)
            {
                // serialize the other object
                byte[] otherBytes = other.DumpAsByteArray();
                // lets do some comparisions then
                retval = this.Equals(otherBytes);
            }
            return retval;
        }


        /// <summary>
        /// Returns the model serialized to XML as a byte array.
        /// </summary>
        /// <returns>The serialized model, or an empty array if serialization fails.</returns>
        public byte[] DumpAsByteArray()
        {
            // If serialization throws, the exception is swallowed and this empty array is
            // returned.
            byte[] mem = new byte[0];
            try
            {
                XmlSerializer xmlso = new XmlSerializer(typeof(FEF_Model));
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    xmlso.Serialize(memoryStream, this);

                    mem = memoryStream.ToArray();
                }
            }
            catch
            {
                //do nothing
            }
            return mem;
        }

        /// <summary>
        /// Serializes this model and compares the bytes with the given array. A null array, or any
        /// exception during serialization, makes it return false.
        /// </summary>
        public bool Equals(byte[] other)
        {
            bool retval = false;

            try
            {
                XmlSerializer xmlso = new XmlSerializer(typeof(FEF_Model));
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    xmlso.Serialize(memoryStream, this);

                    retval = memoryStream.ToArray().SequenceEqual(other);
                }
            }
            catch
            {
                //do nothing
            }
            return retval;
        }
        #endregion
    }
}
