/*
 * Phenomenon is a RecordingConcept that belongs to one PhenomenonType, may carry a numeric range
 * and stores a display colour as a string of three comma-separated fractions. Constructors that
 * take a type register the new object with it through AddPhenomenon, which assigns the type back
 * and adds the object to the type's collection. Property getters call Load() before reading a
 * field, and setters also call markDirty(). ColorRGB converts between System.Drawing.Color and the
 * colour string, and ColorR, ColorG and ColorB parse its parts. The HasSuperType overrides end the
 * upward search at this object when its own type matches.
 */
using System;
using GALDALOR.BRIX.BRUM;
using System.Drawing;

namespace GALDALOR.BRIX.BRUM
{
    public class Phenomenon : RecordingConcept, GALDALOR.BRIX.BRUM.INamedObject
	{
        /// <summary>
        /// Tests whether a value falls inside the range.
        /// </summary>
        public abstract class Range
        {
            public abstract bool Evaluate(decimal a);
        }

        public class RealRange : Range
        {
            private decimal lowerbound = decimal.MinValue;
            private decimal upperbound = decimal.MaxValue;

            public RealRange(decimal lowerbound, decimal upperbound)
            {
                LowerBound = lowerbound;
                UpperBound = upperbound;
            }

            public decimal LowerBound
            {
                get
                {
                    return lowerbound;
                }
                set
                {
                    lowerbound = value;
                }
            }

            public decimal UpperBound
            {
                get
                {
                    return upperbound;
                }
                set
                {
                    upperbound = value;
                }
            }

            /// <summary>
            /// The range is half-open, lower bound included and upper bound excluded: with
            /// RealRange(0, 10), 0 and 9.99 pass but 10 fails.
            /// </summary>
            public override bool Evaluate(decimal a)
            {
                if (LowerBound <= a && UpperBound > a)
                    return true;
                else
                    return false;
            }
        }

        
		/// <summary>
		/// Stays null until it is set or first read; the PhenomenonType getter then fills it with
		/// the "Default" type.
		/// </summary>
		private PhenomenonType phenomenonType;

		/// <summary>
		/// Null unless it is set through the bounds constructor or ApplicableRange;
		/// PhenomenonType.Ranges writes zeros for a phenomenon without a RealRange.
		/// </summary>
		private Range range;

		/// <summary>
		/// Holds R, G and B as invariant-culture fractions from 0 to 1, so the default is mid grey.
		/// </summary>
		private string color = "0.50,0.50,0.50";

		public Phenomenon(Guid anOid, IUnitOfWork unitOfWork) : 
            base(anOid, unitOfWork)
		{
		}
		
		public Phenomenon(Guid anOid, string aName, string aDescription, IUnitOfWork unitOfWork) : 
            base(anOid, aName, aDescription, unitOfWork)
		{
		}
		
		public Phenomenon(string aName, IUnitOfWork unitOfWork) : 
            base(aName, unitOfWork)
		{
		}
		
		public Phenomenon(string aName, string aDescription, IUnitOfWork unitOfWork) : 
            base(aName, aDescription, unitOfWork)
		{
		}

		public Phenomenon(string aName, string aDescription, PhenomenonType aPhenomenonType, IUnitOfWork unitOfWork) : 
            base(aName, aDescription, unitOfWork)
		{
			phenomenonType = aPhenomenonType;
			phenomenonType.AddPhenomenon(this);
		}
		
		public Phenomenon(string aName, string aDescription, RecordingConcept superType, PhenomenonType aPhenomenonType, IUnitOfWork unitOfWork) : 
                base(aName, aDescription, superType, unitOfWork)
		{
			phenomenonType = aPhenomenonType;
			phenomenonType.AddPhenomenon(this);
		}
		
		/// <summary>
		/// Chains through the type constructor, so the phenomenon is registered with its type
		/// before the range is created.
		/// </summary>
		public Phenomenon(string name, string description, PhenomenonType phenomenonType, decimal lowerBound, decimal upperBound, IUnitOfWork unitOfWork) :
			this(name, description, phenomenonType, unitOfWork)
		{
			range = new RealRange(lowerBound, upperBound);
		}	

        public Phenomenon(string name, int severity, IUnitOfWork unitOfWork)
            : base(name, severity, unitOfWork)
        {
        }

        public string Color
        {
            get
            {
                Load();
                return color;
            }

            set
            {
                Load();
                color = value;

                markDirty();
            }
        }

		public Range ApplicableRange
		{
			get 
			{
                Load();

                return range;
            }
		
			set
			{
                Load();
                range = value;

				markDirty();
			}
		}

		public System.Drawing.Color ColorRGB
		{
			get
			{
				// Each fraction is scaled to 0–255 and rounded: the default 0.50 gives 127.5,
				// which Convert.ToInt32 rounds to the even 128.
				return System.Drawing.Color.FromArgb(Convert.ToInt32(255 * ColorR), Convert.ToInt32(255 * ColorG), Convert.ToInt32(255 * ColorB));
			}

			set
			{
				// "F" keeps two decimals, so the colour is rounded on a round trip: 200/255 is
				// written as "0.78" and reads back as 199.
				string sR = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0,2:F}", (value.R / 255.0));
				string sG = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0,2:F}", (value.G / 255.0));
			    string sB = String.Format(System.Globalization.CultureInfo.InvariantCulture, "{0,2:F}", (value.B / 255.0));
 
				Color = sR + "," + sG + "," + sB;
			}
		}

		public decimal ColorR
		{
			get
			{
                Load();

                string[] concat = new[] { "," };
				// Color must hold three comma-separated numbers; with fewer parts the index into
				// colorPart throws.
				string[] colorPart = Color.Split(concat, StringSplitOptions.None);
				return Convert.ToDecimal(colorPart[0], 
                            System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }
		}

		public decimal ColorG
		{
			get
			{
                Load();

                string[] concat = new[] { "," };
                string[] colorPart = Color.Split(concat, StringSplitOptions.None);
				return Convert.ToDecimal(colorPart[1], 
                            System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }
		}

		public decimal ColorB
		{
			get
			{
                Load();

                string[] concat = new[] { "," };
                string[] colorPart = Color.Split(concat, StringSplitOptions.None);
				return Convert.ToDecimal(colorPart[2], 
                            System.Globalization.CultureInfo.InvariantCulture.NumberFormat);
            }
		}

		/// <summary>
		/// A given phenomenon can only have one phenomenonType which would normally be
		/// the severity of that phenomenon type;
		/// </summary>
		public PhenomenonType PhenomenonType
		{
			get 
			{
                Load();

                // A missing type is looked up by name, or newly created if the finder has none,
                // and the result is cached in the field without marking the object dirty.
                if (phenomenonType == null)
					phenomenonType = PhenomenonType.GetPhenomenonType("Default", UnitOfWork);
	 
				return phenomenonType;
			}
		
			set
			{
                Load();
                phenomenonType = value;

				markDirty();
			}
		}

		public override Phenomenon HasSuperType(PhenomenonType phenomenonType)
		{
			// Compares the references only and does not walk further up, unlike the base method,
			// which searches the supertypes.
			if (PhenomenonType == phenomenonType)
				return this;
			return null;
		}

		public override Phenomenon HasSuperType(string phenomenonType)
        {
            // The name match ignores case; when it fails, the base method searches the supertypes.
            if (String.Compare(PhenomenonType.Name, phenomenonType, true) == 0)
				return this;
			else
				return base.HasSuperType(phenomenonType);
		}

        public override string ToString()
        {
            // base.ToString() returns Name, so the result reads like "Busy - Traffic Flow".
            if (PhenomenonType == null)
                return Name;
            else
                return base.ToString() + " - " + PhenomenonType.Name;
        }
	}
}
