using System;

namespace GALDALOR.Sesam.Commons.IO.SifLib.Cards.Results
{
	/// <summary>
	/// Request for line force results
	/// </summary>
	public class Rdelnfor:Card,IByValueComparable<Rdelnfor>
	{
		/// <summary>
		/// Numbers of local force components (1-23)
		/// see <see>RdelnforCompRef</see>
		/// </summary>
		public RdelnforCompRef[] Icomp { get; private set; }

		public override int[] Identificators
		{
			get
			{
				base.Identificators[0] = Relnf;
				return base.Identificators;
			}
		}

		/// <summary>
		/// No of line force results = IREDIM
		/// </summary>
		public int Lenrec { get; private set; }

		public override string Name
		{
			get
			{
				return "RDELNFOR";
			}
		}

		/// <summary>
		/// Number of data items in card, i.e. 3+Lrec
		/// </summary>
		public int Nfield { get; private set; }

		public override int RefNum
		{
			get
			{
				return 1;
			}
		}

		/// <summary>
		/// Global reference number = IRELNF on RVELNFOR
		/// </summary>
		[InputRef(typeof(Rvelnfor))]
		public int Relnf { get; set; }

		/// <summary>
		/// Compares only the component codes; Relnf and the header fields are ignored.
		/// </summary>
		public bool CompareToByValue(Rdelnfor compareTo)
		{
			RdelnforCompRef[] icomps1 = Icomp;
			RdelnforCompRef[] icomps2 = compareTo.Icomp;
			return icomps1.CompareByValue(icomps2);
		}

		/// <summary>
		/// Nfield must be at least 3 + Lenrec or the loop overruns the array.
		/// </summary>
		public override double[] GetDataArray()
		{
			var dataArray = new double[Nfield];

			dataArray[0] = Nfield;
			dataArray[1] = Relnf;
			dataArray[2] = Lenrec;
			for (int i = 0; i < Lenrec; i++)
			{
				dataArray[3 + i] = (int)Icomp[i];
			}

			return dataArray;
		}

		public override void Initialize(Double[] dataArray)
		{
			Nfield = (int)dataArray[0];
			Relnf = (int)dataArray[1];
			Lenrec = (int)dataArray[2];
			Icomp = new RdelnforCompRef[Lenrec];
			for (int i = 0; i < Lenrec; i++)
			{
				// Casting accepts any integer, including values outside the 1-23 range.
				Icomp[i] = (RdelnforCompRef)(int)dataArray[3 + i];
			}
		}
	}
}
