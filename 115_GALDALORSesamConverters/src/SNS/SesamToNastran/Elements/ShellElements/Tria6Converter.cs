using GALDALOR.Sesam.Converters.SNS.Common;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.ShellElements
{
    /// <summary>
    /// Builds the six-node triangle. The membrane flag sets the order of the source nodes.
    /// </summary>
    public class Tria6Converter : ShellElementConverter
    {
        #region Constructors

        public Tria6Converter(IdMultiplexer<BoolIdCouple> idMultiplexer)
			: base(idMultiplexer)
        {
        }

        #endregion
        #region Overrides

        /// <summary>
        /// The grids array needs at least six entries, or OrderNodes throws.
        /// </summary>
        protected override void CreateNastranElement(int elementId, int[] grids, int shellPropertyId, bool isMembraneElement, NastranObjectModel nastran)
        {
            Ctria6 newElement = new Ctria6();

            newElement.Eid = elementId;
            OrderNodes(grids, newElement, isMembraneElement);
            newElement.Pid = shellPropertyId;

            nastran._arCTRIA6.Add(newElement);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// A membrane input lists the three corners first, then the midside nodes; otherwise the
        /// input alternates corner and midside nodes. Corners go to G1-G3 and midside nodes to
        /// G4-G6.
        /// </summary>
        private static void OrderNodes(int[] grids, Ctria6 element, bool isMembraneElement)
        {
            element.G1 = grids[0];
            element.G2 = grids[isMembraneElement ? 1 : 2];
            element.G3 = grids[isMembraneElement ? 2 : 4];
            element.G4 = grids[isMembraneElement ? 3 : 1];
            element.G5 = grids[isMembraneElement ? 4 : 3];
            element.G6 = grids[5];
        }

        #endregion
    }
}
