/*
 * Holds the shell property card: a property id, up to four material ids, thickness, a bending
 * ratio, a transverse shear ratio, nonstructural mass and optional fibre distances Z1 and Z2. One
 * constructor sets only the id. The other derives a full default set from a thickness and one
 * material, with membrane shells leaving MID2 and MID3 at 0. Initialize and GetFields use the same
 * eleven-entry order, so a card round-trips. Mid aliases MID1, while material remapping touches
 * all four material ids.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SurfaceElements
{
    public class Pshell : IPropertyAndMaterialReference, INastranCard
    {
        public int Pid { get; set; }

        public double BMIR;

        public int MID1;

        public int MID2;

        public int MID3;

        public int MID4;

        public double NSM;

        public double T;

        public double TSTR;

        public double? Z1;

        public double? Z2;

        /// <summary>
        /// Only Pid is set; other fields keep their defaults, and Z1/Z2 stay null, so they are
        /// written empty.
        /// </summary>
        public Pshell(int pid)
        {
            Pid = pid;
        }

        /// <summary>
        /// E.g. (7, 0.01, 3, true) gives MID1 = 3, MID2 = MID3 = MID4 = 0, BMIR = 1, TSTR =
        /// 0.833333, NSM = 0; with false, MID2 and MID3 become 3 as well.
        /// </summary>
        public Pshell(int id, double thickness, int materialId1, bool isMembraneElement)
        {
            Pid = id;
            T = thickness;
            MID1 = materialId1;
            if (isMembraneElement)
            {
                MID2 = 0;
                MID3 = 0;
            }
            else
            {
                MID2 = materialId1;
                MID3 = materialId1;
            }
            MID4 = 0;
            BMIR = 1;
            TSTR = 0.833333;
            NSM = 0.0;
        }

        #region INastranCard Members

        public string Name => "PSHELL";

        public string AdditionalName { get; set; }

        public string Description => "Shell Element Property";

        /// <summary>
        /// All eleven entries are cast directly, so entries 8 and 9 must be boxed doubles; Z1 and
        /// Z2 are always non-null after this call.
        /// </summary>
        public void Initialize(object[] data)
        {
            Pid = (int)data[0];
            MID1 = (int)data[1];
            T = (double)data[2];
            MID2 = (int)data[3];
            BMIR = (double)data[4];
            MID3 = (int)data[5];
            TSTR = (double)data[6];
            NSM = (double)data[7];
            Z1 = (double)data[8];
            Z2 = (double)data[9];
            MID4 = (int)data[10];
        }

        public IList<ICardField> GetFields()
        {
            var fields = new List<ICardField>()
                {
                    new IntField(Pid),
                    new IntField(MID1),
                    new DoubleField(T),
                    new IntField(MID2),
                    new DoubleField(BMIR),
                    new IntField(MID3),
                    new DoubleField(TSTR),
                    new DoubleField(NSM),
                };

            // Null fibre distances become empty fields, keeping MID4 in the eleventh position.
            fields.Add(Z1 == null ? new EmptyField() : new DoubleField(Z1.Value));
            fields.Add(Z2 == null ? new EmptyField() : new DoubleField(Z2.Value));
            fields.Add(new IntField(MID4));

            return fields;
        }

        #endregion

        #region IPropertyReference Members

        /// <summary>
        /// Reading or assigning Mid affects only MID1; MID2 to MID4 are not touched.
        /// </summary>
        public int Mid
        {
            get { return MID1; }
            set { MID1 = value; }
        }

        void IPropertyReference.TransformPropertyId(Common.CardModel.IIdTransformer transformer)
        {
            Pid = transformer.GetId(Pid);
        }

        #endregion

        #region IMaterialReference Members

        /// <summary>
        /// All four material ids go to the transformer, including ones that are 0.
        /// </summary>
        void IMaterialReference.TransformMaterialId(IIdTransformer transformer)
        {
            MID1 = transformer.GetId(MID1);
            MID2 = transformer.GetId(MID2);
            MID3 = transformer.GetId(MID3);
            MID4 = transformer.GetId(MID4);
        }

        #endregion
    }
}
