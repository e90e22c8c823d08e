using GALDALOR.Sesam.Converters.SNS.Common;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.ShellElements
{
    /// <summary>
    /// Builds the six-node triangle. The membrane flag does not change the node mapping here.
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
            OrderNodes(grids, newElement);
            newElement.Pid = shellPropertyId;

            nastran._arCTRIA6.Add(newElement);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// The six nodes are copied straight across without reordering, so the input order is kept
        /// as it is.
        /// </summary>
        private static void OrderNodes(int[] grids, Ctria6 element)
        {
            element.G1 = grids[0];
            element.G2 = grids[1];
            element.G3 = grids[2];
            element.G4 = grids[3];
            element.G5 = grids[4];
            element.G6 = grids[5];
        }

        #endregion
    }
}
