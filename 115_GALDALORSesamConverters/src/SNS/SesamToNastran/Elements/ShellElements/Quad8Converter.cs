/*
 * Writes a Sesam shell element as an eight-node quadrilateral and adds it to the model's CQUAD8
 * list. The membrane flag chooses how the eight source node ids map onto G1-G8.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GALDALOR.Sesam.Converters.SNS.Common;
using GALDALOR.Sesam.Converters.SNS.NastranModel.Elements.SurfaceElements;

namespace GALDALOR.Sesam.Converters.SNS.SesamToNastran.Elements.ShellElements
{
    public class Quad8Converter : ShellElementConverter
    {
        #region Constructors

        public Quad8Converter(IdMultiplexer<BoolIdCouple> idMultiplexer)
			: base(idMultiplexer)
        {
        }

        #endregion
        #region Overrides

        /// <summary>
        /// grids must hold at least eight entries.
        /// </summary>
        protected override void CreateNastranElement(int elementId, Int32[] grids, Int32 shellPropertyId, Boolean isMembraneElement, NastranObjectModel nastran)
        {
            var newElement = new Cquad8 { Eid = elementId, Pid = shellPropertyId };

            if (isMembraneElement)
            {
                ConvertAsMembrane(grids, newElement);
            }
            else
            {
                ConvertNormal(grids, newElement);
            }
            
            nastran._arCQUAD8.Add(newElement);
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Membrane input lists the corners first and then the midside nodes, so indices 0-3 go to
        /// G1-G4 and indices 4-7 go to G5-G8.
        /// </summary>
        private void ConvertAsMembrane(Int32[] grids, Cquad8 element)
        {
            element.G1 = grids[0];
            element.G5 = grids[4];
            element.G2 = grids[1];
            element.G6 = grids[5];
            element.G3 = grids[2];
            element.G7 = grids[6];
            element.G4 = grids[3];
            element.G8 = grids[7];
        }

        /// <summary>
        /// Other input alternates corner and midside nodes, so even indices 0, 2, 4, 6 go to
        /// corners G1-G4 and odd indices 1, 3, 5, 7 go to midside nodes G5-G8.
        /// </summary>
        private static void ConvertNormal(Int32[] grids, Cquad8 element)
        {
            element.G1 = grids[0];
            element.G5 = grids[1];
            element.G2 = grids[2];
            element.G6 = grids[3];
            element.G3 = grids[4];
            element.G7 = grids[5];
            element.G4 = grids[6];
            element.G8 = grids[7];
        }

        #endregion
    }
}
