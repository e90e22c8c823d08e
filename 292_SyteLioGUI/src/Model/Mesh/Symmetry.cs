namespace SyteLio.GUI.Model.Mesh
{
    /// <summary>
    /// Symmetry planes of the model: X, Y and Z tell whether the plane normal to that axis
    /// through the origin is a symmetry plane.
    /// </summary>
    public class Symmetry
    {
        public Symmetry()
        {
        }

        public Symmetry(bool x, bool y, bool z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        public bool X { get; set; }

        public bool Y { get; set; }

        public bool Z { get; set; }
    }
}
