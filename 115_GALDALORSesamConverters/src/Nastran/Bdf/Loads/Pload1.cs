/*
 * Represents a PLOAD1 card as a value type with eight positional fields, keeping Type and Scale as
 * strings, plus helpers that read the Type code. Because it is a struct, a copy made by assignment
 * holds its own values, so calling Initialize on a copy leaves the original unchanged.
 */
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;
using System.Collections.Generic;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Loads
{
    public struct Pload1 : IReferencingLoad, INastranCard
    {
        public int Eid { get; set; }
        public double P1 { get; set; }
        public double P2 { get; set; }
        public string Scale { get; set; }
        public string Type { get; set; }
        public double X1 { get; set; }
        public double X2 { get; set; }

        public string Name => "PLOAD1";
        public string AdditionalName { get; set; }
        public string Description => "Applied Load on CBAR, CBEAM or CBEND Elements";


        public void Initialize(object[] data)
        {
            // Slots 2 and 3 must hold strings and slots 4 to 7 boxed doubles; all eight must be
            // present.
            Sid = (int)data[0];
            Eid = (int)data[1];
            Type = (string)data[2];
            Scale = (string)data[3];
            X1 = (double)data[4];
            P1 = (double)data[5];
            X2 = (double)data[6];
            P2 = (double)data[7];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>
            {
                new IntField(Sid),
                new IntField(Eid),
                new StringField(Type),
                new StringField(Scale),
                new DoubleField(X1),
                new DoubleField(P1),
                new DoubleField(X2),
                new DoubleField(P2)
            };
        }

        public bool IsMoment()
        {
            // True for any Type starting with "M", such as "MY"; a null Type throws.
            return Type.StartsWith("M");
        }

        public bool IsLocalCoordinatesSystemUsed()
        {
            // Only an "E" after the first character counts, so "FYE" gives true while a Type
            // starting with "E" and holding no later "E" gives false.
            return Type.IndexOf("E", System.StringComparison.Ordinal) > 0;
        }

        public char GetAxisLetter()
        {
            // Second character of Type, for example 'Y' for "FYE"; Type needs at least two
            // characters.
            return Type[1];
        }

        #region IReferencingLoad

        public int Sid { get; set; }
        #endregion
    }
}
