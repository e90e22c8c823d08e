/*
 * Writes a Sesam shell element as a three-node triangle and adds it to the model's CTRIA3 list.
 */
using GALDALOR.Sesam.Converters.SNS.Common;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.ShellElements
{
    public class Tria3Converter : ShellElementConverter
    {
        #region Constructors

        public Tria3Converter(IdMultiplexer<BoolIdCouple> idMultiplexer)
			: base(idMultiplexer)
        {
        }

        #endregion
        #region Overrides

        /// <summary>
        /// The membrane flag is not used here, because the three corner ids map straight onto
        /// G1-G3. grids must hold at least three entries.
        /// </summary>
        protected override void CreateNastranElement(int elementId, int[] grids, int shellPropertyId, bool isMembraneElement, NastranObjectModel nastran)
        {
            Ctria3 newElement = new Ctria3();
            
            newElement.Eid = elementId;
            newElement.G1 = grids[0];
            newElement.G2 = grids[1];
            newElement.G3 = grids[2];
            newElement.Pid = shellPropertyId;
            
            nastran._arCTRIA3.Add(newElement);
        }

        #endregion
    }
}
