/*
 * CORD3G card as a mutable struct. Initialize reads a parsed field array, and GetFields writes the
 * same values back in the same order: CID, METHOD, FORM, the three THETAID ids, CIDREF. Because it
 * is a struct, calls made on a copy leave the original unchanged.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Geometry
{
    public struct Cord3g : INastranCard
    {
        public int CID;

        public int CIDREF;

        public string FORM;
        public string METHOD;

        public int THETAID1;
        public int THETAID2;
        public int THETAID3;

        public string Name
        {
            get { return "CORD3G"; }
        }

        public string AdditionalName { get; set; }

        public string Description
        {
            get { return "General Coordinate System"; }
        }

        /// <summary>
        /// data needs at least seven entries, and data[0] must be a boxed int because CID is cast
        /// directly: null throws NullReferenceException, any other type InvalidCastException. The
        /// other six entries go through Caster.CastValue with a per-field second argument ("E313",
        /// "EQN" or 0).
        /// </summary>
        public void Initialize(object[] data)
        {
            CID = (int) data[0];
            METHOD = Caster.CastValue<string>(data[1], "E313");
            FORM = Caster.CastValue<string>(data[2], "EQN");
            THETAID1 = Caster.CastValue<int>(data[3], 0);
            THETAID2 = Caster.CastValue<int>(data[4], 0);
            THETAID3 = Caster.CastValue<int>(data[5], 0);
            CIDREF = Caster.CastValue<int>(data[6], 0);
        }

        /// <summary>
        /// METHOD and FORM are StringFields, so a value longer than 8 characters switches the whole
        /// card to the 16-character layout. Integer fields equal to 0 are written blank by
        /// IntField.
        /// </summary>
        public IList<ICardField> GetFields()
        {
            return new List<ICardField>()
            {
                new IntField(CID),
                new StringField(METHOD),
                new StringField(FORM),
                new IntField(THETAID1),
                new IntField(THETAID2),
                new IntField(THETAID3),
                new IntField(CIDREF),
            };
        }
    }
}
