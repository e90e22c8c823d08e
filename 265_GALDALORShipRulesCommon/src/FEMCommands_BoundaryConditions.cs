using System.Globalization;
using System.IO;
using System.Xml;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// Base of the rule sets' boundary-condition commands (the dialog's inputs in the rule set's data file and the
    /// CUTRES input that cuts the cargo hold model for sectional forces).
    /// </summary>
    public class FEMCommands_BoundaryConditions : FEMCommands_Parent
    {
        public FEMCommands_BoundaryConditions(CsisShip csisShip)
            : base(csisShip)
        {
        }

        private static readonly string[] DofNames = { "x", "y", "z", "rx", "ry", "rz" };

        private FEMCommands_CrossSections _crossSecCmd;

        /// <summary>The cross-section command, created on first use.</summary>
        protected FEMCommands_CrossSections crossSecCmd => _crossSecCmd ?? (_crossSecCmd = new FEMCommands_CrossSections(this));

        /// <summary>One boundary-condition line of the data file: the six degree-of-freedom codes of <paramref name="name"/>.</summary>
        protected static string WriteBoundaryConditionsToXML(string name, int[] bc)
        {
            string line = "\t<" + name;
            for (int i = 0; i < DofNames.Length; i++)
                line += " " + DofNames[i] + "=\"" + bc[i] + "\"";
            return line + "></" + name + ">\n";
        }

        /// <summary>
        /// Reads the rule set's data file written by its WriteXML: model extent, cargo region, neutral axis and the five
        /// boundary-condition sets. The four trailing strings are inputs the file does not hold; they keep their values.
        /// Returns false when the file is missing or unreadable.
        /// </summary>
        protected bool ReadXML(ref string aftPos, ref string fwdPos, ref CargoRegionEnum cargoRegion, ref double nay, ref double naz,
                               int[] bcIndependentAft, int[] bcIndependentFwd, int[] bcLongitudinalAft, int[] bcLongitudinalFwd, int[] bcPointCLFwd,
                               ref string input1, ref string input2, ref string input3, ref string input4)
        {
            string path = Path.Combine(GetDataDirectory(), _dataFile);
            if (!File.Exists(path))
                return false;
            var doc = new XmlDocument();
            try
            {
                doc.Load(path);
                XmlElement root = doc.DocumentElement;
                var extent = root["ModelExtent"];
                aftPos = extent.GetAttribute("aft");
                fwdPos = extent.GetAttribute("fwd");
                cargoRegion = (CargoRegionEnum)int.Parse(extent.GetAttribute("region"));
                var axis = root["NeutralAxis"];
                nay = double.Parse(axis.GetAttribute("y"));
                naz = double.Parse(axis.GetAttribute("z"));
                ReadBoundaryConditions(root, "IndependentAft", bcIndependentAft);
                ReadBoundaryConditions(root, "IndependentFwd", bcIndependentFwd);
                ReadBoundaryConditions(root, "LongitudinalAft", bcLongitudinalAft);
                ReadBoundaryConditions(root, "LongitudinalFwd", bcLongitudinalFwd);
                ReadBoundaryConditions(root, "PointCLFwd", bcPointCLFwd);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The form the FE analysis plugin (162) reads an older analysis's data file with: the end beam, the vertical
        /// torsion reference, the bulkhead positions and the model's Y/Z limits are not in the file and keep their values.
        /// </summary>
        public bool ReadXML(ref double endBeamMOI, ref double endBeamArea, ref double verticalTorsionRef, ref string aftPos, ref string fwdPos,
                            ref CargoRegionEnum cargoRegion, ref double nay, ref double naz,
                            int[] bcIndependentAft, int[] bcIndependentFwd, int[] bcLongitudinalAft, int[] bcLongitudinalFwd, int[] bcPointCLFwd,
                            double[] bhdPositions, ref string minY, ref string maxY, ref string minZ, ref string maxZ)
        {
            return ReadXML(ref aftPos, ref fwdPos, ref cargoRegion, ref nay, ref naz, bcIndependentAft, bcIndependentFwd,
                           bcLongitudinalAft, bcLongitudinalFwd, bcPointCLFwd, ref minY, ref maxY, ref minZ, ref maxZ);
        }

        private static void ReadBoundaryConditions(XmlElement root, string name, int[] bc)
        {
            var element = root[name];
            for (int i = 0; i < DofNames.Length; i++)
                bc[i] = int.Parse(element.GetAttribute(DofNames[i]));
        }

        /// <summary>Writes the CUTRES input for the model's results; the rule sets read their model ends from their data file.</summary>
        public virtual void CreateCutresInputFile(string cutresFileName, string sinFileDirectory, string sinFileName, int segmentsInHold)
        {
        }

        /// <summary>
        /// Writes the CUTRES input: the results file, then one cut position (m) a line. Each hold between the model
        /// ends and the main transverse bulkheads inside them gets <paramref name="cuts"/> evenly spaced inner cuts,
        /// leaving out those closer than <paramref name="splitDistance"/> to a bulkhead.
        /// </summary>
        protected void CreateCutresInputFile(string cutresFileName, string sinFileDirectory, string sinFileName,
                                             double aftx, double fwdx, int cuts, List<double> bulkheadPositions, double splitDistance)
        {
            var ends = new List<double> { aftx };
            ends.AddRange(bulkheadPositions.Where(x => x > aftx && x < fwdx).OrderBy(x => x));
            ends.Add(fwdx);

            var positions = new List<double>();
            for (int i = 0; i < ends.Count - 1; i++)
            {
                double length = ends[i + 1] - ends[i];
                for (int j = 1; j <= cuts; j++)
                {
                    double x = ends[i] + length * j / (cuts + 1);
                    if (bulkheadPositions.All(b => System.Math.Abs(x - b) >= splitDistance))
                        positions.Add(x);
                }
            }

            using (var writer = new StreamWriter(cutresFileName, false))
            {
                writer.WriteLine(Path.Combine(sinFileDirectory, sinFileName));
                foreach (double x in positions)
                    writer.WriteLine(x.ToString("0.000", CultureInfo.InvariantCulture));
            }
        }
    }
}
