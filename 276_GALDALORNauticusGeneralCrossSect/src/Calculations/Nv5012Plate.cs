/*
 * Describes one plate by two end points, a radius, a thickness and an identifying text, in a
 * struct that is copied on assignment.
 */
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Calculations
{
    struct Nv5012Plate
    {
        public double X1;
        public double Y1;
        public double X2;
        public double Y2;
        public double Radius;
        public double Thickness;
        public string IdText;
    }
}
