/*
 * Builds the graphical figures for a compartment view from 2D color cells and picks which of them
 * carry labels. OpenDrawing hands the cells to Plot, which wraps each cell in a GrCell2D, adds it
 * to the drawing through Actions and collects it. Only after every cell exists does GetLabelCells
 * choose one cell per compartment number, and each chosen cell then gets its label.
 * RemoveFiguresFromDrawing takes figures back out the same way, through Actions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Media;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Intersection2D;
using GALDALOR.Commons.SurfaceGeometry.Model.Intersection2D;
using DynamicGeometry;
using GuiLabs.Undo;
using GALDALOR.Nauticus.HullGeometry.Figures;

namespace GALDALOR.Nauticus.HullGeometry.Serialization
{
    public class CompartmentDeserializer : CurveDeserializer
    {
        //########################################
        //#  INTERNAL DATA STRUCTURES & METHODS  #
        //########################################

        protected override List<IFigure> AddCurveNodesLinked(List<UVNode> nodeList, Drawing drawing, PointStyle pointStyle)
        {
            // Each UVNode becomes an invisible node figure that keeps the source node in Tag and
            // its scriptable name as ScriptId; the figures are returned to the caller and are not
            // added to the drawing here.
            var IFigureList = new List<IFigure>();
            foreach (var item in nodeList)
            {
                var node = new GrUVNodeInvisible(item)
                {
                    ScriptId = item.ScriptableName,
                    Style = pointStyle,
                    Tag = item
                };
                IFigureList.Add(node);
            }

            return IFigureList;
        }

     
        public List<IFigure> OpenDrawing(Drawing drawing, List<List<UVNode>> nodes, List<GraphicsTrackableCurve> referenceCurves, List<IGeneralPanel> mirroredPanels, IList<ColorCell2D> cells)
        {
            // The result is exactly the list Plot builds from the cells.
            return Plot(cells, drawing);
        }



        #region Plotting ColorCell2D objects

        public List<IFigure> Plot(IList<ColorCell2D> cells, Drawing drawing)
        {
            var CellSet = new List<IFigure>();
            var GrCellCollection = new List<GrCell2D>();
            foreach (var cell in cells)
            {
                // A GrCell2D has to build its graphical object from the cell before it is added to
                // the drawing.
                var grCell = new GrCell2D();
                grCell.CreateGraphicalObject(cell, drawing);
                Actions.Add(drawing, grCell);
                GrCellCollection.Add(grCell);
                CellSet.Add(grCell);
            }

            // define label cells
            var labelCells = GetLabelCells(GrCellCollection);

            foreach (var item in labelCells)
            {
                // Labels are added only once all cells are plotted, because the choice depends on
                // comparing every cell of a compartment.
                item.AddLabel();
            }

            return CellSet;
        }



        /// <summary>
        /// Keeps, for each CsisCompartment number, the cell with the largest Area and skips cells
        /// that have no Compartment2D. Example: A (compartment 1, area 5), B (compartment 1, area
        /// 8) and C (compartment 2, area 3) give B and C. On equal areas the first cell seen stays,
        /// and an empty input gives an empty list.
        /// </summary>
        public static List<GrCell2D> GetLabelCells(List<GrCell2D> cells)
        {
            Dictionary<int, GrCell2D> dic = new Dictionary<int, GrCell2D>();
            foreach (var item in cells)
            {
                if (item.Cell2D.Compartment2D != null)
                {
                    GrCell2D value;
                    if (dic.TryGetValue(item.Cell2D.Compartment2D.CsisCompartment, out value))
                    {
                        // A strict greater-than, so a later cell of the same area does not replace
                        // the earlier one.
                        if (item.Area > value.Area)
                        {
                            dic[item.Cell2D.Compartment2D.CsisCompartment] = item;
                        }
                    }
                    else
                    {
                        dic.Add(item.Cell2D.Compartment2D.CsisCompartment, item);
                    }
                }
                
            }

            return dic.Values.ToList();
        }
        //#########################################################

        /// <summary>
        /// Removes the given cell figures from the drawing
        /// </summary>
        /// <param name="cellFigures">Figures to remove.</param>
        public void RemoveFiguresFromDrawing(List<IFigure> cellFigures)
        {
            //remove each given figure from the drawing
            foreach (var figure in cellFigures)
            {
                Actions.RemoveKeepSelection(figure);
            }
        }

        #endregion



    }
}
