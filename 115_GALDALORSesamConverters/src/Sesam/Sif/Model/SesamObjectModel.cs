/*
 * Keeps every parsed card of a structural model in one typed list per card kind, and turns that
 * content into three outputs: a count summary, a per-load-case load summary and a fixed-column
 * text file. Cards enter through AddCard, which walks the lists handed out by GetAllLists and adds
 * each card to the first list whose element type matches. Reading code reaches the same lists
 * through GetContainer and through the private fields directly. CreateLoadSummaryReport drives
 * five GetLog_Pressure_* helpers that fill X/Y/Z arrays indexed by load case number minus one;
 * they resolve cross references with linear Find* searches that return -1 on no match and measure
 * surfaces with Heron's formula. WriteToFem writes the lists in a fixed record order through
 * GetSESAMFormat and ends the file with an IEND record only when no exception occurred.
 */
namespace GALDALOR.Sesam.Converters.Sesam.Sif.Model
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using System.Linq;

	using GALDALOR.Sesam.Converters.Common.CardModel;
	using GALDALOR.Sesam.Converters.Common.Services.Logging;
	using GALDALOR.Sesam.Converters.ProgressReporting;
	using GALDALOR.Sesam.Converters.Sesam.Sif.Constraints;
	using GALDALOR.Sesam.Converters.Sesam.Sif.Eccentricity;
	using GALDALOR.Sesam.Converters.Sesam.Sif.Elements;
	using GALDALOR.Sesam.Converters.Sesam.Sif.IdentificationData;
	using GALDALOR.Sesam.Converters.Sesam.Sif.Loads;
	using GALDALOR.Sesam.Converters.Sesam.Sif.Materials;
	using GALDALOR.Sesam.Converters.Sesam.Sif.Nodes;
	using GALDALOR.Sesam.Converters.Sesam.Sif.Sections;
	using GALDALOR.Sesam.Converters.Sesam.Sif.Sets;
	using GALDALOR.Sesam.Converters.Sesam.Sif.Transformation;

	public class SesamObjectModel : CardBasedObjectModel, ICardProvider
	{
		#region Fields

		/// <summary>
		/// One list per card kind, each created as a CardContainer and stored as a List&lt;T&gt;,
		/// so CardContainer&lt;T&gt; is a List&lt;T&gt;. The fields are readonly, so the instances
		/// are never replaced, and GetAllLists hands out these same instances. Code below bounds
		/// its loops with GetContainer&lt;T&gt;().Count while indexing these fields, so both must
		/// refer to the same list.
		/// </summary>
		private readonly List<Bldep> _arBLDEP = new CardContainer<Bldep>();
		private readonly List<Bnbcd> _arBNBCD = new CardContainer<Bnbcd>();
		private readonly List<Bndispl> _arBNDISPL = new CardContainer<Bndispl>();
		private readonly List<Bndof> _arBNDOF = new CardContainer<Bndof>();
		private readonly List<Bnload> _arBNLOAD = new CardContainer<Bnload>();
		private readonly List<Bnmass> _arBNMASS = new CardContainer<Bnmass>();
		private readonly List<Bntemp> _arBNTEMP = new CardContainer<Bntemp>();
		private readonly List<Bntrcos> _arBNTRCOS = new CardContainer<Bntrcos>();
		private readonly List<Gbarm> _arGBARM = new CardContainer<Gbarm>();
		private readonly List<Gbeamg> _arGBEAMG = new CardContainer<Gbeamg>();
		private readonly List<Gbox> _arGBOX = new CardContainer<Gbox>();
		private readonly List<GCHAN> _arGCHAN = new CardContainer<GCHAN>();
		private readonly List<Gcoord> _arGCOORD = new CardContainer<Gcoord>();
		private readonly List<Geccen> _arGECCEN = new CardContainer<Geccen>();
		private readonly List<Gelmnt1> _arGELMNT1 = new CardContainer<Gelmnt1>();
		private readonly List<Gelref1> _arGELREF1 = new CardContainer<Gelref1>();
		private readonly List<GELTH> _arGELTH = new CardContainer<GELTH>();
		private readonly List<Giorh> _arGIORH = new CardContainer<Giorh>();
		private readonly List<GLSEC> _arGLSEC = new CardContainer<GLSEC>();
		private readonly List<Gnode> _arGNODE = new CardContainer<Gnode>();
		private readonly List<Gpipe> _arGPIPE = new CardContainer<Gpipe>();
		private readonly List<Gsetmemb> _arGSETMEMB = new CardContainer<Gsetmemb>();
		private readonly List<Gunivec> _arGUNIVEC = new CardContainer<Gunivec>();
		private readonly List<Gusyi> _arGUSYI = new CardContainer<Gusyi>();
		private readonly List<Maxspr> _arMAXSPR = new CardContainer<Maxspr>();
		private readonly List<Mgmass> _arMGMASS = new CardContainer<Mgmass>();
		private readonly List<Mgsprng> _arMGSPRNG = new CardContainer<Mgsprng>();
		private readonly List<Misosel> _arMISOSEL = new CardContainer<Misosel>();
		private readonly List<Morsmel> _arMORSMEL = new CardContainer<Morsmel>();
		private readonly List<Morssol> _arMORSSOL = new CardContainer<Morssol>();
		private readonly List<Mshglsp> _arMshglsp = new CardContainer<Mshglsp>();
		private readonly List<Mtrmel> _arMTRMEL = new CardContainer<Mtrmel>();
		private readonly List<Mtrsol> _arMTRSOL = new CardContainer<Mtrsol>();
		private readonly List<Tdload> _arTDLOAD = new CardContainer<Tdload>();
		private readonly List<Tdsetnam> _arTDSETNAM = new CardContainer<Tdsetnam>();
		private readonly List<Beiste> _arBEISTE = new CardContainer<Beiste>();

		private readonly List<Beload1> _arBELOAD1 = new CardContainer<Beload1>();
		private readonly List<Beuslo> _arBEUSLO = new CardContainer<Beuslo>();
		private readonly List<Bgrav> _arBGRAV = new CardContainer<Bgrav>();
		private readonly List<Brigac> _arBRIGAC = new CardContainer<Brigac>();
		private readonly List<Brigdi> _arBRIGDI = new CardContainer<Brigdi>();
		private readonly List<Brigve> _arBRIGVE = new CardContainer<Brigve>();

		private readonly List<Text> _arTEXT = new CardContainer<Text>();

		private readonly List<Tdsect> _arTDSECT = new CardContainer<Tdsect>();
		private readonly List<Tdmater> _arTDMATER = new CardContainer<Tdmater>();
		private readonly List<Textdata> _arTEXTDATA = new CardContainer<Textdata>();
		/// <summary>
		/// The identification record is public and outside GetAllLists, so AddCard cannot fill it;
		/// WriteToFem writes its Slevel, Seltyp and Selmod as the first record of the file.
		/// </summary>
		public Ident _arIDENT = new();
		/// <summary>
		/// Date and heading text cards are kept apart from _arTEXTDATA, and WriteToFem writes them
		/// under the DATE and TEXT labels. GetAllLists lists _arHeadingTEXTDATA first, so AddCard
		/// puts every Textdata card there and never reaches the date list or _arTEXTDATA.
		/// </summary>
		public List<Textdata> _arDateTEXTDATA = new CardContainer<Textdata>();
		public List<Textdata> _arHeadingTEXTDATA = new CardContainer<Textdata>();

		#endregion

		#region Public Methods and Operators

		/// <summary>
		/// Flattens the material card lists that GetListsWithCards returns for IMaterial and takes
		/// the largest Matno. With no material cards it returns 0, because Max would throw on an
		/// empty sequence. Example: Matno values 3, 12 and 7 give 12.
		/// </summary>
		public int GetMaxAvailableMaterialId()
		{
			IEnumerable<IMaterial> cards =
				GetListsWithCards<IMaterial>().SelectMany(item => item);
			return cards.Any() ? cards.Max(card => card.Matno) : 0;
		}

		/// <summary>
		/// Builds a plain text report with one line per card kind that has at least one card; kinds
		/// with no cards are left out. Every line starts with a CRLF, so the report has no trailing
		/// line break. GELMNT1 elements are also broken down by element type right after their
		/// total.
		/// </summary>
		public string CreateSummaryReport()
		{
			string oReport = " Summary of Sesam object model: \r\n";

			// Each card kind follows the same pattern: a padded label and its count, appended only
			// when the count is above zero.
			if (GetContainer<Gnode>().Count > 0)
			{
				oReport += "\r\n Number of GNODE, Nodes:                       " +
							 GetContainer<Gnode>().Count.ToString();
			}

			if (GetContainer<Gcoord>().Count > 0)
			{
				oReport += "\r\n Number of GCOORD, Coordinates:                " +
							 GetContainer<Gcoord>().Count.ToString();
			}

			if (GetContainer<Geccen>().Count > 0)
			{
				oReport += "\r\n Number of GECCEN, Eccentricities:             " +
							 GetContainer<Geccen>().Count.ToString();
			}

			if (GetContainer<Gelref1>().Count > 0)
			{
				oReport += "\r\n Number of GELREF1, ElemRef1:                  " +
							 GetContainer<Gelref1>().Count.ToString();
			}

			if (GetContainer<Gelmnt1>().Count > 0)
			{
				oReport += "\r\n Number of GELMNT1, Element1:                  " +
							 GetContainer<Gelmnt1>().Count.ToString();
			}

			// The tally is indexed directly by element type number, and only types 1 to 163 are
			// counted. Type 0, negative types and types of 164 or above add to the GELMNT1 total
			// but get no breakdown line. Example: three elements of type 15 and one of type 24
			// give typeCounter[15] = 3 and typeCounter[24] = 1.
			int[] typeCounter = new int[165];

			foreach (Gelmnt1 elem in GetContainer<Gelmnt1>())
			{
				int type = Convert.ToInt32(elem.ELTYP);
				if (type > 0 && type < 164)
				{
					typeCounter[type]++;
				}
			}

			// Walks the tally in ascending type order and prints only the non-zero entries, so the
			// breakdown lists types from lowest to highest.
			for (int i = 1; i < 164; i++)
			{
				if (typeCounter[i] > 0)
				{
					oReport += "\r\n   This includes: " + typeCounter[i] +
								 "  for element type: " + i;
				}
			}

			if (GetContainer<Gbarm>().Count > 0)
			{
				oReport += "\r\n Number of GBARM, Bar sections:                " +
							 GetContainer<Gbarm>().Count.ToString();
			}

			if (GetContainer<Gbox>().Count > 0)
			{
				oReport += "\r\n Number of GBOX,  Box section properties:      " +
							 GetContainer<Gbox>().Count.ToString();
			}

			if (GetContainer<Giorh>().Count > 0)
			{
				oReport += "\r\n Number of GIORH, I or H section properties:   " +
							 GetContainer<Giorh>().Count.ToString();
			}

			if (GetContainer<Gusyi>().Count > 0)
			{
				oReport += "\r\n Number of GUSYI, Unsymmetrical I sect. prop.: " +
							 GetContainer<Gusyi>().Count.ToString();
			}

			if (GetContainer<GLSEC>().Count > 0)
			{
				oReport += "\r\n Number of GLSEC, L Section properties:        " +
							 GetContainer<GLSEC>().Count.ToString();
			}

			if (GetContainer<GCHAN>().Count > 0)
			{
				oReport += "\r\n Number of GCHAN, Channel Section properties:  " +
							 GetContainer<GCHAN>().Count.ToString();
			}

			if (GetContainer<Gpipe>().Count > 0)
			{
				oReport += "\r\n Number of GPIPE, Pipe section properties:     " +
							 GetContainer<Gpipe>().Count.ToString();
			}

			if (GetContainer<GELTH>().Count > 0)
			{
				oReport += "\r\n Number of GELTH, Plate thickness properties:  " +
							 GetContainer<GELTH>().Count.ToString();
			}

			if (GetContainer<Misosel>().Count > 0)
			{
				oReport += "\r\n Number of MISOSEL, Material properties:       " +
							 GetContainer<Misosel>().Count.ToString();
			}

			if (GetContainer<Morsmel>().Count > 0)
			{
				oReport += "\r\n Number of MORSMEL, Anisotropy Material prop.: " +
							 GetContainer<Morsmel>().Count.ToString();
			}

			if (GetContainer<Morssol>().Count > 0)
			{
				oReport += "\r\n Number of MORSSOL, Anisotropy Material prop.: " +
							 GetContainer<Morssol>().Count.ToString();
			}

			if (GetContainer<Mgmass>().Count > 0)
			{
				oReport += "\r\n Number of MGMASS, Concentrated point Mass:    " +
							 GetContainer<Mgmass>().Count.ToString();
			}

			if (GetContainer<Mgsprng>().Count > 0)
			{
				oReport += "\r\n Number of MGSPRNG, Spring to ground Material: " +
							 GetContainer<Mgsprng>().Count.ToString();
			}

			if (GetContainer<Mshglsp>().Count > 0)
			{
				oReport += "\r\n Number of MSHGLSP, 2-noded spring Material:   " +
							 GetContainer<Mshglsp>().Count.ToString();
			}

			if (GetContainer<Maxspr>().Count > 0)
			{
				oReport += "\r\n Number of MAXSPR, Axial Spring Materials:     " +
							 GetContainer<Maxspr>().Count.ToString();
			}

			if (GetContainer<Gbeamg>().Count > 0)
			{
				oReport += "\r\n Number of GBEAMG, general Beam element data:  " +
							 GetContainer<Gbeamg>().Count.ToString();
			}

			if (GetContainer<Gunivec>().Count > 0)
			{
				oReport += "\r\n Number of GUNIVEC, Unit vectors:              " +
							 GetContainer<Gunivec>().Count.ToString();
			}

			if (GetContainer<Tdsetnam>().Count > 0)
			{
				oReport += "\r\n Number of TDSETNAM, Set names:                " +
							 GetContainer<Tdsetnam>().Count.ToString();
			}

			if (GetContainer<Gsetmemb>().Count > 0)
			{
				oReport += "\r\n Number of GSETMEMB, set members:              " +
							 GetContainer<Gsetmemb>().Count.ToString();
			}

			if (GetContainer<Bntrcos>().Count > 0)
			{
				oReport += "\r\n Number of BNTRCOS:                    " +
							 GetContainer<Bntrcos>().Count.ToString();
			}

			if (GetContainer<Bndof>().Count > 0)
			{
				oReport += "\r\n Number of BNDOF:                       " +
							 GetContainer<Bndof>().Count.ToString();
			}

			if (GetContainer<Bldep>().Count > 0)
			{
				oReport += "\r\n Number of BLDEP, Dependent nodes:             " +
							 GetContainer<Bldep>().Count.ToString();
			}

			if (GetContainer<Bnbcd>().Count > 0)
			{
				oReport += "\r\n Number of BNBCD, Boundary conditions:         " +
							 GetContainer<Bnbcd>().Count.ToString();
			}

			if (GetContainer<Bndispl>().Count > 0)
			{
				oReport += "\r\n Number of BNDISPL, Enforced Displacem.:       " +
							 GetContainer<Bndispl>().Count.ToString();
			}

			if (GetContainer<Bntemp>().Count > 0)
			{
				oReport += "\r\n Number of BNTEMP, Nodes with temperature:     " +
							 GetContainer<Bntemp>().Count.ToString();
			}

			if (GetContainer<Tdload>().Count > 0)
			{
				oReport += "\r\n Number of TDLOAD, loads:                      " +
							 GetContainer<Tdload>().Count.ToString();
			}

			if (GetContainer<Tdsect>().Count > 0)
			{
				oReport += "\r\n Number of TDSECT:              " +
				           GetContainer<Tdsect>().Count.ToString();
			}

			if (GetContainer<Tdmater>().Count > 0)
			{
				oReport += "\r\n Number of TDMATER:             " +
				           GetContainer<Tdmater>().Count.ToString();
			}

			if (GetContainer<Mtrmel>().Count > 0)
			{
				oReport += "\r\n Number of MTRMEL:                             " +
							 GetContainer<Mtrmel>().Count.ToString();
			}

			if (GetContainer<Mtrsol>().Count > 0)
			{
				oReport += "\r\n Number of MTRSOL:                             " +
							 GetContainer<Mtrsol>().Count.ToString();
			}

			if (GetContainer<Bnload>().Count > 0)
			{
				oReport += "\r\n Number of BNLOAD, loads:                      " +
							 GetContainer<Bnload>().Count.ToString();
			}

			if (GetContainer<Bnmass>().Count > 0)
			{
				oReport += "\r\n Number of BNMASS, Nodes with point masses:    " +
							 GetContainer<Bnmass>().Count.ToString();
			}

			if (GetContainer<Bgrav>().Count > 0)
			{
				oReport += "\r\n Number of BGRAV, Gravity Loads:               " +
							 GetContainer<Bgrav>().Count.ToString();
			}

			if (GetContainer<Brigac>().Count > 0)
			{
				oReport += "\r\n Number of BRIGAC, Rigid Body Accelerations:   " +
							 GetContainer<Brigac>().Count.ToString();
			}

			if (GetContainer<Brigdi>().Count > 0)
			{
				oReport += "\r\n Number of BRIGDI, Rigid Body Displacements:   " +
							 GetContainer<Brigdi>().Count.ToString();
			}

			if (GetContainer<Brigve>().Count > 0)
			{
				oReport += "\r\n Number of BRIGVE, Rigid Body Velocity:        " +
							 GetContainer<Brigve>().Count.ToString();
			}

			if (GetContainer<Beload1>().Count > 0)
			{
				oReport += "\r\n Number of BELOAD1, Beam Loads:                " +
							 GetContainer<Beload1>().Count.ToString();
			}

			if (GetContainer<Beuslo>().Count > 0)
			{
				oReport += "\r\n Number of BEUSLO, Element loads:              " +
							 GetContainer<Beuslo>().Count.ToString();
			}

			if (GetContainer<Beiste>().Count > 0)
			{
				oReport += "\r\n Number of BEISTE, Element temperature loads:  " +
							 GetContainer<Beiste>().Count.ToString();
			}

			if (GetContainer<Textdata>().Count > 0)
			{
				oReport += "\r\n Number of Text data:     " +
							 GetContainer<Textdata>().Count.ToString();
			}

			return oReport;
		}

		/// <summary>
		/// Builds one load table per source plus a total, each with X, Y and Z columns. Rows are
		/// indexed by load case number minus one and sized by the TDLOAD count. BELOAD1, BEUSLO and
		/// BNLOAD cards must therefore carry LLC values from 1 to that count, because their helpers
		/// index rows without a range check. Gravity gets one column per BGRAV card and joins the
		/// total only when its row exists. A cancel request skips the remaining helpers, but the
		/// report is still built from whatever they filled, with zeros elsewhere.
		/// </summary>
		public string CreateLoadSummaryReport(IProgressListener oProgress)
		{
			string oReport = "";

			int nNumberOfLoadCases = GetContainer<Bgrav>().Count;
			int nNumberOfSubcases = GetContainer<Tdload>().Count;
			// First dimension is the direction: 0 = X, 1 = Y, 2 = Z. Second dimension is the
			// zero-based subcase row, or the BGRAV card index for the gravity array.
			double[,] oBGRAV_Pressure = new double[3, nNumberOfLoadCases];
			double[,] oBELOAD1_Pressure = new double[3, nNumberOfSubcases];
			double[,] oBEUSLO_P_Pressure = new double[3, nNumberOfSubcases];
			double[,] oBEUSLO_C_Pressure = new double[3, nNumberOfSubcases];
			double[,] oBNLOAD_Pressure = new double[3, nNumberOfSubcases];
			double[,] oTOTAL_Pressure = new double[3, nNumberOfSubcases];

			// The helpers report their own progress through the same listener, each with a fixed
			// percentage that lies between the step values set here.
			oProgress.StartTask("Creating load summary report.", 100);

			oProgress.UpdateProgress("Gravity loads.", 10);
			// Each step is skipped once a cancel has been requested; a skipped array stays all
			// zero and still appears in the report.
			if (!oProgress.CancelRequested)
			{
				GetLog_Pressure_BGRAV(ref oBGRAV_Pressure, oProgress);
			}

			oProgress.UpdateProgress("Beam loads.", 20);
			if (!oProgress.CancelRequested)
			{
				GetLog_Pressure_BELOAD1(ref oBELOAD1_Pressure, oProgress);
			}

			oProgress.UpdateProgress("Element Normal pressure loads.", 40);
			if (!oProgress.CancelRequested)
			{
				GetLog_Pressure_BEUSLO_Normal(ref oBEUSLO_P_Pressure, oProgress);
			}

			oProgress.UpdateProgress("Element Component pressure loads.", 60);
			if (!oProgress.CancelRequested)
			{
				GetLog_Pressure_BEUSLO_Component(ref oBEUSLO_C_Pressure, oProgress);
			}

			oProgress.UpdateProgress("Node loads.", 80);
			if (!oProgress.CancelRequested)
			{
				GetLog_Pressure_BNLOAD(ref oBNLOAD_Pressure, oProgress);
			}

			// The total adds the four load sources per subcase together with each gravity card's
			// load at the row of its LLC.
			for (int i = 0; i < nNumberOfSubcases; i++)
			{
				oTOTAL_Pressure[0, i] =
					oBELOAD1_Pressure[0, i] +
					oBEUSLO_P_Pressure[0, i] + oBEUSLO_C_Pressure[0, i] +
					oBNLOAD_Pressure[0, i];
				oTOTAL_Pressure[1, i] =
					oBELOAD1_Pressure[1, i] +
					oBEUSLO_P_Pressure[1, i] + oBEUSLO_C_Pressure[1, i] +
					oBNLOAD_Pressure[1, i];
				oTOTAL_Pressure[2, i] =
					oBELOAD1_Pressure[2, i] +
					oBEUSLO_P_Pressure[2, i] + oBEUSLO_C_Pressure[2, i] +
					oBNLOAD_Pressure[2, i];
			}

			// Merges each gravity card into the total at row LLC minus one. An LLC outside 1 to
			// the TDLOAD count is left out of the total but still appears in the gravity table.
			// Example: with three TDLOAD cards, a BGRAV card with LLC 2 adds to row 1, printed as
			// load case 2, while LLC 5 is skipped.
			for (int j = 0; j < nNumberOfLoadCases; j++)
			{
				int k = GetLoadCaseIndex(Convert.ToInt32(_arBGRAV[j].LLC));
				if (k >= 0 && k < nNumberOfSubcases)
				{
					oTOTAL_Pressure[0, k] += oBGRAV_Pressure[0, j];
					oTOTAL_Pressure[1, k] += oBGRAV_Pressure[1, j];
					oTOTAL_Pressure[2, k] += oBGRAV_Pressure[2, j];
				}
			}

			oProgress.UpdateProgress("Writing Load summary to file ... ", 99);

			// These tables use string.Format without a culture, so the decimal separator follows
			// the current culture, unlike WriteToFem, which fixes the invariant culture. Each row
			// shows the load case right-aligned in six characters and three values in scientific
			// form with four decimals, such as -1.5402E+003.
			oReport += "* Pressure : BGRAV\r\n";
			oReport += " Gravity Load      X:          Y:         Z:\r\n";
			// Gravity rows are labelled with the card's own LLC, while the other tables label row
			// i as i plus one through GetLoadCaseId.
			for (int i = 0; i < nNumberOfLoadCases; i++)
			{
				oReport +=
					string.Format(
						"{0,6:G}" + " :   {1,8:E4}   {2,8:E4}    {3,8:E4}\r\n",
						_arBGRAV[i].LLC, oBGRAV_Pressure[0, i],
						oBGRAV_Pressure[1, i], oBGRAV_Pressure[2, i]);
			}

			oReport += "*\r\n\r\n Pressure : BELOAD1\r\n";
			oReport += " Load case      X:          Y:         Z:\r\n";
			for (int i = 0; i < nNumberOfSubcases; i++)
			{
				oReport +=
					string.Format(
						"{0,6:G}" + " :   {1,8:E4}   {2,8:E4}    {3,8:E4}\r\n",
						GetLoadCaseId(i), oBELOAD1_Pressure[0, i],
						oBELOAD1_Pressure[1, i], oBELOAD1_Pressure[2, i]);
			}

			oReport += "* Pressure : BEUSLO (Normal)\r\n";
			oReport += " Load case      X:          Y:         Z:\r\n";
			for (int i = 0; i < nNumberOfSubcases; i++)
			{
				oReport +=
					string.Format(
						"{0,6:G}" + " :   {1,8:E4}   {2,8:E4}    {3,8:E4}\r\n",
						GetLoadCaseId(i), oBEUSLO_P_Pressure[0, i],
						oBEUSLO_P_Pressure[1, i], oBEUSLO_P_Pressure[2, i]);
			}

			oReport += "* Pressure : BEUSLO (Component)\r\n";
			oReport += " Load case      X:          Y:         Z:\r\n";
			for (int i = 0; i < nNumberOfSubcases; i++)
			{
				oReport +=
					string.Format(
						"{0,6:G}" + " :   {1,8:E4}   {2,8:E4}    {3,8:E4}\r\n",
						GetLoadCaseId(i), oBEUSLO_C_Pressure[0, i],
						oBEUSLO_C_Pressure[1, i], oBEUSLO_C_Pressure[2, i]);
			}

			oReport += "* Pressure : BNLOAD\r\n";
			oReport += " Load case      X:          Y:         Z:\r\n";
			for (int i = 0; i < nNumberOfSubcases; i++)
			{
				oReport +=
					string.Format(
						"{0,6:G}" + " :   {1,8:E4}   {2,8:E4}    {3,8:E4}\r\n",
						GetLoadCaseId(i), oBNLOAD_Pressure[0, i],
						oBNLOAD_Pressure[1, i], oBNLOAD_Pressure[2, i]);
			}

			oReport += "## Total Pressure \r\n";
			oReport += " Load case      X:          Y:         Z:\r\n";
			for (int i = 0; i < nNumberOfSubcases; i++)
			{
				oReport +=
					string.Format(
						"{0,6:G}" + " :   {1,8:E4}   {2,8:E4}    {3,8:E4}\r\n",
						GetLoadCaseId(i), oTOTAL_Pressure[0, i],
						oTOTAL_Pressure[1, i], oTOTAL_Pressure[2, i]);
			}

			// FinishTask runs whether or not a cancel was requested.
			oProgress.FinishTask();
			return oReport;
		}

		/// <summary>
		/// Computes one mass-like sum over all elements, then scales it by each BGRAV card's GX, GY
		/// and GZ, so every gravity card sees the same element masses. Beams of type 15 add density
		/// times section area times length. Triangles of types 25 and 26 and quadrilaterals of
		/// types 24 and 28 add density times surface area times thickness. All other element types
		/// are ignored. Each counted element also adds the diagonal terms of the MGMASS card that
		/// shares its MATNO. Example: one beam with AREA 0.01, length 2 and RHO 7850 adds 157, and
		/// a card with GZ -9.81 gets Z = -1540.17.
		/// </summary>
		private void GetLog_Pressure_BGRAV(ref double[,] GravP,
		                                   IProgressListener oProgress)
		{
			// With no gravity cards there is no column to fill, so the element walk is skipped.
			if (GetContainer<Bgrav>().Count == 0)
			{
				return;
			}

			double[] PressureGX = new double[3];

			int nNumberOfGELMNT = GetContainer<Gelmnt1>().Count;
			// Reports progress about 150 times over the walk. For example, 3000 elements give frac
			// 20 and an update every 20th element, while fewer than 150 elements give frac 0,
			// which is raised to 1 so every element updates. The clamp also keeps i % frac from
			// dividing by zero.
			int frac = nNumberOfGELMNT / 150;
			if (frac < 1)
			{
				frac = 1;
			}

			for (int i = 0; i < nNumberOfGELMNT; i++)
			{
				if (i % frac == 0)
				{
					oProgress.UpdateProgress(
						"Calculating gravity load for element: " + i + " of " +
						nNumberOfGELMNT + " ", 10);
					// Cancelling returns before the scaling loop at the end, so every gravity
					// column stays zero rather than holding a partial sum.
					if (oProgress.CancelRequested)
					{
						return;
					}
				}

				if (_arGELMNT1[i].ELTYP == 15)
				{
					double[] m1 = new double[3];
					double[] m2 = new double[3];
					double fArea = 0;
					double fRHO = 0;
					double fMasX = 0;
					double fMasY = 0;
					double fMasZ = 0;
					double fMasA = 0;
					double fPressure = 0;

					// The GELREF1 card is found by matching its ELNO to the element's IdInternal,
					// and each node by matching GCOORD NODENO to the element's internal node
					// numbers. Each lookup yields -1 on no match. A missing node leaves its point
					// at the origin, and a missing GELREF1 leaves area, density and mass at zero,
					// so the element adds nothing.
					int gelref = (int)FindGELREF1(_arGELMNT1[i].IdInternal);
					int n1 = (int) FindGCOORD(_arGELMNT1[i].InternalNodes[0]);
					int n2 = (int) FindGCOORD(_arGELMNT1[i].InternalNodes[1]);

					int geom = -1;
					int mat = -1;
					int mas = -1;

					if (gelref > -1)
					{
						geom = (int) FindGBEAMG(_arGELREF1[gelref].GEONO);
						mat = (int) FindMISOSEL(_arGELREF1[gelref].MATNO);
						// The point mass is looked up with the material number. Only the three
						// translational diagonal terms Mij[0,0], Mij[1,1] and Mij[2,2] are used,
						// one per direction.
						mas = (int) FindMGMASS(_arGELREF1[gelref].MATNO);
					}

					if (n1 > -1)
					{
						m1[0] = _arGCOORD[n1].XCOORD;
						m1[1] = _arGCOORD[n1].YCOORD;
						m1[2] = _arGCOORD[n1].ZCOORD;
					}

					if (n2 > -1)
					{
						m2[0] = _arGCOORD[n2].XCOORD;
						m2[1] = _arGCOORD[n2].YCOORD;
						m2[2] = _arGCOORD[n2].ZCOORD;
					}

					if (geom > -1)
					{
						fArea = _arGBEAMG[geom].AREA;
					}

					if (mat > -1)
					{
						fRHO = _arMISOSEL[mat].RHO;
					}

					if (mas > -1)
					{
						fMasX = _arMGMASS[mas].Mij[0, 0];
						fMasY = _arMGMASS[mas].Mij[1, 1];
						fMasZ = _arMGMASS[mas].Mij[2, 2];
					}

					// Beam volume is section area times the straight distance between the first
					// two nodes. For ends (0,0,0) and (3,4,0) and AREA 0.02 this gives 0.02 × 5 =
					// 0.1.
					fPressure = fArea * Math.Sqrt(Math.Pow(m2[0] - m1[0], 2) +
					                              Math.Pow(m2[1] - m1[1], 2) +
					                              Math.Pow(m2[2] - m1[2], 2));
					// The same density-times-volume term goes into all three directions; only the
					// MGMASS diagonal terms differ per direction.
					PressureGX[0] += fMasX + fRHO * fPressure;
					PressureGX[1] += fMasY + fRHO * fPressure;
					PressureGX[2] += fMasZ + fRHO * fPressure;
				}
				else if (_arGELMNT1[i].ELTYP == 25 || _arGELMNT1[i].ELTYP == 26)
				{
					double[] m1 = new double[3];
					double[] m2 = new double[3];
					double[] m3 = new double[3];
					double fArea = 0;
					double fRHO = 0;
					double fMasX = 0;
					double fMasY = 0;
					double fMasZ = 0;
					double fTh = 0;
					double fPressure = 0;

					// Triangles read thickness from GELTH by GEONO and density from MISOSEL only,
					// and look up a third node the same way as the beam's two.
					int gelref = (int)FindGELREF1(_arGELMNT1[i].IdInternal);
					int n1 = (int)FindGCOORD(_arGELMNT1[i].InternalNodes[0]);
					int n2 = (int)FindGCOORD(_arGELMNT1[i].InternalNodes[1]);
					int n3 = (int)FindGCOORD(_arGELMNT1[i].InternalNodes[2]);

					int geom = -1;
					int mat = -1;
					int mas = -1;
					if (gelref > -1)
					{
						geom = (int)FindGELTH(_arGELREF1[gelref].GEONO);
						mat = (int)FindMISOSEL(_arGELREF1[gelref].MATNO);
						mas = (int)FindMGMASS(_arGELREF1[gelref].MATNO);
					}

					if (n1 > -1)
					{
						m1[0] = _arGCOORD[n1].XCOORD;
						m1[1] = _arGCOORD[n1].YCOORD;
						m1[2] = _arGCOORD[n1].ZCOORD;
					}

					if (n2 > -1)
					{
						m2[0] = _arGCOORD[n2].XCOORD;
						m2[1] = _arGCOORD[n2].YCOORD;
						m2[2] = _arGCOORD[n2].ZCOORD;
					}

					if (n3 > -1)
					{
						m3[0] = _arGCOORD[n3].XCOORD;
						m3[1] = _arGCOORD[n3].YCOORD;
						m3[2] = _arGCOORD[n3].ZCOORD;
					}

					// Surface area of the three corner nodes is computed even when a node is
					// missing, in which case the origin is used in its place.
					fArea = GetTriangularArea(m1, m2, m3);

					if (geom > -1)
					{
						fTh = _arGELTH[geom].TH;
					}

					if (mat > -1)
					{
						fRHO = _arMISOSEL[mat].RHO;
					}

					if (mas > -1)
					{
						fMasX = _arMGMASS[mas].Mij[0, 0];
						fMasY = _arMGMASS[mas].Mij[1, 1];
						fMasZ = _arMGMASS[mas].Mij[2, 2];
					}

					// Volume is area times plate thickness; with no GELTH match fTh stays 0 and
					// only the MGMASS terms remain.
					fPressure = fArea * fTh;
					PressureGX[0] += fMasX + fRHO * fPressure;
					PressureGX[1] += fMasY + fRHO * fPressure;
					PressureGX[2] += fMasZ + fRHO * fPressure;
				}
				else if (_arGELMNT1[i].ELTYP == 24 || _arGELMNT1[i].ELTYP == 28)
				{
					double[] m1 = new double[3];
					double[] m2 = new double[3];
					double[] m3 = new double[3];
					double[] m4 = new double[3];
					double fRHO = 0;
					double fMasX = 0;
					double fMasY = 0;
					double fMasZ = 0;
					double fArea = 0;
					double fTh = 0;
					double fPressure = 0;

					int gelref = (int)FindGELREF1(_arGELMNT1[i].IdInternal);
					int n1 = (int)FindGCOORD(_arGELMNT1[i].InternalNodes[0]);
					int n2 = (int)FindGCOORD(_arGELMNT1[i].InternalNodes[1]);
					int n3 = (int)FindGCOORD(_arGELMNT1[i].InternalNodes[2]);
					int n4 = (int)FindGCOORD(_arGELMNT1[i].InternalNodes[3]);

					int geom = -1;
					int mat = -1;
					int orth = -1;
					int orths = -1;
					int mas = -1;

					if (gelref > -1)
					{
						geom = (int)FindGELTH(_arGELREF1[gelref].GEONO);
						mat = (int)FindMISOSEL(_arGELREF1[gelref].MATNO);
						mas = (int)FindMGMASS(_arGELREF1[gelref].MATNO);
						// Only the quadrilateral branch falls back on other materials. When no
						// MISOSEL matches it tries MORSMEL, then MORSSOL, and the first match
						// supplies RHO. The beam and triangle branches read RHO from MISOSEL
						// alone.
						if (mat < 0)
						{
							orth = (int)FindMORSMEL(_arGELREF1[gelref].MATNO);
							if (orth < 0)
							{
								orths = (int)FindMORSSOL(_arGELREF1[gelref].MATNO);
							}
						}
					}

					if (n1 > -1)
					{
						m1[0] = _arGCOORD[n1].XCOORD;
						m1[1] = _arGCOORD[n1].YCOORD;
						m1[2] = _arGCOORD[n1].ZCOORD;
					}

					if (n2 > -1)
					{
						m2[0] = _arGCOORD[n2].XCOORD;
						m2[1] = _arGCOORD[n2].YCOORD;
						m2[2] = _arGCOORD[n2].ZCOORD;
					}

					if (n3 > -1)
					{
						m3[0] = _arGCOORD[n3].XCOORD;
						m3[1] = _arGCOORD[n3].YCOORD;
						m3[2] = _arGCOORD[n3].ZCOORD;
					}

					if (n4 > -1)
					{
						m4[0] = _arGCOORD[n4].XCOORD;
						m4[1] = _arGCOORD[n4].YCOORD;
						m4[2] = _arGCOORD[n4].ZCOORD;
					}

					// Quadrilateral area is the sum of triangles 1-2-3 and 1-3-4, as computed by
					// GetQuadrilateralArea.
					fArea = GetQuadrilateralArea(m1, m2, m3, m4);

					if (geom > -1)
					{
						fTh = _arGELTH[geom].TH;
					}

					if (mat > -1)
					{
						fRHO = _arMISOSEL[mat].RHO;
					}
					else if (orth > -1)
					{
						fRHO = _arMORSMEL[orth].RHO;
					}
					else if (orths > -1)
					{
						fRHO = _arMORSSOL[orths].RHO;
					}

					if (mas > -1)
					{
						fMasX = _arMGMASS[mas].Mij[0, 0];
						fMasY = _arMGMASS[mas].Mij[1, 1];
						fMasZ = _arMGMASS[mas].Mij[2, 2];
					}

					fPressure = fArea * fTh;
					PressureGX[0] += fMasX + fRHO * fPressure;
					PressureGX[1] += fMasY + fRHO * fPressure;
					PressureGX[2] += fMasZ + fRHO * fPressure;
				}
			}

			// Every BGRAV card scales the same three sums by its own components. Column i belongs
			// to the i-th BGRAV card, not to a load case, which is why the caller maps it to a row
			// through the card's LLC.
			for (int i = 0; i < GetContainer<Bgrav>().Count; i++)
			{
				GravP[0, i] = PressureGX[0] * _arBGRAV[i].GX;
				GravP[1, i] = PressureGX[1] * _arBGRAV[i].GY;
				GravP[2, i] = PressureGX[2] * _arBGRAV[i].GZ;
			}
		}

		/// <summary>
		/// Turns a load case number into an array row by subtracting one, so LLC 1 is row 0. It
		/// does not look up TDLOAD identifiers, so rows line up with TDLOAD cards only when load
		/// cases are numbered 1, 2, 3 and so on. An LLC of 0 or below gives a negative row.
		/// </summary>
		private int GetLoadCaseIndex(int LoadCaseId)
		{
			return LoadCaseId - 1;
		}

		/// <summary>
		/// Inverse of GetLoadCaseIndex, used to label report rows: row 0 prints as load case 1.
		/// </summary>
		private int GetLoadCaseId(int LoadCaseIndex)
		{
			return LoadCaseIndex + 1;
		}

		/// <summary>
		/// Sums each BELOAD1 card into its load case row: RINT values 0 and 3 go to X, 1 and 4 to
		/// Y, and 2 and 5 to Z, so RINT needs at least six entries. Example: RINT {1, 0, -5, 1, 0,
		/// -5} adds 2 to X and -10 to Z. Progress is reported after the card has been added, so a
		/// cancel stops with that card already counted.
		/// </summary>
		private void GetLog_Pressure_BELOAD1(ref double[,] LoadP,
		                                     IProgressListener oProgress)
		{
			int nNumberOfBEAMLOAD = GetContainer<Beload1>().Count;
			int frac = nNumberOfBEAMLOAD / 150;
			if (frac < 1)
			{
				frac = 1;
			}

			for (int i = 0; i < nNumberOfBEAMLOAD; i++)
			{
				int j = GetLoadCaseIndex(Convert.ToInt32(_arBELOAD1[i].LLC));
				LoadP[0, j] += (_arBELOAD1[i].RINT[0] + _arBELOAD1[i].RINT[3]);
				LoadP[1, j] += (_arBELOAD1[i].RINT[1] + _arBELOAD1[i].RINT[4]);
				LoadP[2, j] += (_arBELOAD1[i].RINT[2] + _arBELOAD1[i].RINT[5]);
				if (i % frac == 0)
				{
					oProgress.UpdateProgress(
						"Calculating beam Load " + i + " of " +
						nNumberOfBEAMLOAD + " ", 30);
					if (oProgress.CancelRequested)
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// Adds normal pressure from BEUSLO cards with LOTYP 1 on triangular (25, 26) and
		/// quadrilateral (24, 28) elements. Each RLOAD component is multiplied by the element area
		/// and by the matching component of the element's unit normal. Cards on any other element
		/// type still need a valid LLC row but add zero, since area and normal stay zero. Cards
		/// whose ELNO matches no element are skipped.
		/// </summary>
		private void GetLog_Pressure_BEUSLO_Normal(ref double[,] LoadP,
		                                           IProgressListener oProgress)
		{
			int nNumberOfSurfLoad = GetContainer<Beuslo>().Count;
			int frac = nNumberOfSurfLoad / 150;
			if (frac < 1)
			{
				frac = 1;
			}

			for (int i = 0; i < nNumberOfSurfLoad; i++)
			{
				if (i % frac == 0)
				{
					oProgress.UpdateProgress(
						"Calculating normal pressure " + i + " of " +
						nNumberOfSurfLoad + " ", 50);
					if (oProgress.CancelRequested)
					{
						return;
					}
				}


				if (_arBEUSLO[i].LOTYP == 1)
				{
					double fArea = 0;
					double[] A = new double[3];
					double[] B = new double[3];
					double[] N = new double[3];
					double[] m1 = new double[3];
					double[] m2 = new double[3];
					double[] m3 = new double[3];
					double[] m4 = new double[3];

					// The element is found by matching its IdInternal to the card's ELNO; a result
					// of -1 skips the card.
					int gelm = (int) FindGELMNT1(_arBEUSLO[i].ELNO);
					if (gelm > -1)
					{
						if (_arGELMNT1[gelm].ELTYP == 25 ||
						    _arGELMNT1[gelm].ELTYP == 26)
						{
							int n1 = (int)
								FindGCOORD(
									_arGELMNT1[gelm].InternalNodes[0]);
							int n2 = (int)
								FindGCOORD(
									_arGELMNT1[gelm].InternalNodes[1]);
							int n3 = (int)
								FindGCOORD(
									_arGELMNT1[gelm].InternalNodes[2]);
							if (n1 > -1)
							{
								m1[0] = _arGCOORD[n1].XCOORD;
								m1[1] = _arGCOORD[n1].YCOORD;
								m1[2] = _arGCOORD[n1].ZCOORD;
							}

							if (n2 > -1)
							{
								m2[0] = _arGCOORD[n2].XCOORD;
								m2[1] = _arGCOORD[n2].YCOORD;
								m2[2] = _arGCOORD[n2].ZCOORD;
							}

							if (n3 > -1)
							{
								m3[0] = _arGCOORD[n3].XCOORD;
								m3[1] = _arGCOORD[n3].YCOORD;
								m3[2] = _arGCOORD[n3].ZCOORD;
							}

							// Edges run from node 1 to nodes 2 and 3, and the normal is B × A, the
							// reverse of the usual order. For nodes listed anticlockwise as seen
							// from +Z, it therefore points to -Z. Example: nodes (0,0,0), (1,0,0)
							// and (0,1,0) give N = (0, 0, -1) and area 0.5, so an RLOAD Z value of
							// 10 adds -5.
							for (int iDim = 0; iDim < 3; iDim++)
							{
								A[iDim] = m2[iDim] - m1[iDim];
								B[iDim] = m3[iDim] - m1[iDim];
							}

							N = GetCrossProduct(B, A);

							// A degenerate element with coincident or collinear nodes gives mag 0.
							// The divisions then produce NaN components, which carry into this row
							// and into the total.
							double mag = Math.Sqrt(
								Math.Pow(N[0], 2) +
								Math.Pow(N[1], 2) +
								Math.Pow(N[2], 2));
							N[0] = N[0] / mag;
							N[1] = N[1] / mag;
							N[2] = N[2] / mag;

							fArea = GetTriangularArea(m1, m2, m3);
						}
						else if (_arGELMNT1[gelm].ELTYP == 24 ||
						         _arGELMNT1[gelm].ELTYP == 28)
						{
							int n1 = (int)
								FindGCOORD(
									_arGELMNT1[gelm].InternalNodes[0]);
							int n2 = (int)
								FindGCOORD(
									_arGELMNT1[gelm].InternalNodes[1]);
							int n3 = (int)
								FindGCOORD(
									_arGELMNT1[gelm].InternalNodes[2]);
							int n4 = (int)
								FindGCOORD(
									_arGELMNT1[gelm].InternalNodes[3]);

							if (n1 > -1)
							{
								m1[0] = _arGCOORD[n1].XCOORD;
								m1[1] = _arGCOORD[n1].YCOORD;
								m1[2] = _arGCOORD[n1].ZCOORD;
							}

							if (n2 > -1)
							{
								m2[0] = _arGCOORD[n2].XCOORD;
								m2[1] = _arGCOORD[n2].YCOORD;
								m2[2] = _arGCOORD[n2].ZCOORD;
							}

							if (n3 > -1)
							{
								m3[0] = _arGCOORD[n3].XCOORD;
								m3[1] = _arGCOORD[n3].YCOORD;
								m3[2] = _arGCOORD[n3].ZCOORD;
							}

							if (n4 > -1)
							{
								m4[0] = _arGCOORD[n4].XCOORD;
								m4[1] = _arGCOORD[n4].YCOORD;
								m4[2] = _arGCOORD[n4].ZCOORD;
							}

							// For quadrilaterals the normal comes from the two diagonals, node 1
							// to 3 and node 2 to 4, again as B × A. For the unit square (0,0,0),
							// (1,0,0), (1,1,0), (0,1,0) this gives (0, 0, -1).
							for (int iDim = 0; iDim < 3; iDim++)
							{
								A[iDim] = m3[iDim] - m1[iDim];
								B[iDim] = m4[iDim] - m2[iDim];
							}

							N = GetCrossProduct(B, A);

							double mag = Math.Sqrt(
								Math.Pow(N[0], 2) +
								Math.Pow(N[1], 2) +
								Math.Pow(N[2], 2));
							N[0] = N[0] / mag;
							N[1] = N[1] / mag;
							N[2] = N[2] / mag;

							fArea = GetQuadrilateralArea(m1, m2, m3, m4);
						}

						// The row index is computed after the element branches, so the LLC must be
						// a valid row even for element types that add nothing.
						int nLoadType =
							GetLoadCaseIndex(Convert.ToInt32(_arBEUSLO[i].LLC));
						LoadP[0, nLoadType] += _arBEUSLO[i].RLOAD[0] * fArea *
						                       N[0];
						LoadP[1, nLoadType] += _arBEUSLO[i].RLOAD[1] * fArea *
						                       N[1];
						LoadP[2, nLoadType] += _arBEUSLO[i].RLOAD[2] * fArea *
						                       N[2];
					}
				}
			}
		}

		/// <summary>
		/// Adds component pressure from BEUSLO cards with LOTYP 2: each RLOAD component times the
		/// element area goes straight into X, Y and Z, with no normal. Example: a unit-square
		/// quadrilateral with RLOAD {0, 0, -2} adds -2 to Z. Element lookup, area and the valid-row
		/// rule are the same as in the normal-pressure helper.
		/// </summary>
		private void GetLog_Pressure_BEUSLO_Component(ref double[,] LoadP,
		                                              IProgressListener oProgress)
		{
			int nNumberOfSurfLoad = GetContainer<Beuslo>().Count;
			int frac = nNumberOfSurfLoad / 150;
			if (frac < 1)
			{
				frac = 1;
			}

			for (int i = 0; i < nNumberOfSurfLoad; i++)
			{
				if (i % frac == 0)
				{
					oProgress.UpdateProgress(
						"Calculating surface element component pressure " +
						i + " of " + nNumberOfSurfLoad + " ", 70);
					if (oProgress.CancelRequested)
					{
						return;
					}
				}


				if (_arBEUSLO[i].LOTYP == 2)
				{
					double fArea = 0;
					double[] m1 = new double[3];
					double[] m2 = new double[3];
					double[] m3 = new double[3];
					double[] m4 = new double[3];

					int gelm = (int) FindGELMNT1(_arBEUSLO[i].ELNO);
					if (gelm > -1)
					{
						if (_arGELMNT1[gelm].ELTYP == 25 ||
						    _arGELMNT1[gelm].ELTYP == 26)
						{
							int n1 = (int)
								FindGCOORD(
									_arGELMNT1[gelm].InternalNodes[0]);
							int n2 = (int)
								FindGCOORD(
									_arGELMNT1[gelm].InternalNodes[1]);
							int n3 = (int)
								FindGCOORD(
									_arGELMNT1[gelm].InternalNodes[2]);
							if (n1 > -1)
							{
								m1[0] = _arGCOORD[n1].XCOORD;
								m1[1] = _arGCOORD[n1].YCOORD;
								m1[2] = _arGCOORD[n1].ZCOORD;
							}

							if (n2 > -1)
							{
								m2[0] = _arGCOORD[n2].XCOORD;
								m2[1] = _arGCOORD[n2].YCOORD;
								m2[2] = _arGCOORD[n2].ZCOORD;
							}

							if (n3 > -1)
							{
								m3[0] = _arGCOORD[n3].XCOORD;
								m3[1] = _arGCOORD[n3].YCOORD;
								m3[2] = _arGCOORD[n3].ZCOORD;
							}

							fArea = GetTriangularArea(m1, m2, m3);
						}
						else if (_arGELMNT1[gelm].ELTYP == 24 ||
						         _arGELMNT1[gelm].ELTYP == 28)
						{
							int n1 = (int)
								FindGCOORD(
									_arGELMNT1[gelm].InternalNodes[0]);
							int n2 = (int)
								FindGCOORD(
									_arGELMNT1[gelm].InternalNodes[1]);
							int n3 = (int)
								FindGCOORD(
									_arGELMNT1[gelm].InternalNodes[2]);
							int n4 = (int)
								FindGCOORD(
									_arGELMNT1[gelm].InternalNodes[3]);

							if (n1 > -1)
							{
								m1[0] = _arGCOORD[n1].XCOORD;
								m1[1] = _arGCOORD[n1].YCOORD;
								m1[2] = _arGCOORD[n1].ZCOORD;
							}

							if (n2 > -1)
							{
								m2[0] = _arGCOORD[n2].XCOORD;
								m2[1] = _arGCOORD[n2].YCOORD;
								m2[2] = _arGCOORD[n2].ZCOORD;
							}

							if (n3 > -1)
							{
								m3[0] = _arGCOORD[n3].XCOORD;
								m3[1] = _arGCOORD[n3].YCOORD;
								m3[2] = _arGCOORD[n3].ZCOORD;
							}

							if (n4 > -1)
							{
								m4[0] = _arGCOORD[n4].XCOORD;
								m4[1] = _arGCOORD[n4].YCOORD;
								m4[2] = _arGCOORD[n4].ZCOORD;
							}

							fArea = GetQuadrilateralArea(m1, m2, m3, m4);
						}

						int nLoadType =
							GetLoadCaseIndex(Convert.ToInt32(_arBEUSLO[i].LLC));
						LoadP[0, nLoadType] += _arBEUSLO[i].RLOAD[0] * fArea;
						LoadP[1, nLoadType] += _arBEUSLO[i].RLOAD[1] * fArea;
						LoadP[2, nLoadType] += _arBEUSLO[i].RLOAD[2] * fArea;
					}
				}
			}
		}

		/// <summary>
		/// Adds the first three load values of each BNLOAD card, RLOAD1 to RLOAD3, to X, Y and Z of
		/// row LLC minus one. RLOAD4 to RLOAD6 and the imaginary parts are not summed.
		/// </summary>
		private void GetLog_Pressure_BNLOAD(ref double[,] LoadP,
		                                    IProgressListener oProgress)
		{
			int nNumberOfNodeLoad = GetContainer<Bnload>().Count;
			int frac = nNumberOfNodeLoad / 150;
			if (frac < 1)
			{
				frac = 1;
			}

			for (int i = 0; i < nNumberOfNodeLoad; i++)
			{
				int vectPos = GetLoadCaseIndex(Convert.ToInt32(_arBNLOAD[i].LLC));
				LoadP[0, vectPos] += _arBNLOAD[i].RLOAD1;
				LoadP[1, vectPos] += _arBNLOAD[i].RLOAD2;
				LoadP[2, vectPos] += _arBNLOAD[i].RLOAD3;
				if (i % frac == 0)
				{
					oProgress.UpdateProgress(
						"Calculating node loads " + i + " of " +
						nNumberOfNodeLoad + " ", 90);
					if (oProgress.CancelRequested)
					{
						return;
					}
				}
			}
		}

		/// <summary>
		/// Linear search that returns the position of the first element whose IdInternal equals
		/// ELNO, as a double, or -1 when none does; callers cast the result to int. With duplicate
		/// ids the earliest wins. The Find* methods below follow the same pattern, each a full
		/// scan, so the gravity walk costs about elements times cards.
		/// </summary>
		private double FindGELMNT1(double ELNO)
		{
			double index = -1;
			for (int i = 0; i < GetContainer<Gelmnt1>().Count; i++)
			{
				if (_arGELMNT1[i].IdInternal == ELNO)
				{
					index = i;
					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Position of the first GELREF1 card whose ELNO equals the given element id, or -1.
		/// </summary>
		private double FindGELREF1(double ELNO)
		{
			double index = -1;
			for (int i = 0; i < GetContainer<Gelref1>().Count; i++)
			{
				if (_arGELREF1[i].ELNO == ELNO)
				{
					index = i;
					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Position of the first GCOORD card whose NODENO matches, or -1; the match is exact
		/// floating-point equality.
		/// </summary>
		private double FindGCOORD(double NODENO)
		{
			double index = -1;
			for (int i = 0; i < GetContainer<Gcoord>().Count; i++)
			{
				if (_arGCOORD[i].NODENO == NODENO)
				{
					index = i;
					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Position of the first GBEAMG card with the given GEONO, or -1.
		/// </summary>
		private double FindGBEAMG(double GEONO)
		{
			double index = -1;
			for (int i = 0; i < GetContainer<Gbeamg>().Count; i++)
			{
				if (_arGBEAMG[i].GEONO == GEONO)
				{
					index = i;
					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Position of the first MISOSEL card with the given material number, or -1.
		/// </summary>
		private double FindMISOSEL(double MATNO)
		{
			double index = -1;
			for (int i = 0; i < GetContainer<Misosel>().Count; i++)
			{
				if (_arMISOSEL[i].Matno == MATNO)
				{
					index = i;
					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Position of the first MORSMEL card with the given material number, or -1; used only as a
		/// density fallback for quadrilaterals.
		/// </summary>
		private double FindMORSMEL(double MATNO)
		{
			double index = -1;
			for (int i = 0; i < GetContainer<Morsmel>().Count; i++)
			{
				if (_arMORSMEL[i].Matno == MATNO)
				{
					index = i;
					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Position of the first MORSSOL card with the given material number, or -1; the last
		/// density fallback for quadrilaterals.
		/// </summary>
		private double FindMORSSOL(double MATNO)
		{
			double index = -1;
			for (int i = 0; i < GetContainer<Morssol>().Count; i++)
			{
				if (_arMORSSOL[i].Matno == MATNO)
				{
					index = i;
					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Position of the first MGMASS card with the given material number, or -1.
		/// </summary>
		private double FindMGMASS(double MATNO)
		{
			double index = -1;
			for (int i = 0; i < GetContainer<Mgmass>().Count; i++)
			{
				if (_arMGMASS[i].Matno == MATNO)
				{
					index = i;
					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Position of the first GELTH card with the given GEONO, or -1.
		/// </summary>
		private double FindGELTH(double GEONO)
		{
			double index = -1;
			for (int i = 0; i < GetContainer<GELTH>().Count; i++)
			{
				if (_arGELTH[i].GEONO == GEONO)
				{
					index = i;
					break;
				}
			}

			return index;
		}

		/// <summary>
		/// Standard cross product A × B. Swapping the arguments flips the sign, and the
		/// normal-pressure helper passes (B, A), which gives the reversed direction.
		/// </summary>
		private double[] GetCrossProduct(double[] A, double[] B)
		{
			double[] C ={
				A[1] * B[2] - A[2] * B[1],
				A[2] * B[0] - A[0] * B[2],
				A[0] * B[1] - A[1] * B[0]
			};
			return C;
		}

		/// <summary>
		/// Heron's formula from the three side lengths: s is half the perimeter, and the area is
		/// the square root of s(s-a)(s-b)(s-c). Example: sides 3, 4 and 5 give s = 6 and area
		/// √(6·3·2·1) = 6. For collinear points the product is zero, and rounding can push it just
		/// below zero, where Math.Sqrt returns NaN.
		/// </summary>
		private double GetTriangularArea(double[] N1, double[] N2, double[] N3)
		{
			double[] l = new double[3];

			l[0] = Math.Sqrt(Math.Pow(N2[0] - N1[0], 2) +
			                 Math.Pow(N2[1] - N1[1], 2) +
			                 Math.Pow(N2[2] - N1[2], 2));
			l[1] = Math.Sqrt(Math.Pow(N3[0] - N2[0], 2) +
			                 Math.Pow(N3[1] - N2[1], 2) +
			                 Math.Pow(N3[2] - N2[2], 2));
			l[2] = Math.Sqrt(Math.Pow(N3[0] - N1[0], 2) +
			                 Math.Pow(N3[1] - N1[1], 2) +
			                 Math.Pow(N3[2] - N1[2], 2));

			double s = (l[0] + l[1] + l[2]) / 2;
			return Math.Sqrt(s * (s - l[0]) * (s - l[1]) * (s - l[2]));
		}

		/// <summary>
		/// Splits the quadrilateral along the diagonal from N1 to N3 and adds the two triangles.
		/// This equals the true area when that diagonal lies inside a planar quadrilateral.
		/// Example: the unit square gives 0.5 + 0.5 = 1.
		/// </summary>
		private double GetQuadrilateralArea(double[] N1, double[] N2, double[] N3, double[] N4)
		{
			return GetTriangularArea(N1, N2, N3) +
			       GetTriangularArea(N1, N3, N4);
		}

		#endregion

		/// <summary>
		/// Builds a new container on every call that holds the model's own list instances, not
		/// copies, so adding to a returned list changes the model. The order is fixed and matters,
		/// because AddCard picks the first list that accepts a type; that is why Textdata cards go
		/// into the heading list. _arIDENT is not included.
		/// </summary>
		public override CardContainer<IList> GetAllLists()
		{
			CardContainer<IList> containers = new ();
			containers.Add(_arHeadingTEXTDATA);
			containers.Add(_arDateTEXTDATA);
			containers.Add(_arGNODE);
			containers.Add(_arGCOORD);
			containers.Add(_arGECCEN);
			containers.Add(_arGELMNT1);
			containers.Add(_arGELREF1);
			containers.Add(_arGBARM);
			containers.Add(_arGBOX);
			containers.Add(_arGIORH);
			containers.Add(_arGUSYI);
			containers.Add(_arGLSEC);
			containers.Add(_arGCHAN);
			containers.Add(_arGPIPE);
			containers.Add(_arGELTH);
			containers.Add(_arGBEAMG);
			containers.Add(_arMISOSEL);
			containers.Add(_arMORSMEL);
			containers.Add(_arMORSSOL);
			containers.Add(_arGUNIVEC);
			containers.Add(_arTDSETNAM);
			containers.Add(_arGSETMEMB);
			containers.Add(_arTEXT);
			containers.Add(_arTDSECT);
			containers.Add(_arTDMATER);
			containers.Add(_arTEXTDATA);

			containers.Add(_arBNTRCOS);
			containers.Add(_arMTRMEL);
			containers.Add(_arMTRSOL);
			containers.Add(_arBNDOF);
			containers.Add(_arBLDEP);
			containers.Add(_arBNBCD);
			containers.Add(_arBNDISPL);
			containers.Add(_arBNTEMP);

			containers.Add(_arTDLOAD);
			containers.Add(_arBNLOAD);
			containers.Add(_arBNMASS);
			containers.Add(_arBGRAV);
			containers.Add(_arBRIGAC);
			containers.Add(_arBRIGDI);
			containers.Add(_arBRIGVE);
			containers.Add(_arBELOAD1);
			containers.Add(_arBEUSLO);
			containers.Add(_arBEISTE);

			containers.Add(_arMAXSPR);
			containers.Add(_arMGSPRNG);
			containers.Add(_arMshglsp);
			containers.Add(_arMGMASS);
			return containers;
		}

		/// <summary>
		/// Adds the card to the first list in GetAllLists that implements IList&lt;T&gt;, and
		/// throws KeyNotFoundException when none does. T is the compile-time type of the argument,
		/// and generic lists are invariant. A card passed as object, or through an interface such
		/// as IMaterial, therefore finds no list and throws, even if its runtime type has one. Each
		/// call rebuilds the container list.
		/// </summary>
		public void AddCard<T>(T card)
		{
			foreach (IList list in GetAllLists())
			{
				if (list is IList<T> typedList)
				{
					typedList.Add(card);
					return;
				}
			}

			throw new KeyNotFoundException("No such card type in object model: "
			                               + typeof(T));
		}

		#region sesamWrite

		/// <summary>
		/// Writes the whole model to femPath as fixed-column records, in this order: IDENT, heading
		/// and date text, TDLOAD names, nodes with coordinates, eccentricities, elements and their
		/// references, sections, set names and members, thickness, transformations, boundary
		/// conditions, materials, springs and masses, then load cards. File.CreateText overwrites
		/// any existing file. The file is created before the try block, so a failure to create it
		/// propagates to the caller. Any exception inside the block is logged, aborts progress and
		/// returns false, leaving the partly written file without its IEND record.
		/// </summary>
		public bool WriteToFem(string femPath, int subcaseIndex,
		                       IProgressListener oProgress,
		                       LoggerBase logger)
		{
			bool success = true;
			string lineNr = "";
			// The invariant culture keeps a dot as the decimal separator in the lines built by
			// hand below, matching GetSESAMFormat.
			var dnfi = CultureInfo.InvariantCulture.NumberFormat;
			StreamWriter oFile = File.CreateText(femPath);
			try
			{
				oProgress.StartTask("Saving converted data to a file.", 100);
				// IDENT is the first record; its fourth field is written as 0.
				oFile.Write(GetSESAMFormat("IDENT", _arIDENT.Slevel,
				                           _arIDENT.Seltyp,
				                           _arIDENT.Selmod, 0));

				foreach (Textdata oText in _arHeadingTEXTDATA)
				{
					oFile.Write(GetSESAMFormat("TEXT", oText.TYPE,
					                           oText.SUBTYPE, oText.NRECS,
					                           oText.NBYTE));
					foreach (string s in oText.TXTLINE)
					{
						// Text lines are indented by eight spaces and cut to 72 characters, so a
						// line of 72 characters is written whole and one of 80 loses its last 8.
						if (s.Length < 73)
						{
							oFile.WriteLine("        " + s);
						}
						else
						{
							oFile.WriteLine("        " + s.Substring(0, 72));
						}
					}
				}

				foreach (Textdata oText in _arDateTEXTDATA)
				{
					oFile.Write(GetSESAMFormat("DATE", oText.TYPE,
					                           oText.SUBTYPE, oText.NRECS,
					                           oText.NBYTE));
					foreach (string s in oText.TXTLINE)
					{
						if (s.Length < 73)
						{
							oFile.WriteLine("        " + s);
						}
						else
						{
							oFile.WriteLine("        " + s.Substring(0, 72));
						}
					}
				}

				//write tdload
				foreach (Tdload tdload in GetContainer<Tdload>())
				{
					// Each TDLOAD card takes a header with the fields 4, LID, 100 plus the name
					// length, and 0, followed by the name on its own indented line. A name of 4
					// characters gives 104.
					oFile.Write(
						GetSESAMFormat("TDLOAD", 4, tdload.LID,
						               100 + tdload.NAME.Length, 0));
					oFile.WriteLine("        " + tdload.NAME);
				}

//Write nodes
				for (int i = 0; i < GetContainer<Gnode>().Count; i++)
				{
					Gnode gnode = _arGNODE[i];
					oFile.Write(GetSESAMFormat("GNODE", gnode.IdExternal,
					                           gnode.IdInternal, gnode.NDOF,
					                           gnode.ODOF));
					Gcoord gcord = _arGCOORD[i];
					oFile.Write(
						GetSESAMFormat("GCOORD", gcord.NODENO, gcord.XCOORD,
						               gcord.YCOORD, gcord.ZCOORD));
				}

				// Progress steps mark coarse stages of the write: 5 after the nodes, then 15, 30,
				// 50, 70, 90, 90 and 95 further on.
				oProgress.UpdateProgress(5);
//Write eccentricities.
				foreach (Geccen gecc in GetContainer<Geccen>())
				{
					oFile.Write(GetSESAMFormat("GECCEN", gecc.ECCNO, gecc.EX,
					                           gecc.EY, gecc.EZ));
				}

//Write elements
				foreach (Gelmnt1 gelmnt1 in GetContainer<Gelmnt1>())
				{
					oFile.Write(
						GetSESAMFormat("GELMNT1", gelmnt1.IdExternal,
						               gelmnt1.IdInternal, gelmnt1.ELTYP,
						               gelmnt1.ELTYAD));
					// Node numbers follow in rows of four, (Length - 1) / 4 + 1 rows in all, with
					// GetId writing 0 past the last node. Example: 8 nodes give two full rows, and
					// 3 nodes give one row ending in 0. An empty node array gives one row of
					// zeros, since -1 / 4 is 0 in integer division.
					for (int i = 0;
					     i <= (gelmnt1.InternalNodes.Length - 1) / 4; i++)
					{
						oFile.Write(GetSESAMFormat("       ",
						                           GetId(i * 4, gelmnt1),
						                           GetId(1 + i * 4, gelmnt1),
						                           GetId(2 + i * 4, gelmnt1),
						                           GetId(3 + i * 4, gelmnt1)));
					}
				}

				//Write Element attributtes
				foreach (Gelref1 gelref1 in GetContainer<Gelref1>())
				{
					oFile.Write(GetSESAMFormat("GELREF1", gelref1.ELNO,
					                           gelref1.MATNO, gelref1.ADDNO,
					                           gelref1.INTNO));
					oFile.Write(GetSESAMFormat("       ", gelref1.MINTNO,
					                           gelref1.STRANO, gelref1.STRENO,
					                           gelref1.STREPONO));
					oFile.Write(GetSESAMFormat("       ", gelref1.GEONO,
					                           gelref1.FIXNO, gelref1.ECCNO,
					                           gelref1.TRANSNO));
					// An ECCNO of -1 adds a fourth row with up to four values from ECCNOS,
					// zero-filled when the array is shorter.
					if (gelref1.ECCNO == -1)
					{
						oFile.Write(
							GetSESAMFormat(
								"       ",
								gelref1.ECCNOS.Length < 1 ? 0 :
								gelref1.ECCNOS[0],
								gelref1.ECCNOS.Length > 1 ?
									gelref1.ECCNOS[1] : 0,
								gelref1.ECCNOS.Length > 2 ?
									gelref1.ECCNOS[2] : 0,
								gelref1.ECCNOS.Length > 3 ?
									gelref1.ECCNOS[3] : 0));
					}
				}

				oProgress.UpdateProgress(15);
				//Write out sections
				//BARM
				foreach (Gbarm oArr in GetContainer<Gbarm>())
				{
					// Each section card writes a header row with its label and continuation rows
					// with a blank label of the same width; unused trailing fields are written as
					// 0.
					oFile.Write(GetSESAMFormat("GBARM", oArr.GEONO, oArr.HZ,
					                           oArr.BT, oArr.BB));
					oFile.Write(GetSESAMFormat("     ", oArr.SFY, oArr.SFZ,
					                           oArr.NLOBY, oArr.NLOBZ));
				}

//BOX
				foreach (Gbox oArr in GetContainer<Gbox>())
				{
					oFile.Write(GetSESAMFormat("GBOX", oArr.GEONO, oArr.HZ,
					                           oArr.TY, oArr.TB));
					oFile.Write(GetSESAMFormat("    ", oArr.TT, oArr.BY,
					                           oArr.SFY, oArr.SFZ));
					// The third GBOX row uses the two-value overload, so it is shorter than the
					// other rows.
					oFile.Write(GetSESAMFormat("    ", oArr.NLOBY, oArr.NLOBZ));
				}

//GIOHR
				foreach (Giorh oArr in GetContainer<Giorh>())
				{
					oFile.Write(GetSESAMFormat("GIORH", oArr.GEONO, oArr.HZ,
					                           oArr.TY, oArr.BT));
					oFile.Write(GetSESAMFormat("     ", oArr.TT, oArr.BB,
					                           oArr.TB, oArr.SFY));
					oFile.Write(GetSESAMFormat("     ", oArr.SFZ, oArr.NLOBYT,
					                           oArr.NLOBYB, oArr.NLOBZ));
				}

				//GUSYI
				foreach (Gusyi oArr in GetContainer<Gusyi>())
				{
					oFile.Write(GetSESAMFormat("GUSYI", oArr.GEONO, oArr.HZ,
					                           oArr.TY, oArr.BT));
					oFile.Write(GetSESAMFormat("     ", oArr.B1, oArr.TT,
					                           oArr.BB, oArr.B2));
					oFile.Write(GetSESAMFormat("     ", oArr.TB, oArr.SFY,
					                           oArr.SFZ, oArr.NLOBYT));
					oFile.Write(GetSESAMFormat("     ", oArr.NLOBYB, oArr.NLOBZ,
					                           0, 0));
				}

				//GLSEC
				foreach (GLSEC oArr in GetContainer<GLSEC>())
				{
					oFile.Write(GetSESAMFormat("GLSEC", oArr.GEONO, oArr.HZ,
					                           oArr.TY, oArr.BY));
					oFile.Write(GetSESAMFormat("     ", oArr.TZ, oArr.SFY,
					                           oArr.SFZ, oArr.K));
					oFile.Write(GetSESAMFormat("     ", oArr.NLOBY, oArr.NLOBZ,
					                           0, 0));
				}

				//GCHAN
				foreach (GCHAN oArr in GetContainer<GCHAN>())
				{
					oFile.Write(GetSESAMFormat("GCHAN", oArr.GEONO, oArr.HZ,
					                           oArr.TY, oArr.BY));
					oFile.Write(GetSESAMFormat("     ", oArr.TZ, oArr.SFY,
					                           oArr.SFZ, 0));
					oFile.Write(GetSESAMFormat("     ", oArr.K, oArr.NLOBY,
					                           oArr.NLOBZ, 0));
				}

				oProgress.UpdateProgress(30);
				//GPIPE
				foreach (Gpipe oArr in GetContainer<Gpipe>())
				{
					oFile.Write(GetSESAMFormat("GPIPE", oArr.GEONO, oArr.DI,
					                           oArr.DY, oArr.T));
					oFile.Write(GetSESAMFormat("     ", oArr.SFY, oArr.SFZ,
					                           oArr.NCIR,
					                           oArr.NRAD));
				}

				foreach (Gbeamg oArr in GetContainer<Gbeamg>())
				{
					// The second GBEAMG field is written as 0.0; AREA and IX follow it.
					oFile.Write(GetSESAMFormat("GBEAMG", oArr.GEONO, 0.0,
					                           oArr.AREA, oArr.IX));
					oFile.Write(GetSESAMFormat("      ", oArr.IY, oArr.IZ,
					                           oArr.IYZ,
					                           oArr.WXMIN));
					oFile.Write(GetSESAMFormat("      ", oArr.WYMIN, oArr.WZMIN,
					                           oArr.SHARY,
					                           oArr.SHARZ));
					oFile.Write(GetSESAMFormat("      ", oArr.SHCENY,
					                           oArr.SHCENZ, oArr.SY,
					                           oArr.SZ));
				}

				foreach (Tdsect oArr in GetContainer<Tdsect>())
				{
					// TDSECT and TDMATER use the same header layout as TDLOAD, with Geono in place
					// of the load id and the text on the next line.
					oFile.Write(GetSESAMFormat("TDSECT", 4, oArr.Geono, 100 + oArr.Text.Length, 0));
					oFile.WriteLine("        " + oArr.Text);
				}

				foreach (Tdmater oArr in GetContainer<Tdmater>())
				{
					oFile.Write(GetSESAMFormat("TDMATER", 4, oArr.Geono, 100 + oArr.Text.Length, 0));
					oFile.WriteLine("        " + oArr.Text);
				}


				//Write node orientation
				foreach (Gunivec oArr in GetContainer<Gunivec>())
				{
					oFile.Write(
						GetSESAMFormat("GUNIVEC", oArr.TRANSNO, oArr.UNIX,
						               oArr.UNIY,
						               oArr.UNIZ));
				}

				//Write set names
				foreach (Tdsetnam oArr in GetContainer<Tdsetnam>())
				{
					oFile.Write(
						GetSESAMFormat("TDSETNAM", oArr.Nfield, oArr.Isref,
						               oArr.Codnam, oArr.Codtxt));
					// The set name goes on its own line after the header and is not cut to any
					// length.
					oFile.WriteLine("        " + oArr.Setname);
				}

				//Write set members
				foreach (Gsetmemb oArr in GetContainer<Gsetmemb>())
				{
					oFile.Write(
						GetSESAMFormat("GSETMEMB", oArr.NFIELD, oArr.ISREF,
						               oArr.INDEX, oArr.ISTYPE));
					// The data line starts with ISORIG, which counts as the first of four values
					// per row. Each IRMEMB value then goes into the next slot, and a new indented
					// row starts after four. Example: ISORIG and five members give row one as
					// ISORIG, m1, m2, m3 and row two as m4, m5 followed by two zero fill values.
					string line = string.Format(dnfi, "        {0,16:e8}", oArr.ISORIG);
					int count = 1;
					foreach (int oVal in oArr.IRMEMB)
					{
						double d = oVal;
						count++;
						if (count > 4)
						{
							count = 1;
							line += "\r\n        ";
						}

						line += string.Format(dnfi, "{0,16:e8}", d);
					}

					//over for the empty numbers
					if (count < 4)
					{
						//last line isn't full, add zeros to remaining coordinates.
						for (int c = count; c < 4; c++)
						{
							line += string.Format(dnfi, "{0,16:e8}", 0.0);
						}
					}

					line += "\r\n";
					oFile.Write(line);
				}

				oProgress.UpdateProgress(50);
				//Write element thickness
				foreach (GELTH oArr in GetContainer<GELTH>())
				{
					// A GELTH with a name is preceded by a TEXT record with the fields 6, GEONO, 1
					// and 72, and the name on its own line. Unlike heading text, this name is not
					// cut to 72 characters.
					if (!string.IsNullOrEmpty(oArr.NAME))
					{
						oFile.Write(GetSESAMFormat("TEXT", 6, oArr.GEONO, 1, 72));
						oFile.WriteLine("        " + oArr.NAME);
					}

					oFile.Write(GetSESAMFormat("GELTH", oArr.GEONO, oArr.TH,
					                           oArr.NINT, 0));
				}

				//Write Bn transformations
				foreach (Bntrcos oArr in GetContainer<Bntrcos>())
				{
					// The nine direction cosines are written column by column, C11, C21, C31, then
					// C12 and so on, over three rows, with the last two fields zero.
					oFile.Write(
						GetSESAMFormat("BNTRCOS", oArr.TRANSNO, oArr.C11,
						               oArr.C21,
						               oArr.C31));
					oFile.Write(GetSESAMFormat("       ", oArr.C12, oArr.C22,
					                           oArr.C32,
					                           oArr.C13));
					oFile.Write(GetSESAMFormat("       ", oArr.C23, oArr.C33, 0,
					                           0));
				}

				//Write element angle
				foreach (Mtrmel oArr in GetContainer<Mtrmel>())
				{
					oFile.Write(GetSESAMFormat("MTRMEL", oArr.ELNO, oArr.OANG,
					                           0, 0));
				}

				//Write element to element down transformations
				foreach (Mtrsol oArr in GetContainer<Mtrsol>())
				{
					oFile.Write(
						GetSESAMFormat("MTRSOL", oArr.ELNO, oArr.TRANS2, 0,
						               0));
				}

				//Write node degrees of freedom
				foreach (Bndof oArr in GetContainer<Bndof>())
				{
					oFile.Write(
						GetSESAMFormat("BNDOF", oArr.NODENO, oArr.TRANSD,
						               oArr.TRANSR, 0));
				}

				//Write dependent nodes
				foreach (Bldep oArr in GetContainer<Bldep>())
				{
					oFile.Write(
						GetSESAMFormat("BLDEP", oArr.NODENO, oArr.CNOD,
						               oArr.NDDOF,
						               oArr.NDEP));
					// After its header, BLDEP writes one row per DEPDOF entry, holding the
					// dependent and independent degree of freedom and the factor.
					foreach (Bldepdof oTyp in oArr.DEPDOF)
					{
						oFile.Write(GetSESAMFormat("  ", oTyp.DEPDOFi,
						                           oTyp.INDEPDOFi, oTyp.Bij, 0));
					}
				}

				//Write node boundary conditions
				foreach (Bnbcd oArr in GetContainer<Bnbcd>())
				{
					// Fix must hold at least six entries; each is cast to int before being
					// written.
					oFile.Write(GetSESAMFormat("BNBCD", oArr.NODENO, oArr.NDOF,
					                           (int)oArr.Fix[0],
					                           (int)oArr.Fix[1]));
					oFile.Write(GetSESAMFormat("     ", (int)oArr.Fix[2],
					                           (int)oArr.Fix[3],
					                           (int)oArr.Fix[4],
					                           (int)oArr.Fix[5]));
				}

				oProgress.UpdateProgress(70);
				//Write enforced nodal displacements
				foreach (Bndispl oArr in GetContainer<Bndispl>())
				{
					oFile.Write(GetSESAMFormat("BNDISPL", oArr.LLC, oArr.DTYPE,
					                           oArr.COMPLX, 0));
					oFile.Write(GetSESAMFormat("       ", oArr.NODENO,
					                           oArr.NDOF, oArr.Rdispl[0],
					                           oArr.Rdispl[1]));
					// The third row, with Rdispl[2] to Rdispl[5], is written only for NDOF above
					// 2, so NDOF 1 or 2 writes the first two values alone. The same NDOF rule
					// applies to BNTEMP, BNLOAD and BNMASS below.
					if (oArr.NDOF > 2)
					{
						oFile.Write(
							GetSESAMFormat("       ", oArr.Rdispl[2],
							               oArr.Rdispl[3],
							               oArr.Rdispl[4], oArr.Rdispl[5]));
					}
				}

				//Write node temperatures.
				foreach (Bntemp oArr in GetContainer<Bntemp>())
				{
					oFile.Write(GetSESAMFormat("BNTEMP", oArr.LLC, oArr.DTYPE,
					                           oArr.COMPLX, 0));
					oFile.Write(GetSESAMFormat("      ", oArr.NODENO,
					                           oArr.NDOF, oArr.RTEMP1,
					                           oArr.RTEMP2));
					if (oArr.NDOF > 2)
					{
						oFile.Write(
							GetSESAMFormat("       ", oArr.RTEMP3, oArr.RTEMP4,
							               oArr.RTEMP5, oArr.RTEMP6));
					}
				}

				//Write Misosel
				foreach (Misosel oArr in GetContainer<Misosel>())
				{
					oFile.Write(GetSESAMFormat("MISOSEL", oArr.Matno,
					                           oArr.YOUNG, oArr.POISS,
					                           oArr.RHO));
					oFile.Write(GetSESAMFormat("       ", oArr.DAMP, oArr.ALPHA,
					                           0, 0));
				}

				//Write Morsmel
				foreach (Morsmel oArr in GetContainer<Morsmel>())
				{
					oFile.Write(GetSESAMFormat("MORSMEL", oArr.Matno, oArr.Q1,
					                           oArr.Q2, oArr.Q3));
					oFile.Write(GetSESAMFormat("       ", oArr.RHO, oArr.D11,
					                           oArr.D21, oArr.D22));
					oFile.Write(
						GetSESAMFormat("       ", oArr.D31, oArr.D32, oArr.D33,
						               oArr.PS1));
					oFile.Write(
						GetSESAMFormat("       ", oArr.PS2, oArr.DAMP1,
						               oArr.DAMP2, oArr.ALPHA1));
					oFile.Write(
						GetSESAMFormat("       ", oArr.ALPHA2, 0, 0, 0));
				}

				//Write Morssol
				foreach (Morssol oArr in GetContainer<Morssol>())
				{
					oFile.Write(GetSESAMFormat("MORSSOL", oArr.Matno, oArr.RHO,
					                           oArr.D11, oArr.D21));
					oFile.Write(GetSESAMFormat("       ", oArr.D22, oArr.D31,
					                           oArr.D32, oArr.D33));
					oFile.Write(GetSESAMFormat("       ", oArr.D41, oArr.D42,
					                           oArr.D43, oArr.D44));
					oFile.Write(GetSESAMFormat("       ", oArr.D51, oArr.D52,
					                           oArr.D53, oArr.D54));
					oFile.Write(GetSESAMFormat("       ", oArr.D55, oArr.D61,
					                           oArr.D62, oArr.D63));
					oFile.Write(GetSESAMFormat("       ", oArr.D64, oArr.D65,
					                           oArr.D66, oArr.DAMP1));
					oFile.Write(
						GetSESAMFormat("       ", oArr.DAMP2, oArr.DAMP3,
						               oArr.ALPHA1, oArr.ALPHA2));
					oFile.Write(
						GetSESAMFormat("       ", oArr.ALPHA3, oArr.TRANSNO, 0,
						               0));
				}

				oProgress.UpdateProgress(90);
				//Write axial spring stiffness and mass
				foreach (Maxspr oArr in GetContainer<Maxspr>())
				{
					oFile.Write(GetSESAMFormat("MAXSPR", oArr.Matno, oArr.SCON,
					                           0.0, 0.0));
				}

				//Write ground springs
				foreach (Mgsprng oArr in GetContainer<Mgsprng>())
				{
					// Ground spring stiffness is written as the lower triangle of Kij, column by
					// column, read with indices starting at 1, whereas the MGMASS block below
					// reads Mij from index 0. NDOF 1 gives one value, 3 gives six, and 6 gives
					// twenty-one.
					if (oArr.NDOF == 1)
					{
						oFile.Write(GetSESAMFormat("MGSPRNG", oArr.Matno,
						                           oArr.NDOF, oArr.Kij[1, 1],
						                           0));
					}
					else if (oArr.NDOF == 3)
					{
						oFile.Write(
							GetSESAMFormat("MGSPRNG", oArr.Matno, oArr.NDOF,
							               oArr.Kij[1, 1], oArr.Kij[2, 1]));
						oFile.Write(
							GetSESAMFormat("       ", oArr.Kij[3, 1],
							               oArr.Kij[2, 2], oArr.Kij[3, 2],
							               oArr.Kij[3, 3]));
					}
					else if (oArr.NDOF == 6)
					{
						oFile.Write(
							GetSESAMFormat("MGSPRNG", oArr.Matno, oArr.NDOF,
							               oArr.Kij[1, 1], oArr.Kij[2, 1]));
						oFile.Write(
							GetSESAMFormat("       ", oArr.Kij[3, 1],
							               oArr.Kij[4, 1], oArr.Kij[5, 1],
							               oArr.Kij[6, 1]));
						oFile.Write(GetSESAMFormat("       ", oArr.Kij[2, 2],
						                           oArr.Kij[3, 2], oArr.Kij[4, 2],
						                           oArr.Kij[5, 2]));
						oFile.Write(GetSESAMFormat("       ", oArr.Kij[6, 2],
						                           oArr.Kij[3, 3], oArr.Kij[4, 3],
						                           oArr.Kij[5, 3]));
						oFile.Write(
							GetSESAMFormat("       ", oArr.Kij[6, 3],
							               oArr.Kij[4, 4], oArr.Kij[5, 4],
							               oArr.Kij[6, 4]));
						oFile.Write(GetSESAMFormat("       ", oArr.Kij[5, 5],
						                           oArr.Kij[6, 5], oArr.Kij[6, 6],
						                           0));
					}
					else
					{
						// Any other NDOF is logged and the card is skipped; the write continues
						// and can still succeed.
						logger.Error(this, "Failed to save MGSPRNG with NDOF equal to :",
							oArr.NDOF);
					}
				}

				//Write spring stiffness
				foreach (Mshglsp oArr in GetContainer<Mshglsp>())
				{
					// Stiffness values from GetValues are written four per row, with the card's
					// Name labelling the first row and empty labels on the rest, and the last row
					// zero-filled. An empty value list writes nothing for that card. Example: 10
					// values give three rows, the last holding two values and two zeros.
					List<double> stiffness = oArr.GetValues();
					for (int j = 0; j < stiffness.Count; j += 4)
					{
						string nameIfFirst = j == 0 ? oArr.Name : string.Empty;
						if (stiffness.Count > j)
						{
							oFile.Write(
								GetSESAMFormat(nameIfFirst,
								               stiffness[j],
								               stiffness.Count > j + 1 ?
									               stiffness[j + 1] : 0.0,
								               stiffness.Count > j + 2 ?
									               stiffness[j + 2] : 0.0,
								               stiffness.Count > j + 3 ?
									               stiffness[j + 3] : 0.0));
						}
					}
				}

				//Write Mass
				foreach (Mgmass oArr in GetContainer<Mgmass>())
				{
					//write out only defined degrees of freedom
					if (oArr.NDOF == 3)
					{
						// For NDOF 3 the six lower-triangle terms of Mij are written column by
						// column from index 0. NDOF 6 writes all twenty-one the same way, and any
						// other NDOF writes nothing and logs nothing.
						oFile.Write(
							GetSESAMFormat("MGMASS ", oArr.Matno, oArr.NDOF,
							               oArr.Mij[0, 0],
							               oArr.Mij[1, 0]));
						oFile.Write(
							GetSESAMFormat("       ", oArr.Mij[2, 0],
							               oArr.Mij[1, 1],
							               oArr.Mij[2, 1], oArr.Mij[2, 2]));
					}

					if (oArr.NDOF == 6)
					{
						oFile.Write(
							GetSESAMFormat("MGMASS ", oArr.Matno, oArr.NDOF,
							               oArr.Mij[0, 0],
							               oArr.Mij[1, 0]));
						oFile.Write(
							GetSESAMFormat("       ", oArr.Mij[2, 0],
							               oArr.Mij[3, 0],
							               oArr.Mij[4, 0], oArr.Mij[5, 0]));
						oFile.Write(
							GetSESAMFormat("       ", oArr.Mij[1, 1],
							               oArr.Mij[2, 1],
							               oArr.Mij[3, 1], oArr.Mij[4, 1]));
						oFile.Write(
							GetSESAMFormat("       ", oArr.Mij[5, 1],
							               oArr.Mij[2, 2],
							               oArr.Mij[3, 2], oArr.Mij[4, 2]));
						oFile.Write(
							GetSESAMFormat("       ", oArr.Mij[5, 2],
							               oArr.Mij[3, 3],
							               oArr.Mij[4, 3], oArr.Mij[5, 3]));
						oFile.Write(
							GetSESAMFormat("       ", oArr.Mij[4, 4],
							               oArr.Mij[5, 4],
							               oArr.Mij[5, 5], 0));
					}
				}

				oProgress.UpdateProgress(90);
				//Write out Load informations ...
				//1) Write Nodal Loads ...
				foreach (Bnload oArr in GetContainer<Bnload>())
				{
					oFile.Write(GetSESAMFormat("BNLOAD", oArr.LLC, oArr.LOTYP,
					                           oArr.COMPLX, 0));
					oFile.Write(GetSESAMFormat("      ", oArr.NODENO, oArr.NDOF,
					                           oArr.RLOAD1, oArr.RLOAD2));
					if (oArr.NDOF > 2)
					{
						oFile.Write(
							GetSESAMFormat("      ", oArr.RLOAD3, oArr.RLOAD4,
							               oArr.RLOAD5,
							               oArr.RLOAD6));
					}

					// A COMPLX value above 0.5 counts as complex and adds two rows with the six
					// imaginary load values, the last two fields zero.
					if (oArr.COMPLX > 0.5)
					{
						oFile.Write(
							GetSESAMFormat("      ", oArr.ILOAD1, oArr.ILOAD2,
							               oArr.ILOAD3,
							               oArr.ILOAD4));
						oFile.Write(
							GetSESAMFormat("      ", oArr.ILOAD5, oArr.ILOAD6,
							               0,
							               0));
					}
				}

//2) BNMASS: Node point masses
				foreach (Bnmass oArr in GetContainer<Bnmass>())
				{
					oFile.Write(GetSESAMFormat("BNMASS", oArr.NODENO, oArr.NDOF,
					                           oArr.MASS1, oArr.MASS2));
					if (oArr.NDOF > 2)
					{
						oFile.Write(GetSESAMFormat("   ", oArr.MASS3, oArr.MASS4,
						                           oArr.MASS5, oArr.MASS6));
					}
				}

//3) BGRAV: Gravity loads
				foreach (Bgrav oArr in GetContainer<Bgrav>())
				{
					// BGRAV writes zeros in its second and third header fields and OPT in the
					// fourth, followed by a row with the three gravity components.
					oFile.Write(GetSESAMFormat("BGRAV", oArr.LLC, 0.0, 0.0,
					                           oArr.OPT));
					oFile.Write(GetSESAMFormat("     ", oArr.GX, oArr.GY, oArr.GZ,
					                           0.0));
				}

//4) BRIGAC: Rigid body acceleration loads
				foreach (Brigac oArr in GetContainer<Brigac>())
				{
					oFile.Write(GetSESAMFormat("BRIGAC", oArr.LLC, 0,
					                           oArr.COMPLX, 0));
					oFile.Write(GetSESAMFormat("      ", oArr.XCOORD,
					                           oArr.YCOORD, oArr.ZCOORD, 0));
					oFile.Write(GetSESAMFormat("      ", oArr.R1, oArr.R2,
					                           oArr.R3,
					                           oArr.R4));
					// Rigid body cards test COMPLX == 1 exactly, unlike the 0.5 threshold used for
					// BNLOAD, BELOAD1 and BEUSLO. When complex, R5 and R6 share a row with I1 and
					// I2, and I3 to I6 fill one more row.
					if (oArr.COMPLX == 1)
					{
						oFile.Write(
							GetSESAMFormat("      ", oArr.R5, oArr.R6, oArr.I1,
							               oArr.I2));
						oFile.Write(
							GetSESAMFormat("      ", oArr.I3, oArr.I4, oArr.I5,
							               oArr.I6));
					}
					else
					{
						oFile.Write(
							GetSESAMFormat("      ", oArr.R5, oArr.R6, 0, 0));
					}
				}

//5) BRIGDI: Giving rigid body displacement loads
				foreach (Brigdi oArr in GetContainer<Brigdi>())
				{
					oFile.Write(GetSESAMFormat("BRIGDI", oArr.LLC, 0,
					                           oArr.COMPLX, 0));
					oFile.Write(GetSESAMFormat("      ", oArr.XCOORD,
					                           oArr.YCOORD, oArr.ZCOORD, 0));
					oFile.Write(GetSESAMFormat("      ", oArr.R1, oArr.R2,
					                           oArr.R3,
					                           oArr.R4));
					if (oArr.COMPLX == 1)
					{
						oFile.Write(
							GetSESAMFormat("      ", oArr.R5, oArr.R6, oArr.I1,
							               oArr.I2));
						oFile.Write(
							GetSESAMFormat("      ", oArr.I3, oArr.I4, oArr.I5,
							               oArr.I6));
					}
					else
					{
						oFile.Write(
							GetSESAMFormat("      ", oArr.R5, oArr.R6, 0, 0));
					}
				}

//6) BRIGVE: Giving rigid body velocity loads
				foreach (Brigve oArr in GetContainer<Brigve>())
				{
					oFile.Write(GetSESAMFormat("BRIGVE", oArr.LLC, 0,
					                           oArr.COMPLX, 0));
					oFile.Write(GetSESAMFormat("      ", oArr.XCOORD,
					                           oArr.YCOORD, oArr.ZCOORD, 0));
					oFile.Write(GetSESAMFormat("      ", oArr.R1, oArr.R2,
					                           oArr.R3,
					                           oArr.R4));
					if (oArr.COMPLX == 1)
					{
						oFile.Write(
							GetSESAMFormat("      ", oArr.R5, oArr.R6, oArr.I1,
							               oArr.I2));
						oFile.Write(
							GetSESAMFormat("      ", oArr.I3, oArr.I4, oArr.I5,
							               oArr.I6));
					}
					else
					{
						oFile.Write(
							GetSESAMFormat("      ", oArr.R5, oArr.R6, 0, 0));
					}
				}

//7) BELOAD: Beam element loads
				foreach (Beload1 oArr in GetContainer<Beload1>())
				{
					oFile.Write(GetSESAMFormat("BELOAD1", oArr.LLC, oArr.LOTYP,
					                           oArr.COMPLX, oArr.OPT));
					oFile.Write(GetSESAMFormat("       ", oArr.ELNO, oArr.L1,
					                           oArr.L2,
					                           oArr.EDOF));
					// The data values start with INTNO, which counts as the first of four per row.
					// Then come EDOF real values from RINT and, for complex cards, EDOF imaginary
					// values from IINT, all wrapping onto new indented rows. Example: EDOF 6
					// without COMPLX gives the rows INTNO, r0, r1, r2 and r3, r4, r5, 0.
					string line = "        " + string.Format(dnfi, "{0,16:e8}", oArr.INTNO);
					int count = 1;
					for (int i = 0; i < oArr.EDOF; i++)
					{
						count++;
						if (count > 4)
						{
							count = 1;
							line += "\r\n        ";
						}

						line += string.Format(dnfi, "{0,16:e8}", oArr.RINT[i]);
					}

					//element with complex is output in two columns in BELOAD1: REALS and IMAGINARY numbers...
					if (oArr.COMPLX > 0.5)
					{
						for (int i = 0; i < oArr.EDOF; i++)
						{
							count++;
							if (count > 4)
							{
								count = 1;
								line += "\r\n        ";
							}

							line += string.Format(dnfi, "{0,16:e8}", oArr.IINT[i]);
						}
					}

					//over for the empty numbers
					if (count < 4)
					{
						//last line isn't full, add zeros to remaining coordinates.
						for (int c = count; c < 4; c++)
						{
							line += string.Format(dnfi, "{0,16:e8}", 0.0);
						}
					}

					line += "\r\n";
					oFile.Write(line);
				}

				oProgress.UpdateProgress(95);
				//8) BEUSLO: Surface element point loads
				foreach (Beuslo oArr in GetContainer<Beuslo>())
				{
					oFile.Write(GetSESAMFormat("BEUSLO", oArr.LLC, oArr.LOTYP,
					                           oArr.COMPLX,
					                           oArr.LAYER));
					oFile.Write(GetSESAMFormat("      ", oArr.ELNO, oArr.NDOF,
					                           oArr.INTNO,
					                           oArr.SIDE));
					// Unlike BELOAD1, the data line starts empty with count 0, so the first row
					// holds four load values. Example: NDOF 3 without COMPLX gives one row of
					// three loads and one zero, and NDOF 0 gives a row of four zeros.
					string line = "        ";
					int count = 0;
					for (int i = 0; i < oArr.NDOF; i++)
					{
						count++;
						if (count > 4)
						{
							count = 1;
							line += "\r\n        ";
						}

						line += string.Format(dnfi, "{0,16:e8}", oArr.RLOAD[i]);
					}

					//element with complex is output in two columns in BEUSLO: REALS and IMAGINARY numbers...
					if (oArr.COMPLX > 0.5)
					{
						for (int i = 0; i < oArr.NDOF; i++)
						{
							count++;
							if (count > 4)
							{
								count = 1;
								line += "\r\n        ";
							}

							line += string.Format(dnfi, "{0,16:e8}", oArr.ILOAD[i]);
						}
					}

					//over for the empty numbers
					if (count < 4)
					{
						//last line isn't full, add zeros to remaining coordinates.
						for (int c = count; c < 4; c++)
						{
							line += string.Format(dnfi, "{0,16:e8}", 0.0);
						}
					}

					line += "\r\n";
					oFile.Write(line);
				}

//9) BEISTE: Element temperature load
				foreach (Beiste oArr in GetContainer<Beiste>())
				{
					// The header puts 0 in the third field and TOP in the fourth. The second row
					// carries TiNegZ[0], so TiNegZ needs at least one entry for every card.
					oFile.Write(GetSESAMFormat("BEISTE", oArr.LLC, oArr.LOTYP,
					                           0, oArr.TOP));
					double teNeg = oArr.TiNegZ[0];
					oFile.Write(GetSESAMFormat("      ", oArr.ELNO, oArr.NNOD,
					                           oArr.INTNO, teNeg));
					// With TOP 1 and LOTYP 2, one extra row holds TiPosZ[0] followed by zeros.
					if (oArr.TOP == 1 && oArr.LOTYP == 2)
					{
						oFile.Write(GetSESAMFormat("      ", oArr.TiPosZ[0], 0.0,
						                           0.0, 0.0));
					}

                    // With TOP 2 the remaining values follow four per row: TiNegZ from index 1,
                    // since index 0 is already in the second row, then, for LOTYP 2, all NNOD
                    // TiPosZ values. Example: NNOD 4 with LOTYP 1 gives one row of three values
                    // and a zero.
                    if (oArr.TOP == 2)
					{
						string line = "        ";
						int count = 0;
                        for (int i = 1; i < oArr.NNOD; i++)
						{
							count++;
							if (count > 4)
							{
								count = 1;
								line += "\r\n        ";
							}

							line += string.Format(dnfi, "{0,16:e8}", oArr.TiNegZ[i]);
						}
						if (oArr.LOTYP == 2)
						{
                            for (int i = 0; i < oArr.NNOD; i++)
							{
								count++;
								if (count > 4)
								{
									count = 1;
									line += "\r\n        ";
								}

								line += string.Format(dnfi, "{0,16:e8}", oArr.TiPosZ[i]);
							}
						}

						//over for the empty numbers
						if (count < 4)
						{
							//last line isn't full, add zeros to remaining coordinates.
							for (int c = count; c < 4; c++)
							{
								line += string.Format(dnfi, "{0,16:e8}", 0.0);
							}
						}

						line += "\r\n";
						oFile.Write(line);
					}
				}

				oProgress.FinishTask();
			}
			catch (Exception oEx)
			{
				// A failure is logged with the exception message, and setting success to false
				// suppresses the IEND record below and reports the failure to the caller.
				logger.Error(this, "Error appeared when reading bdf file. {0} line: {1}", oEx.Message,
					lineNr);
				success = false;
				oProgress.AbortTask();
			}

			if (success)
			{
				// The end record matches the columns GetSESAMFormat would give for IEND and four
				// zeros, but it has no trailing line break.
				oFile.Write(
					"IEND     0.00000000e+000 0.00000000e+000 0.00000000e+000 0.00000000e+000");
			}

			// The writer is closed both on success and after a caught exception, flushing whatever
			// was written.
			oFile.Close();
			return success;
		}

		/// <summary>
		/// Returns the node number at position id, or 0 past the end, so the last row of four node
		/// numbers is zero-filled. Example: InternalNodes {5, 6, 7} with id 3 gives 0.
		/// </summary>
		private static int GetId(int id, Gelmnt1 oElem)
		{
			if (oElem.InternalNodes.Length <= id)
			{
				return 0;
			}

			return oElem.InternalNodes[id];
		}

        /// <summary>
        /// Formats one fixed-column record line with the invariant culture, ending in CRLF. The
        /// label is left-aligned in at least eight characters, followed by four numbers of sixteen
        /// characters each in e8 form. Integer arguments are widened to double, so 1 is written as
        /// 1.00000000e+000 with one leading space. A label longer than eight characters is not cut
        /// and shifts the numbers to the right.
        /// </summary>
        private string GetSESAMFormat(string strValue, double dwValue1, double dwValue2, double dwValue3, double dwValue4)
		{
			return string.Format(CultureInfo.InvariantCulture.NumberFormat,
			                     "{0,-8:G}{1,16:e8}{2,16:e8}{3,16:e8}{4,16:e8}\r\n",
			                     strValue, dwValue1, dwValue2, dwValue3, dwValue4);
		}

		/// <summary>
		/// Two-number form of the same layout, used where a record line holds only two fields.
		/// </summary>
		private string GetSESAMFormat(string strValue, double dwValue1, double dwValue2)
		{
			return string.Format(CultureInfo.InvariantCulture.NumberFormat,
							 "{0,-8:G}{1,16:e8}{2,16:e8}\r\n",
							 strValue, dwValue1, dwValue2);
		}

		#endregion
	}
}
