using OBBEBEX.Commons.FEA.Model;

namespace OBBEBEX.Commons.FEAModels.Model
{
    /// <summary>
    /// A group of plate faces that hang together (each joins another through a shared node).
    /// </summary>
    public class Cell
    {
        public List<CellFace> Faces { get; } = new List<CellFace>();
    }

    /// <summary>
    /// A plate face of a cell.
    /// </summary>
    public class CellFace
    {
        public TopFace TopFace { get; set; }
    }

    /// <summary>
    /// Splits the plates of a data source into cells, the groups of plates joined to each other.
    /// </summary>
    public class CellGeneratorFEM
    {
        public FemDataSource FemDataSource { get; set; }

        public List<Cell> Cells { get; } = new List<Cell>();

        public void Generate()
        {
            Cells.Clear();
            var done = new HashSet<Element>();
            foreach (var start in FemDataSource.Elements.Where(e => !done.Contains(e)))
            {
                var cell = new Cell();
                var open = new Stack<Element>();
                open.Push(start);
                done.Add(start);
                while (open.Count > 0)
                {
                    var element = open.Pop();
                    cell.Faces.Add(new CellFace { TopFace = element.TopFace });
                    foreach (var next in element.Nodes.SelectMany(n => n.Elements).Where(done.Add))
                    {
                        open.Push(next);
                    }
                }
                Cells.Add(cell);
            }
        }

        /// <summary>The cell of most faces; null before Generate or for a model without plates.</summary>
        public Cell GetBiggestCell()
        {
            return Cells.OrderByDescending(c => c.Faces.Count).FirstOrDefault();
        }
    }
}
