/*
 * Holds a PLOAD1 card: set id, element id, a load type code, a scale code and two position/value
 * pairs. It is a struct, so setting a property on a copy does not change the original.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Formatting;

namespace GALDALOR.Sesam.Converters.SNS.NastranModel.Loads
{
    public struct Pload1 : IReferencingLoad, INastranCard
    {
        public int Eid { get; set; }

        public double P1 { get; set; }

        public double P2 { get; set; }

        public string Scale { get; set; }

        public int Sid { get; set; }

        public string Type { get; set; }

        public double X1 { get; set; }

        public double X2 { get; set; }

        public string Name
        {
            get { return "PLOAD1"; }
        }

        public string Description
        {
            get { return "Applied Load on CBAR, CBEAM or CBEND Elements"; }
        }

        public void Initialize(object[] data)
        {
            Sid = (int) data[0];
            Eid = (int) data[1];
            // Type and Scale are cast as strings, and GetFields writes them back as string fields.
            Type = (string) data[2];
            Scale = (string) data[3];
            X1 = (double) data[4];
            P1 = (double) data[5];
            X2 = (double) data[6];
            P2 = (double) data[7];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>()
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
            // True for type codes that begin with "M".
            return Type.StartsWith("M");
        }

        public bool IsLocalCoordinatesSystemUsed()
        {
            // Ordinal search for "E" at index 1 or later. "FXE" gives 2, so it returns true; "FX"
            // gives -1, so it returns false.
            return Type.IndexOf("E", StringComparison.Ordinal) > 0;
        }

        // 2-nd letter of Type
        public char GetAxisLetter()
        {
            // Requires Type to have at least two characters. For example, "FY" returns 'Y'.
            return Type[1];
        }
    }
}
