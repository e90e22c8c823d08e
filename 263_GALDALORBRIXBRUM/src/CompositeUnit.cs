/*
 * Unit built from a list of parts, each part a unit raised to an integer power. Symbol, dimension
 * and SI multiple are derived from the parts in the order they were added, not read from stored
 * fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.XPath;

namespace GALDALOR.BRIX.BRUM
{
	/// <summary>
	/// Summary description for CompositeUnit.
	/// </summary>
	public class CompositeUnit : Unit
	{
		List<Part> parts = new List<Part>();

		internal CompositeUnit(System.Guid oid, IUnitOfWork unitOfWork)
			: base(oid, unitOfWork)
		{
		}

		public CompositeUnit(IUnitOfWork unitOfWork)
			: base(unitOfWork)
		{
		}

		public class Part
		{
			private Unit unit;
			private int power;

			public Part(Unit unit, int power)
			{
				this.unit = unit;
				this.power = power;
			}

			public Unit Unit
			{
				get
				{
					return this.unit;
				}
			}

            public int Power
            {
                get
                {
                    return this.power;
                }
            }
        }

        public override string Symbol
        {
            get
            {
                StringBuilder b = new StringBuilder();

                // A part with symbol m and power 1 followed by one with symbol s and power -2
                // gives "m(1)s(-2)"; with no parts the result is empty.
                foreach (Part p in parts)
                {
                    b.Append(p.Unit.Symbol);
                    b.Append("(");
                    b.Append(p.Power.ToString());
                    b.Append(")");
                }
                return b.ToString();
            }
        }

        public override string Dimension
        {
            get
            {
                StringBuilder b = new StringBuilder();

                foreach (Part p in parts)
                {
                    b.Append(p.Unit.Dimension);
                    b.Append("(");
                    b.Append(p.Power.ToString());
                    b.Append(")");
                }
                return b.ToString();
            }
		}

        public override decimal SImultiple
        {
            get
            {
                decimal multiple = 1M;

                foreach (Part p in parts)
                {
                    decimal factor = p.Unit.SImultiple;
                    // Each part multiplies or divides by its factor |power| times. Factor 1000
                    // with power 1 and factor 60 with power -2 give 1000 / 60 / 60. Power 0 adds
                    // nothing, a zero factor with a negative power is skipped rather than divided
                    // by, and no parts leave 1.
                    for (int i = 0; i < Math.Abs(p.Power); i++)
                    {
                        if (p.Power > 0)
                            multiple *= factor;
                        else if (factor != 0M)
                            multiple /= factor;
                    }
                }
                return multiple;
			}
		}

        public void AddPart(Part part)
        {
            parts.Add(part);
        }
	}
}
