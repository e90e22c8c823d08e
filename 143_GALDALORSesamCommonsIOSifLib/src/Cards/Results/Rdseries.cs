namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results
{
	public class Rdseries : Card
	{
		public int Absmax { get; protected set; }

		public int Absmin { get; protected set; }

		public int Icomp { get; protected set; }

		[OutputRef(typeof(Rvabscis))]
		public int Idlsta { get; set; }

		[OutputRef(typeof(Rvordina))]
		public int Idlsto { get; set; }

		/// <summary>
		/// Number of points in series
		/// </summary>
		public int Idnum { get; protected set; }

		/// <summary>
		/// Global reference number=idref to RVXXXXXX
		/// </summary>
		/// <remarks>
		/// from <see cref="Gelmnt1"/> or <see cref="Gnode"/>
		/// </remarks>
		[OutputRef(typeof(Gelmnt1))]
		[OutputRef(typeof(Gnode))]
		public int Idref { get; set; }

		/// <summary>
		/// Result series global reference number = idseri
		/// </summary>
		[InputRef]
		public int Idseri { get; set; }

		/// <summary>
		/// Abscissa type:
		///  1 = Time
		///  2 = Frequency
		///  3 = User defined
		/// </summary>
		public RefIdentNum Ityabs { get; protected set; }

		/// <summary>
		/// Ordinate value types:
		///-10: stress type     11: pressure
		///-8:  velocities      12: displacement
		///-6:  accelerations   13: temperatures
		///-2:  forces          14: moisture
		///-1:  moments	       15: actual stress
		///
		/// > 100: See USERS guide page 269
		/// </summary>
		public TypesOfValuesForOrdinate Ityord { get; protected set; }

		/// <summary>
		/// Ordinat type:
		///  1 = all topologies (output in RVNODVEL)
		///  2 = One node only (output in RVABSCIS)
		/// </summary>
		public int Ityori { get; protected set; }

		public override int[] Identificators
		{
			get
			{
				base.Identificators[0] = Idseri;
				return base.Identificators;
			}
		}

		/// <summary>
		/// Result series global reference number = ires
		/// </summary>
		[OutputRef(typeof(Rdresref))]
		public int Ires { get; set; }

		/// <summary>
		/// Actual lenght of the series
		/// </summary>
		public int Lenser { get; protected set; }

		public override string Name
		{
			get
			{
				return "RDSERIES";
			}
		}

		/// <summary>
		/// Number of data in actual card: 14+lenser
		/// </summary>
		public int Nfield { get; protected set; }

		public override int RefNum
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Writes only the 14 header fields; entries from index 14 up to Nfield stay zero, so
		/// series data is not written back.
		/// </summary>
		public override double[] GetDataArray()
		{
			var dataArray = new double[Nfield];

			dataArray[0] = Nfield;
			dataArray[1] = Idseri;
			dataArray[2] = Ires;
			dataArray[3] = Ityori;
			dataArray[4] = Idref;
			dataArray[5] = Idnum;
			dataArray[6] = (int)Ityabs;
			dataArray[7] = (int)Ityord;
			dataArray[8] = Icomp;
			dataArray[9] = Absmin;
			dataArray[10] = Absmax;
			dataArray[11] = Lenser;
			dataArray[12] = Idlsta;
			dataArray[13] = Idlsto;

			return dataArray;
		}

		/// <summary>
		/// Reads only the header; values beyond index 13 are not kept.
		/// </summary>
		public override void Initialize(double[] dataArray)
		{
			Nfield = (int)dataArray[0];
			Idseri = (int)dataArray[1];
			Ires = (int)dataArray[2];
			Ityori = (int)dataArray[3];
			Idref = (int)dataArray[4];
			Idnum = (int)dataArray[5];
			// The enum casts accept undefined codes without validation.
			Ityabs = (RefIdentNum)(int)dataArray[6];
			Ityord = (TypesOfValuesForOrdinate)(int)dataArray[7];
			Icomp = (int)dataArray[8];
			Absmin = (int)dataArray[9];
			Absmax = (int)dataArray[10];
			Lenser = (int)dataArray[11];
			Idlsta = (int)dataArray[12];
			Idlsto = (int)dataArray[13];
		}
	}
}
