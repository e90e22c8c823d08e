using System;
using System.Collections.Generic;
using System.Collections;
using System.Text;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;

namespace GALDALOR.Sesam.Converters.SNS
{
    using GALDALOR.Sesam.Converters.SNS.NastranModel;
    using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.LineElements;
    using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.MassElements;
    using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.RigidElements;
    using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.ScalarBushingElements;
    using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SolidElements;
    using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;
    using GALDALOR.Sesam.Converters.SNS.NastranModel.Geometry;
    using GALDALOR.Sesam.Converters.SNS.NastranModel.Loads;
    using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.Isotropic;
    using GALDALOR.Sesam.Converters.SNS.NastranModel.Materials.TemperatureDependent;

    /// <summary>
    /// Holds every card read from the input file as one public list per card type. Each list's
    /// element type names the card it holds, so the report and the card-name lookup work from the
    /// list types alone.
    /// </summary>
    public class NastranObjectModel : CardBasedObjectModel, ICardProvider
    {
        #region Fields
        #region Geometry Fields
        /// <summary> Grid points (nodal coordinates) </summary>
        public List<GRID> _arGRID = new List<GRID>();
        /// <summary> Rectangular coordinate system </summary>
        public List<Cord2R> _arCORD2R = new List<Cord2R>();
        /// <summary> General coordinate system </summary>
        public List<Cord3g> _arCORD3G = new List<Cord3g>();
        /// <summary> Specifies additional data required to locate extra points for the Superelement solutions </summary>
        public List<CSUPEXT> _arCSUPEXT = new List<CSUPEXT>();
        #endregion

        #region Mass Elements
        /// <summary> Concentrated Mass Element Connection, General Form </summary>
        public List<Conm1> _arCONM1 = new List<Conm1>();
        /// <summary> Concentrated Mass Element Connection </summary>
        public List<Conm2> _arCONM2 = new List<Conm2>();
        /// <summary> Mass Element Connection, Scalar Points </summary>
        public List<Cmass1> _arCMASS1 = new List<Cmass1>();
        /// <summary> Mass Element Connection, General Form </summary>
        public List<Cmass2> _arCMASS2 = new List<Cmass2>();
        #endregion

        #region Line Elements
        /// <summary> Axial Force Element Connection </summary>
        public List<Crod> _arCROD = new List<Crod>();
        /// <summary> Simple Bar Element Connection </summary>
        public List<Cbar> _arCBAR = new List<Cbar>();
        /// <summary> Beam Element Connection </summary>
        public List<Cbeam> _arCBEAM = new List<Cbeam>();
        #endregion

        #region Surface Elements
        /// <summary> Triangular Plate Element Connection </summary>
        public List<Ctria3> _arCTRIA3 = new List<Ctria3>();
        /// <summary> Parabolic Triangular Plate Element Connection </summary>
        public List<Ctria6> _arCTRIA6 = new List<Ctria6>();
        /// <summary> Quadrilateral Plate Element Connection </summary>
        public List<Cquad4> _arCQUAD4 = new List<Cquad4>();
        /// <summary> Quadrilateral Shell Element Connection </summary>
        public List<Cquad8> _arCQUAD8 = new List<Cquad8>();
        #endregion

        #region Solid Elements
        /// <summary> Tetrahedron Element Connection </summary>
        public List<Ctetra> _arCTETRA = new List<Ctetra>();
        /// <summary> Pentahedron Element Connection </summary>
        public List<Cpenta> _arCPENTA = new List<Cpenta>();
        /// <summary> Hexahedron Element Connection </summary>
        public List<Chexa> _arCHEXA = new List<Chexa>();
        #endregion

        #region Properties.
        /// <summary> Scalar Mass Element Property </summary>
        public List<Pmass> _arPMASS = new List<Pmass>();
        /// <summary> General Tube Property </summary>
        public List<Prod> _arPROD = new List<Prod>();
        /// <summary> Simple Beam Cross-sectional Property </summary>
        public List<Pbar> _arPBAR = new List<Pbar>();
        /// <summary> Simple Beam Cross-sectional Property </summary>
        public List<Pbarl> _arPBARL = new List<Pbarl>();
        /// <summary> Beam Cross-sectional Property </summary>
        public List<Pbeam> _arPBEAM = new List<Pbeam>();
        /// <summary> Simple Beam Cross-sectional Property </summary>
        public List<Pbeaml> _arPBEAML = new List<Pbeaml>();
        /// <summary> Curved Beam or Pipe Element Properties </summary>
        public List<Pbend> _arPBEND = new List<Pbend>();
        /// <summary> Shell Element Property </summary>
        public List<Pshell> _arPSHELL = new List<Pshell>();
        /// <summary> Solid Element property </summary>
        public List<Psolid> _arPSOLID = new List<Psolid>();
        #endregion

        #region Loads
        /// <summary> Element Pressure Load </summary>
        public List<Pload1> _arPLOAD1 = new List<Pload1>();
        /// <summary> Surface Pressure Loading on Plate and Shell Quad and Tri Elements </summary>
        public List<Pload4> _arPLOAD4 = new List<Pload4>();
        #endregion

        #region Materials
        /// <summary> Linear Isotropic Material Specification Constant Elastic Modulus with Temperature </summary>
        public List<Mat1> _arMAT1 = new List<Mat1>();
        /// <summary> Linear Isotropic Material Specification Constant Elastic Modulus </summary>
        public List<Mat2> _arMAT2 = new List<Mat2>();
        /// <summary> Material state input for a linear orthotropic material specification </summary>
        public List<MAT9> _arMAT9 = new List<MAT9>();
        #endregion

        /// <summary> Static Load Combination </summary>
        public List<Load> _arLOAD = new List<Load>();

        /// <summary> Gravity Vector Definition </summary>
        public List<Grav> _arGRAV = new List<Grav>();
        /// <summary> Rotational Force Vector Definition </summary>
        public List<Rforce> _arRFORCE = new List<Rforce>();
        /// <summary> Static Force Vector Definition </summary>
        public List<Force> _arFORCE = new List<Force>();
        /// <summary> Static Moment Vector Definition </summary>
        public List<Moment> _arMOMENT = new List<Moment>();

        /// <summary> Fixed-Location Single Point Constraint </summary>
        public List<Spc> _arSPC = new List<Spc>();
        /// <summary> Static Single Point Constraint </summary>
        public List<Spc1> _arSPC1 = new List<Spc1>();
        /// <summary> Enforced Displacement Value </summary>
        public List<Spcd> _arSPCD = new List<Spcd>();
        /// <summary> Single-Point Constraint Set Combination </summary>
        public List<Spcadd> _arSPCADD = new List<Spcadd>();

        #region Scalar Elements
        /// <summary> Scalar Elastic Element Property </summary>
        public List<Pelas> _arPELAS = new List<Pelas>();
        /// <summary> Elastic Element Connection </summary>
        public List<Celas1> _arCELAS1 = new List<Celas1>();
        #endregion

        #region Rigid Elements
        /// <summary> Rigid Element </summary>
        public List<Rbe1> _arRBE1 = new List<Rbe1>();
        /// <summary> Rigid Body Element (Rigid Element) </summary>
        public List<Rbe2> _arRBE2 = new List<Rbe2>();
        /// <summary> Interpolation constraint element (Rigid Element) </summary>
        public List<Rbe3> _arRBE3 = new List<Rbe3>();
        #endregion        

        #region subcases 
        /// <summary> Loads/Restraints Case Subcase Definition</summary>
        public List<Subcase> _arSUBCASE_ALL = new List<Subcase>();
        #endregion

        /// <summary> Grouping construct to specify load/boundary conditions</summary>
        public List<Groups> _arGROUP = new List<Groups>();

        #region Temperature Loads
        /// <summary> Assign constant temperature for structure </summary>
        public List<Temp> _arTEMP = new List<Temp>();
        /// <summary> Assign constant temperature for element </summary>
        public List<Tempd> _arTEMPD = new List<Tempd>();
        /// <summary> Assign constant temperature over shell of PSHELL</summary>
        public List<Tempp1> _arTEMPP1 = new List<Tempp1>();
        /// <summary> Assigns temperatures to temperature-dependent material </summary>
        public List<Temprb> _arTEMPRB = new List<Temprb>();
        #endregion

        /// <summary> Case title information and comments </summary>
        public string _FileHeading = "";

        /// <summary>
        /// Built lazily by IsBdfCard. Only the keys matter; the values are always null.
        /// </summary>
        private Dictionary<string, object> cardNames;
        #endregion

        #region Overriden Methods
        /// <summary>
        /// Every list returned here is counted in the summary report and contributes its card name
        /// to the known-name lookup. A new card list that is left out of this method is invisible
        /// to both. Two lists whose element types report the same card name would make
        /// InitalizeCardNames throw on the duplicate key.
        /// </summary>
        public override List<System.Collections.IList> GetAllLists()
        {
	    	return new List<System.Collections.IList>
                {
                    _arGRID,
                    _arCORD2R,
                    _arCORD3G,
                    _arCSUPEXT,
                    
                    _arCONM1,
                    _arCONM2,
                    _arCMASS1,
                    _arCMASS2,
                    
                    _arCROD,
                    _arCBAR,
                    _arCBEAM,
                    
                    _arCTRIA3,
                    _arCTRIA6,
                    _arCQUAD4,
                    _arCQUAD8,
                    
                    _arCTETRA,
                    _arCPENTA,
                    _arCHEXA,
                    
                    _arPMASS,
                    _arPROD,
                    _arPBAR,
                    _arPBARL,
                    _arPBEAM,
                    _arPBEAML,
                    _arPBEND,
                    _arPSHELL,
                    _arPSOLID,
                    
                    _arPLOAD1,
                    _arPLOAD4,
                    
                    _arMAT1,
                    _arMAT2,
                    _arMAT9,
                    
                    _arLOAD,

                    _arGRAV,
                    _arRFORCE,
                    _arFORCE,
                    _arMOMENT,

                    _arSPC,
                    _arSPC1,
                    _arSPCD,
                    _arSPCADD,

                    _arPELAS,
                    _arCELAS1,
                    
                    _arRBE1,
                    _arRBE2,
                    _arRBE3,

                    _arTEMP,
                    _arTEMPD,
                    _arTEMPP1,
                    _arTEMPRB,
                };
        }
        #endregion

        #region ICardProvider Members
        /// <summary>
        /// Writes one line per non-empty card list, in the order GetAllLists returns them. Each
        /// line holds the name padded to 8 characters, then the description, padded so that "Count
        /// = " starts at column 70. For example, a 4-character name gets 4 spaces. A message
        /// already 70 characters or longer gets no padding, so its count follows it directly.
        /// </summary>
        public string CreateSummaryReport()
        {
            StringBuilder summaryReportBuilder = new StringBuilder();

            List<System.Collections.IList> tableLists = GetAllLists();
            foreach (System.Collections.IList l in tableLists)
            {
                // Empty lists are left out of the report, so an empty model yields an empty
                // string.
                if (l.Count == 0)
                    continue;

                // An uninitialized object is enough here because only Name and Description are
                // read. Those members must therefore not depend on any field that a constructor
                // would set.
                INastranCard card = GetUninitializedCard(l);
                string cardName = card.Name;
                string cardDescription = card.Description;

                string message = string.Format("{0}{1}: {2}. ", cardName, FillWithSpaces(8, cardName.Length), cardDescription);
                summaryReportBuilder.Append(message);
                summaryReportBuilder.Append(FillWithSpaces(70, message.Length));
                summaryReportBuilder.Append("Count = ");
                summaryReportBuilder.AppendLine(l.Count.ToString());
            }

            return summaryReportBuilder.ToString();
        }

        /// <summary>
        /// Works only on a generic list whose first type argument implements INastranCard. For any
        /// other list, the cast throws InvalidCastException. An empty list still works, because
        /// only the list's type is read.
        /// </summary>
        private static INastranCard GetUninitializedCard(System.Collections.IList l)
        {
            //Get one of them since all are the same - or list<type> of the list
            // create an instance of the type
            //Type of list element
            Type nastranCardType = l.GetType().GetGenericArguments()[0];
            // Creates new instance of type without invoking constructor. Thus it will not call border checkers.
            object uninitializedCard = System.Runtime.Serialization.FormatterServices.GetUninitializedObject(nastranCardType);
            return (INastranCard)uninitializedCard;
        }

        /// <summary>
        /// Returns the spaces needed to pad a text of length len out to targetLen. It returns an
        /// empty string instead of a negative count when len is already at or past targetLen, which
        /// would otherwise throw.
        /// </summary>
        private static string FillWithSpaces(int targetLen, int len)
        {
            string spaces = len < targetLen ? new string(' ', targetLen - len) : "";
            return spaces;
        }

        /// <summary>
        /// Registers each card name twice, once plain and once with a trailing '*'. This way both
        /// spellings of a card name are recognized.
        /// </summary>
        private void InitalizeCardNames()
        {   
            cardNames = new Dictionary<string, object>();
            var cardLists = GetAllLists();
            foreach (var cardList in cardLists)
            {
                var card = GetUninitializedCard(cardList);
                cardNames.Add(card.Name, null);
                cardNames.Add(card.Name + '*', null);
            }
        }

        /// <summary>
        /// The first call builds the name table. The match is exact and case-sensitive, so a name
        /// with surrounding spaces or in a different case is not recognized.
        /// </summary>
        public bool IsBdfCard(string cardName)
        {
            if (cardNames == null)
                InitalizeCardNames();
            
            bool isBdfCard = cardNames.ContainsKey(cardName);
            return isBdfCard;
        }        

        #endregion
    }
}
