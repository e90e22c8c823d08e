/*
 * Bundles one result set into a mutable struct. It has twenty-five double fields, each name
 * carrying an index from 01 to 25, followed by the unnumbered TorsionSectMod.
 */
namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Calculations
{
    public struct Nv5012PlateAndAreaResults
    {
        public double SumPlateArea01;
        public double SumStiffArea02;
        public double SumCrossArea03;
        public double VerticalCogY04;
        public double HorisontCogX05;
        public double InertiaIxxNa06;
        public double InertiaIyyNa07;
        public double InertiaIxyNa08;
        public double StaticMoment09;
        public double InertiaOnMom10;
        public double GyrationRadi11;
        public double StVenantsMod12;
        public double AnglePriAxis13;
        public double Inertia1Prim14;
        public double Inertia2Prim15;
        public double VerShearArea16;
        public double HorShearArea17;
        public double SecModulMinY18;
        public double SecModulMaxY19;
        public double SecModulMinX20;
        public double SecModulMaxX21;
        /// <summary>
        /// Fields 22 to 25 hold the minimum and maximum coordinates in Y and X, in the same order
        /// as the section moduli 18 to 21.
        /// </summary>
        public double MinimumCoorY22;
        public double MaximumCoorY23;
        public double MinimumCoorX24;
        public double MaximumCoorX25;
        /// <summary>
        /// This is the only field without an index suffix.
        /// </summary>
        public double TorsionSectMod;
    }
}
