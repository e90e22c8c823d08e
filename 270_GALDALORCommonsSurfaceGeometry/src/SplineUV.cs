/*
 * Fits a parametric curve through paired u and v values by building one Spline2D for u and one for
 * v over a shared cumulative chord-length parameter t, with free end conditions at both ends, and
 * records the total length in Length.
 */
namespace GALDALOR.Commons.SurfaceGeometry
{
    using System;
    using System.Collections.Generic;
    using OBBEBEX.One.Geometry;
    using GALDALOR.Commons.ModelCore;
    using System.Linq;

    [Serializable]
    public class SplineUV
    {
        private const bool _valid = false;

        public double Length { get; private set; }
        

        private readonly Spline2D _uSpline = new Spline2D();
        private readonly Spline2D _vSpline = new Spline2D();

        public SplineUV()
        {
            Length = 0;
        }

        public bool Valid => _valid;

        public void Create(ICollection<double> uArray, ICollection<double> vArray)
        {
            // An empty uArray, or a vArray shorter than uArray, throws on indexing; the exception
            // is only written to the console.
            try
            {
                var tArray = new double[uArray.Count];

                var uA = uArray.ToArray();
                var vA = vArray.ToArray();

                Length = 0;
                tArray[0] = 0;

                // t is the running chord length: the points (0,0), (3,4), (3,10) give t = 0, 5, 11
                // and Length 11. A repeated point, meaning a step under 1e-7, returns early and
                // leaves both splines unbuilt and Length partial.
                for (var i = 1; i < tArray.Length; i++)
                {
                    var dx = uA[i] - uA[i - 1];
                    var dy = vA[i] - vA[i - 1];

                    var d = Math.Sqrt(dx * dx + dy * dy);

                    if (d < 0.0000001) return;

                    Length += d;

                    tArray[i] = Length;
                }

                _uSpline.Create(tArray.Length, tArray, uA, EnumEndCondition.Free, 0, EnumEndCondition.Free, 0);
                _vSpline.Create(tArray.Length, tArray, vA, EnumEndCondition.Free, 0, EnumEndCondition.Free, 0);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        private double GetU(double t)
        {
            return _uSpline.GetY(t);
        }

        private double GetV(double t)
        {
            return _vSpline.GetY(t);
        }
    }
}
