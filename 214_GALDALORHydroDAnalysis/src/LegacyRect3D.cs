/*
 * Converts implicitly between this plain box of numbers and strings and Rect3D. Converting to
 * Rect3D reads only the position and the three sizes. Converting from Rect3D also fills the
 * Vertices and Center strings and IsEmpty.
 */
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    public class LegacyRect3D 
    {        
        public string P1 { get; set; }
        public string P2 { get; set; }
        public string Center { get; set; }
        public string[] Vertices { get; set; }
        public bool IsEmpty { get; set; } = true;
        public string Location { get; set; } = "";
        public double SizeX { get; set; }
        public double SizeY { get; set; }
        public double SizeZ { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        

        public static implicit operator Rect3D(LegacyRect3D r)
        {
            // The first corner is (X, Y, Z) and the opposite corner adds each size, so X = 1 with
            // SizeX = 2 spans x from 1 to 3.
            return new Rect3D(new Point3D(r.X, r.Y, r.Z), new Point3D(r.X + r.SizeX, r.Y + r.SizeY, r.Z + r.SizeZ));
            
        }

        public static implicit operator LegacyRect3D(Rect3D r)
        {
            // P1, P2 and Location keep their defaults, and IsEmpty is true only when all three
            // coordinates and all three lengths equal zero.
            return new LegacyRect3D()
            {
                X = r.X,
                Y = r.Y,
                Z = r.Z,
                SizeX = r.XLenght,
                SizeY = r.YLenght,
                SizeZ = r.ZLenght,
                
                IsEmpty = r.X == default && r.Y == default && r.Z == default && r.XLenght == default && r.YLenght == default && r.ZLenght == default,
                Vertices = r.Vertices?.Select(x => $"{x.X} {x.Y} {x.Z}").ToArray(),
                Center = $"{r.Center.X} {r.Center.Y} {r.Center.Z}",
  
            };
        }


    }
}
