using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.LineElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.MassElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.ScalarBushingElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SolidElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Loads;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.Isotropic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Materials.TemperatureDependent;
using GALDALOR.Sesam.Converters.Services.Reflection;
using GALDALOR.Sesam.Converters.Ses;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Constraint;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.RigidElements;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Model
{
	/// <summary>
	/// Specific domain model for Nastran.
	/// Contains all cards/lists that we need to convert a typical Nastran SOL101/103 file into a SESAM input.
	/// </summary>
	public class NastranObjectModel : CardBasedObjectModel, ICardProvider
	{
		/// <summary>
		/// Heading on FileHeading Case Control card
		/// </summary>
		public string FileHeading = "";

		/// <summary>
		/// GroupCards and SubcaseAllCards are not returned by GetAllLists, so they never appear in
		/// the summary report.
		/// </summary>
		public List<Group> GroupCards = new CardContainer<Group>();
		public List<Subcase> SubcaseAllCards = new CardContainer<Subcase>();

		#region List<Card type t0 list>
		/// <summary>
		/// Each field is assigned only in the constructor, and its property returns this same
		/// instance. Cards added through a property are therefore the ones GetAllLists and the
		/// summary see.
		/// </summary>
		private List<Grid> arGrid;
		private List<Cord2R> arCord2R;
		private List<Cord2C> arCord2C;
		private List<Cord2S> arCord2S;
		private List<Cord3g> arCord3G;
		private List<Csupext> arCsupext;
		private List<Conm1> arConm1;
		private List<Conm2> arConm2;
		private List<Cmass1> arCmass1;
		private List<Cmass2> arCmass2;
		private List<Crod> arCrod;
		private List<Cbar> arCbar;
		private List<Cbeam> arCbeam;
		private List<Ctria3> arCtria3;
		private List<Ctria6> arCtria6;
		private List<Cquad4> arCquad4;
		private List<Cquad8> arCquad8;
		private List<Ctetra> arCtetra;
		private List<Cpenta> arCpenta;
		private List<Chexa> arChexa;
		private List<Pmass> arPmass;
		private List<Prod> arProd;
		private List<Pbar> arPbar;
		private List<Pbarl> arPbarl;
		private List<Pbeam> arPbeam;
		private List<Pbeaml> arPbeaml;
		private List<Pbend> arPbend;
		private List<Pshell> arPshell;
		private List<Psolid> arPsolid;
		private List<Pload1> arPload1;
		private List<Pload4> arPload4;
		private List<Mat1> arMat1;
		private List<Mat2> arMat2;
		private List<Mat9> arMat9;
		private List<Load> arLoad;
		private List<Grav> arGrav;
		private List<Rforce> arRforce;
		private List<Force> arForce;
		private List<Moment> arMoment;
		private List<Spc> arSpc;
		private List<Spc1> arSpc1;
		private List<Spcd> arSpcd;
        private List<Spcadd> arSpcadd;
		private List<Pelas> arPelas;
		private List<Celas1> arCelas1;
		private List<Rbe1> arRbe1;
		private List<Rbe2> arRbe2;
		private List<Rbe3> arRbe3;
		private List<Temp> arTemp;
		private List<Tempd> arTempd;
		private List<Tempp1> arTempp1;
		private List<Temprb> arTemprb;

		/// <summary>
		/// List to hold cards of Grid type
		///</summary>
		public List<Grid> Grid => arGrid;

		/// <summary>
		/// List to hold cards of Cord2r type
		///</summary>
		public List<Cord2R> Cord2R => arCord2R;

		/// <summary>
		/// List to hold cards of Cord2C type
		///</summary>
		public List<Cord2C> Cord2C => arCord2C;

		/// <summary>
		/// List to hold cards of Cord2S type
		///</summary>
		public List<Cord2S> Cord2S => arCord2S;

		/// <summary>
		/// List to hold cards of cord3g type
		///</summary>
		public List<Cord3g> Cord3G => arCord3G;

		/// <summary>
		/// List to hold cards of Csupext type
		///</summary>
		public List<Csupext> Csupext => arCsupext;

		/// <summary>
		/// List to hold cards of Conm1 type
		///</summary>
		public List<Conm1> Conm1 => arConm1;

		/// <summary>
		/// List to hold cards of Conm2 type
		///</summary>
		public List<Conm2> Conm2 => arConm2;

		/// <summary>
		/// List to hold cards of Cmass1 type
		///</summary>
		public List<Cmass1> Cmass1 => arCmass1;

		/// <summary>
		/// List to hold cards of Cmass2 type
		///</summary>
		public List<Cmass2> Cmass2 => arCmass2;

		/// <summary>
		/// List to hold cards of Crod type
		///</summary>
		public List<Crod> Crod => arCrod;

		/// <summary>
		/// List to hold cards of Cbar type
		///</summary>
		public List<Cbar> Cbar => arCbar;

		/// <summary>
		/// List to hold cards of Cbeam type
		///</summary>
		public List<Cbeam> Cbeam => arCbeam;

		/// <summary>
		/// List to hold cards of Ctria3 type
		///</summary>
		public List<Ctria3> Ctria3 => arCtria3;

		/// <summary>
		/// List to hold cards of Ctria6 type
		///</summary>
		public List<Ctria6> Ctria6 => arCtria6;

		/// <summary>
		/// List to hold cards of Cquad4 type
		///</summary>
		public List<Cquad4> Cquad4 => arCquad4;

		/// <summary>
		/// List to hold cards of Cquad8 type
		///</summary>
		public List<Cquad8> Cquad8 => arCquad8;

		/// <summary>
		/// List to hold cards of Ctetra type
		///</summary>
		public List<Ctetra> Ctetra => arCtetra;

		/// <summary>
		/// List to hold cards of Cpenta type
		///</summary>
		public List<Cpenta> Cpenta => arCpenta;

		/// <summary>
		/// List to hold cards of Chexa type
		///</summary>
		public List<Chexa> Chexa => arChexa;

		/// <summary>
		/// List to hold cards of Pmass type
		///</summary>
		public List<Pmass> Pmass => arPmass;

		/// <summary>
		/// List to hold cards of Prod type
		///</summary>
		public List<Prod> Prod => arProd;

		/// <summary>
		/// List to hold cards of Pbar type
		///</summary>
		public List<Pbar> Pbar => arPbar;

		/// <summary>
		/// List to hold cards of Pbarl type
		///</summary>
		public List<Pbarl> Pbarl => arPbarl;

		/// <summary>
		/// List to hold cards of Pbeam type
		///</summary>
		public List<Pbeam> Pbeam => arPbeam;

		/// <summary>
		/// List to hold cards of Pbeaml type
		///</summary>
		public List<Pbeaml> Pbeaml => arPbeaml;

		/// <summary>
		/// List to hold cards of Pbend type
		///</summary>
		public List<Pbend> Pbend => arPbend;

		/// <summary>
		/// List to hold cards of PShell type
		///</summary>
		public List<Pshell> Pshell => arPshell;

		/// <summary>
		/// List to hold cards of Psolid type
		///</summary>
		public List<Psolid> Psolid => arPsolid;

		/// <summary>
		/// List to hold cards of Pload1 type
		///</summary>
		public List<Pload1> Pload1 => arPload1;

		/// <summary>
		/// List to hold cards of Pload4 type
		///</summary>
		public List<Pload4> Pload4 => arPload4;

		/// <summary>
		/// List to hold cards of Mat1 type
		///</summary>
		public List<Mat1> Mat1 => arMat1;

        /// <summary>
        /// List to hold cards of Mat2 type
        ///</summary>
        public List<Mat2> Mat2 => arMat2;

        /// <summary>
        /// List to hold cards of Mat9 type
        ///</summary>
        public List<Mat9> Mat9 => arMat9;

		/// <summary>
		/// List to hold cards of Load type
		///</summary>
		public List<Load> Load => arLoad;

		/// <summary>
		/// List to hold cards of Grav type
		///</summary>
		public List<Grav> Grav => arGrav;

		/// <summary>
		/// List to hold cards of Rforce type
		///</summary>
		public List<Rforce> Rforce => arRforce;

		/// <summary>
		/// List to hold cards of Force type
		///</summary>
		public List<Force> Force => arForce;

		/// <summary>
		/// List to hold cards of Moment type
		///</summary>
		public List<Moment> Moment => arMoment;

		/// <summary>
		/// List to hold cards of SPC type
		///</summary>
		public List<Spc> Spc => arSpc;

		/// <summary>
		/// List to hold cards of SPC1 type
		///</summary>
		public List<Spc1> Spc1 => arSpc1;

		/// <summary>
		/// List to hold cards of SPCD type
		///</summary>
		public List<Spcd> Spcd => arSpcd;

        /// <summary>
        /// List to hold cards of SPCADD type
        ///</summary>
        public List<Spcadd> Spcadd => arSpcadd;

		/// <summary>
		/// List to hold cards of Pelas type
		///</summary>
		public List<Pelas> Pelas => arPelas;

		/// <summary>
		/// List to hold cards of Celas1 type
		///</summary>
		public List<Celas1> Celas1 => arCelas1;

		/// <summary>
		/// List to hold cards of Rbe1 type
		///</summary>
		public List<Rbe1> Rbe1 => arRbe1;

		/// <summary>
		/// List to hold cards of Rbe2 type
		///</summary>
		public List<Rbe2> Rbe2 => arRbe2;

		/// <summary>
		/// List to hold cards of Rbe3 type
		///</summary>
		public List<Rbe3> Rbe3 => arRbe3;

		/// <summary>
		/// List to hold cards of Temp type
		///</summary>
		public List<Temp> Temp => arTemp;

		/// <summary>
		/// List to hold cards of Tempd type
		///</summary>
		public List<Tempd> Tempd => arTempd;

		/// <summary>
		/// List to hold cards of Tempp1 type
		///</summary>
		public List<Tempp1> Tempp1 => arTempp1;

		/// <summary>
		/// List to hold cards of temprb type
		///</summary>
		public List<Temprb> Temprb => arTemprb;

        #endregion List<Card type t0 list>

		/// <summary>
		/// The object model constructor shall initialize all lists in this case
		/// </summary>
		public NastranObjectModel()
		{
			// Every card list must be created here. The properties return the fields directly, so
			// a list left unassigned would surface as null to callers and as a null entry in
			// GetAllLists.
			arCbar = new CardContainer<Cbar>();
			arCbeam = new CardContainer<Cbeam>();
			arCelas1 = new CardContainer<Celas1>();
			arChexa = new CardContainer<Chexa>();
			arChexa = new CardContainer<Chexa>();
			arCmass1 = new CardContainer<Cmass1>();
			arCmass2 = new CardContainer<Cmass2>();
			arConm1 = new CardContainer<Conm1>();
			arConm2 = new CardContainer<Conm2>();
			arCord2R = new CardContainer<Cord2R>();
			arCord2S = new CardContainer<Cord2S>();
			arCord2C = new CardContainer<Cord2C>();
			arCord2S = new CardContainer<Cord2S>();
			arCord3G = new CardContainer<Cord3g>();
			arCpenta = new CardContainer<Cpenta>();
			arCquad4 = new CardContainer<Cquad4>();
			arCquad8 = new CardContainer<Cquad8>();
			arCrod = new CardContainer<Crod>();
			arCsupext = new CardContainer<Csupext>();
			arCtetra = new CardContainer<Ctetra>();
			arCtria3 = new CardContainer<Ctria3>();
			arCtria6 = new CardContainer<Ctria6>();
			arForce = new CardContainer<Force>();
			arGrav = new CardContainer<Grav>();
			arGrid = new CardContainer<Grid>();
			arLoad = new CardContainer<Load>();
			arMat1 = new CardContainer<Mat1>();
			arMat2 = new CardContainer<Mat2>();
			arMat9 = new CardContainer<Mat9>();
			arMoment = new CardContainer<Moment>();
			arPbar = new CardContainer<Pbar>();
			arPbarl = new CardContainer<Pbarl>();
			arPbeam = new CardContainer<Pbeam>();
			arPbeaml = new CardContainer<Pbeaml>();
			arPbend = new CardContainer<Pbend>();
			arPelas = new CardContainer<Pelas>();
			arPload1 = new CardContainer<Pload1>();
			arPload4 = new CardContainer<Pload4>();
			arPmass = new CardContainer<Pmass>();
			arProd = new CardContainer<Prod>();
			arPshell = new CardContainer<Pshell>();
			arPsolid = new CardContainer<Psolid>();
			arRbe1 = new CardContainer<Rbe1>();
			arRbe2 = new CardContainer<Rbe2>();
			arRbe3 = new CardContainer<Rbe3>();
			arRforce = new CardContainer<Rforce>();
			arSpc = new CardContainer<Spc>();
			arSpc1 = new CardContainer<Spc1>();
			arSpcadd = new CardContainer<Spcadd>();
			arSpcd = new CardContainer<Spcd>();
			arTemp = new CardContainer<Temp>();
			arTempd = new CardContainer<Tempd>();
			arTempp1 = new CardContainer<Tempp1>();
			arTemprb = new CardContainer<Temprb>();
		}

        /// <inheritdoc/>
        public override CardContainer<IList> GetAllLists()
		{
			// The order of these additions is the order in which card types appear in the summary
			// report: geometry first, then masses, elements and properties, loads, constraints,
			// and temperatures.
			CardContainer<IList> allLists = new CardContainer<IList>();
			// A card list added to the class but not added here is left out of the summary.
			allLists.Add(arGrid);
			allLists.Add(arCord2R);
			allLists.Add(arCord2C);
			allLists.Add(arCord2S);
			allLists.Add(arCord3G);
			allLists.Add(arCsupext);

			allLists.Add(arConm1);
			allLists.Add(arConm2);
			allLists.Add(arCmass1);
			allLists.Add(arCmass2);

			// elements and properties
			allLists.Add(arCrod);
			allLists.Add(arCbar);
			allLists.Add(arCbeam);
			allLists.Add(arCtria3);
			allLists.Add(arCtria6);
			allLists.Add(arCquad4);
			allLists.Add(arCquad8);
			allLists.Add(arCtetra);
			allLists.Add(arCpenta);
			allLists.Add(arChexa);
			allLists.Add(arPmass);
			allLists.Add(arProd);
			allLists.Add(arPbar);
			allLists.Add(arPbarl);
			allLists.Add(arPbeam);
			allLists.Add(arPbeaml);
			allLists.Add(arPbend);
			allLists.Add(arPshell);
			allLists.Add(arPsolid);
			allLists.Add(arPload1);
			allLists.Add(arPload4);
			allLists.Add(arMat1);
			allLists.Add(arMat2);
			allLists.Add(arMat9);

			// Loads
			allLists.Add(arLoad);
			allLists.Add(arGrav);
			allLists.Add(arRforce);
			allLists.Add(arForce);
			allLists.Add(arMoment);

			// Constraint SPC, SPCD, SPCADD, RBE
			allLists.Add(arSpc);
			allLists.Add(arSpc1);
			allLists.Add(arSpcd);
			allLists.Add(arSpcadd);
			allLists.Add(arPelas);
			allLists.Add(arCelas1);
			allLists.Add(arRbe1);
			allLists.Add(arRbe2);
			allLists.Add(arRbe3);

			// Temperature
			allLists.Add(arTemp);
			allLists.Add(arTempd);
			allLists.Add(arTempp1);
			allLists.Add(arTemprb);
			return allLists;
		}

		/// <summary>
		/// Create a summary report after the parsing of the model is complete.
		/// </summary>
		/// <returns>Report describing summary description of the object model</returns>
		public string CreateSummaryReport()
		{
			var sb = new StringBuilder();
			var listsWithCards = GetAllLists();
			// Lists are visited in the order GetAllLists returns them, so each card type gets at
			// most one line.
			foreach (var cards in listsWithCards)
			{
				// An empty list produces no line, so a model with no cards yields an empty string.
				if (cards.Count != 0)
				{
					// The name and description come from an object obtained for the list's stored
					// card type, not from any card in the list. Every line for a type therefore
					// reads the same, whatever the cards hold.
					var inst = TypeFormatterService.GetInstantiatedObjectOfTypesStoredByList<INastranCard>(cards);
					var name = inst.Name;
					var description = inst.Description;
					// The name is padded to 8 characters so the descriptions line up. For example,
					// a 4-character name gets 4 spaces. A name of 8 or more characters gets no
					// padding and is not cut.
					string n = string.Format("{0}{1}: {2}. ", name, FillWithSpaces(8, name.Length), description);
					sb.Append(n);
					// The whole "name: description. " text is padded to 70 characters so "Count =
					// " starts in the same column. For example, a 52-character text gets 18
					// spaces. A text of 70 or more characters is followed directly by "Count = ".
					sb.Append(FillWithSpaces(70, n.Length));
					sb.Append("Count = ");
					// Each type ends its own line, so the report has one line per non-empty list.
					sb.AppendLine(cards.Count.ToString());
				}
			}

			return sb.ToString();
		}


		/// <summary>
		/// Returns as many spaces as needed to fill a string of the given length up to the target length.
		/// </summary>
		/// <param name="targetLen">Target length</param>
		/// <param name="len">length of the string</param>
		/// <returns></returns>
		private static string FillWithSpaces(int targetLen, int len)
		{
			// A string already at or past the target gets no padding. This also keeps the count
			// passed to the string constructor from going negative, which would throw.
			if (len >= targetLen)
				return "";
			// For example, targetLen 8 and len 5 give 3 spaces.
			return new string(' ', targetLen - len);
		}
	}
}
