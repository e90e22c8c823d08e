namespace OBBEBEX.Sesam.Sif.FiniteElement
{
    /// <summary>
    /// Dense element matrix of fixed size, zero at start.
    /// </summary>
    public class ElementMatrix
    {
        private readonly double[,] _values;

        public ElementMatrix(int numberOfRows, int numberOfColumns)
        {
            _values = new double[numberOfRows, numberOfColumns];
        }

        public double GetIJ(int i, int j)
        {
            return _values[i, j];
        }

        public void AddIJ(int i, int j, double value)
        {
            _values[i, j] += value;
        }
    }
}
