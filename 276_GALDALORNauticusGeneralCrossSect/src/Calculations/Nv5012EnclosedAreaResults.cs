/*
 * Two plain result carriers. The first holds twenty-one double fields, each name ending in a
 * running index from 01 to 21. The second holds four extreme coordinates.
 */
namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Calculations
{
    public struct Nv5012EnclosedAreaResults
    {
        public double EnclosedArea01;
        public double AreaMomentSx02;
        public double AreaMomentSy03;
        public double VerticalCogY04;
        public double HorisontCogX05;
        public double InertiaIxxNa06;
        public double InertiaIyyNa07;
        public double InertiaIxyNa08;
        public double PolarInMomIp09;
        public double InertiaNaIox10;
        public double InertiaNaIoy11;
        public double CentrMomIoxy12;
        public double PolarInMoIop13;
        public double Inertia1Prim14;
        public double Inertia2Prim15;
        public double AngleTo1Prim16;
        /// <summary>
        /// Although the name suggests a count, this field is typed double like its neighbours.
        /// </summary>
        public double NoOfSegments17;
        public double SecModulMinY18;
        public double SecModulMaxY19;
        public double SecModulMinX20;
        public double SecModulMaxX21;
    }

    public struct ExtremeFiberCoordinates
    {
        /// <summary>
        /// In a default instance all four values are zero.
        /// </summary>
        public double XMin, XMax, YMin, YMax;
    }
}
