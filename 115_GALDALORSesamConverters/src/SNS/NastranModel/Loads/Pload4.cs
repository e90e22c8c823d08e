/*
 * Holds a PLOAD4 pressure card. Initialize reads it from a positional object array, and the second
 * constructor builds it directly from an element id, a set id, up to four pressures and an
 * optional direction. Field 6 switches the card between two forms: a "THRU" element range, which
 * fills EID2, or a grid pair, which fills G1 and G34. GetFields rebuilds the same layout; the
 * IntOrStringField and GridOrElementIdentification helpers pick the form by checking whether EID2
 * exceeds EID.
 */
using System.Collections.Generic;
using GALDALOR.Commons.Geometry;
using GALDALOR.Sesam.Converters.Common;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Loads
{
    public class Pload4 : IReferencingLoad, INastranCard
    {
        public Pload4()
        {
        }

        public Pload4(int elementId, int loadCaseCaseId, double[] p, Vector3D? direction = null)
        {
            EID = elementId;
            Sid = loadCaseCaseId;

            // Takes only as many pressures as p supplies. Missing ones stay null, and GetFields
            // later writes them as empty fields.
            if (p.Length > 0)
                P1 = p[0];
            if (p.Length > 1)
                P2 = p[1];
            if (p.Length > 2)
                P3 = p[2];
            if (p.Length > 3)
                P4 = p[3];

            // Without a direction, N1..N3 stay 0, so GetFields leaves out the coordinate system
            // and direction fields.
            if (direction.HasValue)
            {
                N1 = direction.Value.X;
                N2 = direction.Value.Y;
                N3 = direction.Value.Z;
            }
        }

        public int CID { get; set; }

        public int EID { get; set; }

        public int EID2 { get; set; }

        /// <summary>
        /// Grid ids for the non-THRU form; both are zeroed when THRU is read.
        /// </summary>
        public int G1;

        public int G34;

        public double N1 { get; set; }

        public double N2 { get; set; }

        public double N3 { get; set; }

        /// <summary>
        /// A missing P2..P4 takes P1's value, and a missing P1 counts as 0. For example, P1 = 2 and
        /// P2 = 4 with the others null gives (2 + 4 + 2 + 2) / 4 = 2.5.
        /// </summary>
        public double AvgP
        {
            get
            {
                double p = P1 ?? 0;
                double p2 = P2 ?? p;
                double p3 = P3 ?? p;
                double p4 = P4 ?? p;
                return ((p) + (p2) + (p3) + (p4)) / 4;
            }
        }

        public double? P1 { get; set; }

        public double? P2 { get; set; }

        public double? P3 { get; set; }

        public double? P4 { get; set; }

        /// <summary>
        /// Filled only by Initialize; missing corners take P1's value.
        /// </summary>
        public double[] P { get; private set; }

        public int Sid { get; set; }

        public string Name
        {
            get { return "PLOAD4"; }
        }

        public string Description
        {
            get { return "Pressure Load on Surface and Faces of Solid Elements"; }
        }

        private ICardField IntOrStringField
        {
            get
            {
                // An EID2 greater than EID marks the THRU form, so the keyword goes in this slot
                // instead of G1.
                if (EID2 > EID)
                {
                    return new StringField("THRU");
                }
                return new IntField(G1);
            }

        }

        private ICardField GridOrElementIdentification
        {
            get
            {
                if (EID2 > EID)
                {
                    return new IntField(EID2);
                }
                return new IntField(G34);
            }
        }

        public void Initialize(object[] data)
        {
            Sid = Caster.CastValue<int>(data[0]);
            EID = Caster.CastValue<int>(data[1]);
            P1 = Caster.TryGetAndCastAsNullable<double>(data, 2);
            P2 = Caster.TryGetAndCastAsNullable<double>(data, 3);
            P3 = Caster.TryGetAndCastAsNullable<double>(data, 4);
            P4 = Caster.TryGetAndCastAsNullable<double>(data, 5);
            // If P1 is null, any other null pressure makes P1.Value throw
            // InvalidOperationException, so this step requires P1 whenever P2..P4 are incomplete.
            P = new[] { P1 ?? 0, P2 ?? P1.Value, P3 ?? P1.Value, P4 ?? P1.Value };

            if (data.Length > 6)
            {
                // The null check guards the ToString call. Anything other than the exact text
                // "THRU" is treated as a grid id.
                if (data[6] != null && data[6].ToString() == "THRU")
                {
                    EID2 = Caster.TryGetAndCast<int>(data, 7);
                    G1 = 0;
                    G34 = 0;
                }
                else
                {
                    EID2 = 0;
                    G1 = Caster.TryGetAndCast<int>(data, 6);
                    G34 = Caster.TryGetAndCast<int>(data, 7);
                }
            }

            // The coordinate system and direction are read only when the array runs past index 8.
            if (data.Length > 8)
            {
                CID = Caster.TryGetAndCast<int>(data, 8);
                N1 = Caster.TryGetAndCast<double>(data, 9);
                N2 = Caster.TryGetAndCast<double>(data, 10);
                N3 = Caster.TryGetAndCast<double>(data, 11);
            }
        }

        public IList<ICardField> GetFields()
        {
            var fields = new List<ICardField>();
            fields.Add(new IntField(Sid));
            fields.Add(new IntField(EID));
            // Empty fields keep later values in their column positions when a pressure is absent.
            fields.Add(P1 == null ? new EmptyField() : new DoubleField(P1.Value));
            fields.Add(P2 == null ? new EmptyField() : new DoubleField(P2.Value));
            fields.Add(P3 == null ? new EmptyField() : new DoubleField(P3.Value));
            fields.Add(P4 == null ? new EmptyField() : new DoubleField(P4.Value));
            fields.Add(IntOrStringField);
            fields.Add(GridOrElementIdentification);
            // An all-zero direction drops CID as well, so a nonzero CID with no direction is not
            // written.
            if (N1 != 0 || N2 != 0 || N3 != 0)
            {
                fields.Add(new IntField(CID));
                fields.Add(new DoubleField(N1));
                fields.Add(new DoubleField(N2));
                fields.Add(new DoubleField(N3));
            }
            return fields;
        }
    }
}
