/*
 * Holds a scalar elastic property card that carries up to two property sets, each with an id, a
 * stiffness, a damping coefficient and a stress coefficient. Every value is nullable so that an
 * absent second set can be told apart from a zero. Initialize fills the second set only when more
 * than four entries are present. GetFields always emits eight fields and leaves missing ones
 * empty. The property-reference members choose among PID1 and PID2 to report, remap or return an
 * id.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.ScalarBushingElements
{
    public class Pelas : IPropertyReference, INastranCard
    {
        public double? GE1;

        public double? GE2;

        public double? K1;

        public double? K2;

        public int? PID1;

        public int? PID2;

        public double? S1;

        public double? S2;

        #region INastranCard Members

        public string Name => "PELAS";

        public string AdditionalName { get; set; }

        public string Description => "Scalar Elastic Property";

        public void Initialize(object[] data)
        {
            PID1 = (int)data[0];
            K1 = (double)data[1];
            GE1 = (double)data[2];
            S1 = (double)data[3];
            // A fifth entry means a full second set is expected; indices 4 to 7 are all read
            // together.
            if (data.Length > 4)
            {
                PID2 = (int)data[4];
                K2 = (double)data[5];
                GE2 = (double)data[6];
                S2 = (double)data[7];
            }
        }

        public IList<ICardField> GetFields()
        {
            var fields = new List<ICardField>();
            fields.Add(PID1 == null ? new EmptyField() : new IntField(PID1.Value));
            fields.Add(K1 == null ? new EmptyField() : new DoubleField(K1.Value));
            fields.Add(GE1 == null ? new EmptyField() : new DoubleField(GE1.Value));
            fields.Add(S1 == null ? new EmptyField() : new DoubleField(S1.Value));
            fields.Add(PID2 == null ? new EmptyField() : new IntField(PID2.Value));
            fields.Add(K2 == null ? new EmptyField() : new DoubleField(K2.Value));
            fields.Add(GE2 == null ? new EmptyField() : new DoubleField(GE2.Value));
            fields.Add(S2 == null ? new EmptyField() : new DoubleField(S2.Value));
            return fields;
        }

        #endregion

        #region IPropertyReference Members

        /// <summary>
        /// Returns the larger id when both sets exist (PID1 = 5, PID2 = 9 gives 9), otherwise
        /// whichever one is present, and throws when neither is present.
        /// </summary>
        public int GetMaxPid()
        {
            if (PID1 == null && PID2 == null)
            {
                throw new System.IO.InvalidDataException("Pelas card is missing propery identifiers.");
            }
            if (PID1 != null && PID2 != null)
            {
                return Math.Max((int)PID1, (int)PID2);
            }
            else
            {
                return (int)(PID1 ?? PID2);
            }
        }

        void IPropertyReference.TransformPropertyId(Common.CardModel.IIdTransformer transformer)
        {
            // Only ids that are present are remapped, so a missing second set stays null.
            if (PID1 != null) PID1 = transformer.GetId((int)PID1);
            if (PID2 != null) PID2 = transformer.GetId((int)PID2);
        }

        int IPropertyReference.Pid
        {
            // PID1 wins when set; otherwise PID2; 0 when both are null.
            get { return PID1 ?? PID2 ?? 0; }
            // The setter discards its value, so assigning Pid through the interface has no effect.
            set { }
        }

        #endregion
    }
}
