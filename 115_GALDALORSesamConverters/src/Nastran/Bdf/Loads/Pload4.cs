/*
 * Represents a PLOAD4 pressure card, built either in code from an element id, a load case and up
 * to four pressures, or by Initialize from parsed positional data. Missing corner pressures fall
 * back to P1, both in the P array and in AvgP. Slots 6 and 7 hold either a THRU element range or
 * the G1/G34 grid pair, and GetFields picks between them by comparing EID2 with EID.
 */
using OBBEBEX.One.Geometry;
using GALDALOR.Sesam.Converters.Common;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Loads
{
    public class Pload4 : IReferencingLoad, INastranCard
    {
        public int G1;
        public int G34;

        public Pload4()
        {
        }

        /// <summary>
        /// Only as many pressures as p holds are set and the rest stay null; P is filled only by
        /// Initialize, not here.
        /// </summary>
        public Pload4(int elementId, int loadCaseCaseId, double[] p, Vector3D? direction = null)
        {
            EID = elementId;
            Sid = loadCaseCaseId;
            if (p.Length > 0) P1 = p[0];
            if (p.Length > 1) P2 = p[1];
            if (p.Length > 2) P3 = p[2];
            if (p.Length > 3) P4 = p[3];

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

        public double N1 { get; set; }
        public double N2 { get; set; }
        public double N3 { get; set; }
        /// <summary>
        /// With P1 = 10 and P2 = 20 only, AvgP = (10 + 20 + 10 + 10) / 4 = 12.5; with no pressures
        /// at all it is 0.
        /// </summary>
        public double AvgP => ((P1 ?? 0) + (P2 ?? (P1 ?? 0)) + (P3 ?? (P1 ?? 0)) + (P4 ?? (P1 ?? 0))) / 4;

        public double? P1 { get; set; }
        public double? P2 { get; set; }
        public double? P3 { get; set; }
        public double? P4 { get; set; }
        public int Sid { get; set; }
        public double[] P { get; private set; }
        /// <summary>
        /// A range is written when EID2 exceeds EID: EID 20005 with EID2 20008 gives THRU, then
        /// 20008. Otherwise G1 and G34 are written.
        /// </summary>
        private ICardField IntOrStringField => EID2 > EID ? new StringField("THRU") : new IntField(G1);
        private ICardField GridOrElementIdentification => EID2 > EID ? new IntField(EID2) : new IntField(G34);

        public string Name => "PLOAD4";
        public string AdditionalName { get; set; }
        public string Description => "Pressure Load on Surface and Faces of Solid Elements";


        public void Initialize(object[] data)
        {
            // Parse cardinal information data[6] == "THRU" set is a range of elements
            // PLOAD4 SID   EID  P1  P2   P3   P4   EID2 ....
            // PLOAD4   2 20001 125  58
            // PLOAD4   2 20005 125  58 THRU 20008
            // PLOAD4 SID   EID  P1  P2 P3 P4 G1 G34 CID N1 N2 N3

            Sid = data[0].CastValue(0);
            EID = data[1].CastValue(0);
            P1 = data.TryGetAndCastAsNullable<double>(2);
            P2 = data.TryGetAndCastAsNullable<double>(3);
            P3 = data.TryGetAndCastAsNullable<double>(4);
            P4 = data.TryGetAndCastAsNullable<double>(5);

            // Missing later pressures copy P1: with P1 125, P2 58 and P3, P4 null, P is {125, 58,
            // 125, 125}. If P1 is null while any later pressure is null, P1.Value throws.
            P = new[] { P1 ?? 0, P2 ?? P1.Value, P3 ?? P1.Value, P4 ?? P1.Value };

            // These are mutually exclusive
            if (data.Length > 6)
            {
                // A THRU in slot 6 marks an element range: EID2 comes from slot 7, and the grid
                // pair is zeroed so the two forms never mix.
                if (data[6] != null && data[6].ToString() == "THRU")
                {
                    EID2 = data.TryGetAndCast<int>(7);
                    G1 = 0;
                    G34 = 0;
                }
                else
                {
                    EID2 = 0;
                    G1 = data.TryGetAndCast<int>(6);
                    G34 = data.TryGetAndCast<int>(7);
                }
            }
            // CID and the direction come from slots 8 to 11 whenever more than eight values are
            // present.
            if (data.Length > 8)
            {
                CID = data.TryGetAndCast<int>(8);
                N1 = data.TryGetAndCast<double>(9);
                N2 = data.TryGetAndCast<double>(10);
                N3 = data.TryGetAndCast<double>(11);
            }
        }

        public IList<ICardField> GetFields()
        {
            var fields = new List<ICardField>
            {
                new IntField(Sid),
                new IntField(EID),
                P1.HasValue ? new DoubleField(P1.Value) : new EmptyField(),
                P2.HasValue ? new DoubleField(P2.Value) : new EmptyField(),
                P3.HasValue ? new DoubleField(P3.Value) : new EmptyField(),
                P4.HasValue ? new DoubleField(P4.Value) : new EmptyField(),
                IntOrStringField,
                GridOrElementIdentification
            };
            // The direction block is written only when some component is nonzero, so a CID with an
            // all-zero direction is not emitted.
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
