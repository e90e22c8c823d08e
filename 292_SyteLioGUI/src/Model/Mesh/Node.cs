using System;
using SyteLio.GUI.DataAccess.FileAccess;

namespace SyteLio.GUI.Model.Mesh
{
    /// <summary>
    /// A mesh point; ExtID is the node number of the source FEM model.
    /// </summary>
    public class Node
    {
        public int ID { get; set; }

        public int ExtID { get; set; }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        /// <summary>
        /// Reads a "MESH POINT COORDINATES" line: ID X Y Z. Any other line gives null.
        /// </summary>
        public static Node ExtractNodeFromDataLine(string line)
        {
            string[] items = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (items.Length != 4)
                return null;
            int? id = FileAccessUtilities.GetIntFromString(items[0]);
            double? x = FileAccessUtilities.GetDoubleFromString(items[1]);
            double? y = FileAccessUtilities.GetDoubleFromString(items[2]);
            double? z = FileAccessUtilities.GetDoubleFromString(items[3]);
            if (!id.HasValue || !x.HasValue || !y.HasValue || !z.HasValue)
                return null;
            return new Node { ID = id.Value, X = x.Value, Y = y.Value, Z = z.Value };
        }
    }
}
