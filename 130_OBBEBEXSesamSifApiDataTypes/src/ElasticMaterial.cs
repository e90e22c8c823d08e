using System;

namespace OBBEBEX.Sesam.SifApi.DataTypes
{
    /// <summary>
    /// Isotropic elastic material of a MISOSEL card, seen both as an element material and as the SIF card.
    /// </summary>
    public class ElasticMaterial : IElasticMaterial, ISifElasticMaterial
    {
        private readonly Misosel _card;

        public ElasticMaterial(Misosel card)
        {
            _card = card;
        }

        public int MaterialNumber => _card.Matno;
        public string MaterialName => _card.Name;
        public double ElasticityModule => _card.Young;
        public double ShearModulus => _card.Shear;
        public double PoissonRatio => _card.Poiss;
        public double Density => _card.Rho;
        public double DampingCoefficient => _card.Damp;
        public double ThermalExpansionCoefficient => _card.Alpha;

        public int Matno => _card.Matno;
        public string Name => _card.Name;
        public double Young => _card.Young;
        public double Shear => _card.Shear;
        public double Poiss => _card.Poiss;
        public double Rho => _card.Rho;
        public double Damp => _card.Damp;
        public double Alpha => _card.Alpha;
    }

    public static class ElasticMaterialFactory
    {
        /// <summary>
        /// Builds the material from MISOSEL data, in SIF layout (isSifData) or with the count first.
        /// </summary>
        public static IElasticMaterial Create(double[] data, bool isSifData = true)
        {
            return new ElasticMaterial(new Misosel(data, isSifData));
        }
    }

    public static class ElasticityMatrix
    {
        /// <summary>
        /// 3 x 3 plane-stress matrix E/(1-v^2) [1 v 0; v 1 0; 0 0 (1-v)/2], stored as 9 values.
        /// </summary>
        public static double[] IsotropicPlaneStress(ISifElasticMaterial material)
        {
            double v = material.Poiss;
            double c = material.Young / (1.0 - v * v);
            return new[] { c, c * v, 0.0, c * v, c, 0.0, 0.0, 0.0, c * (1.0 - v) / 2.0 };
        }
    }
}
