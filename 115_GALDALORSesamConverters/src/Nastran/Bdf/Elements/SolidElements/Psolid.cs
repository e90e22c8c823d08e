/*
 * Holds the property card for solid elements: a property id, a material id, a coordinate system id
 * and four option strings. Initialize reads seven entries in the same order that GetFields writes
 * them. Both ids can be remapped through an id transformer. These transform methods are explicit
 * interface implementations, so they are reached only through IPropertyReference or
 * IMaterialReference.
 */
using System.Collections.Generic;
using GALDALOR.Sesam.Converters.Common.CardModel;
using GALDALOR.Sesam.Converters.Nastran.Bdf.Formatting;

namespace GALDALOR.Sesam.Converters.Nastran.Bdf.Elements.SolidElements
{
    public class Psolid : IPropertyAndMaterialReference, INastranCard
    {
        public int Mid { get; set; }

        public int Pid { get; set; }

        public int CORDM;

        public string FCTN;

        public string IN;

        public string ISOP;

        public string STRESS;

        /// <summary>
        /// The option strings start empty rather than null, so a default-built instance yields
        /// empty StringFields.
        /// </summary>
        public Psolid()
        {
            IN = string.Empty;
            STRESS = string.Empty;
            ISOP = string.Empty;
            FCTN = string.Empty;
        }

        #region INastranCard Members

        public string Name => "PSOLID";

        public string AdditionalName { get; set; }

        public string Description => "Properties of Solid Elements";

        /// <summary>
        /// Expects seven entries, with entries 3 to 6 being strings; a null or missing string entry
        /// replaces the empty default.
        /// </summary>
        public void Initialize(object[] data)
        {
            Pid = (int)data[0];
            Mid = (int)data[1];
            CORDM = (int)data[2];
            IN = (string)data[3];
            STRESS = (string)data[4];
            ISOP = (string)data[5];
            FCTN = (string)data[6];
        }

        public IList<ICardField> GetFields()
        {
            return new List<ICardField>()
                {
                    new IntField(Pid),
                    new IntField(Mid),
                    new IntField(CORDM), 
                    new StringField(IN),
                    new StringField(STRESS),
                    new StringField(ISOP),
                    new StringField(FCTN)
                };
        }

        #endregion

        #region IPropertyReference Members

        void IPropertyReference.TransformPropertyId(Common.CardModel.IIdTransformer transformer)
        {
            // Pid and Mid are remapped independently by separate interface calls; calling only one
            // leaves the other id unchanged.
            Pid = transformer.GetId(Pid);
        }

        #endregion

        #region IMaterialReference Members

        void IMaterialReference.TransformMaterialId(IIdTransformer transformer)
        {
            Mid = transformer.GetId(Mid);
        }

        #endregion
    }
}
