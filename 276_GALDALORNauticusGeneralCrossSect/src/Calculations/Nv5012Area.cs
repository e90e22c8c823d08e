/*
 * Holds the section values of one area element in a mutable struct. Assigning or passing it copies
 * every field, so changes made to a copy do not reach the original.
 */
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Nauticus.GeneralCrossSection.Plugin.Model;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Calculations
{
    struct Nv5012Area
    {
        public double Area;
        public double X;
        public double Y;
        public double Ixx;
        public double Iyy;
        public double Ixy;
        public double VerShearArea;
        public double HorShearArea;
        public bool IsConnectedToPlateAtCl;
        /// <summary>
        /// In a default instance this string is null.
        /// </summary>
        public string IdText;
        public ProfileMaxMin ExtremeCoordinates;
    }
}
