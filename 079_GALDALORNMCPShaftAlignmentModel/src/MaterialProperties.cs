/*
 * Holds the material data of a shaft element: type name, density, the densities of the surrounding
 * water and oil, elastic and shear modulus, and the buoyancy medium. Defaults come from the
 * application settings. Each constructor call reloads them into static fields shared by every
 * instance and copies the three densities into the new object. The two moduli are not copied at
 * construction; instead their getters substitute the static default whenever the stored amount is
 * zero. AreEqual compares all seven values and Clone makes a memberwise copy.
 */
using System;
using System.ComponentModel;

using GALDALOR.Brix.Units;

using GALDALOR.NMCP.ShaftAlignment.Model.Properties;
using GALDALOR.NMCP.ShaftAlignment.Solver;

namespace GALDALOR.NMCP.ShaftAlignment.Model
{
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MaterialProperties
    {
        /// <summary>
        /// Values 4 to 6 follow implicitly from InOil = 3, and GetBuoyancyText gives no text of its
        /// own for them.
        /// </summary>
        public enum BuoyancyEnum
        {
            InAir = 1,
            InWater = 2,
            InOil = 3,
            NA,
            Semisubmersible,
            Submersible
        }

        private const string DefaultType = "Steel";
        public static MassDensity DefaultDensity;
        public static MassDensity DefaultWaterDensity;
        public static MassDensity DefaultOilDensity;
        public static double DefaultElasticModulus;
        public static double DefaultShearModulus;

        /// <summary>
        /// Settings are reread on every construction, so a change to Settings.Default reaches the
        /// static defaults, and through them every instance's modulus fallback, as soon as any new
        /// MaterialProperties is created.
        /// </summary>
        public MaterialProperties()
        {
            DefaultDensity = new MassDensity(Settings.Default.Density);
            DefaultWaterDensity = new MassDensity(Settings.Default.WaterDensity);
            DefaultOilDensity = new MassDensity(Settings.Default.OilDensity);

            DefaultElasticModulus = Settings.Default.ElasticModulus;
            DefaultShearModulus = Settings.Default.ShearModulus;

            Density = DefaultDensity;
            WaterDensity = DefaultWaterDensity;
            OilDensity = DefaultOilDensity;
        }

        /// <summary>
        /// ElasticModulus and ShearModulus are read through their getters, so a zero modulus on
        /// either side is first replaced by the default before the comparison.
        /// </summary>
        public bool AreEqual(MaterialProperties mp)
        {
            if (mp.Type != Type || mp.Density != Density ||
                mp.ElasticModulus != ElasticModulus ||
                mp.ShearModulus != ShearModulus ||
                mp.Buoyancy != Buoyancy ||
                mp.WaterDensity != WaterDensity || mp.OilDensity != OilDensity)
            {
                return false;
            }

            return true;
        }

        private string _type = "";

        public string Type
        {
            get
            {
                // Only an empty string falls back to Steel; any other value that was set is
                // returned as stored.
                return _type != "" ? _type : DefaultType;
            }
            set
            {
                _type = value;
            }
        }

        private MassDensity _density = new MassDensity();
        public MassDensity Density
        {
            get { return _density; }
            set { _density = value; }
        }

        private MassDensity _waterDensity = new MassDensity();
        public MassDensity WaterDensity
        {
            get { return _waterDensity; }
            set { _waterDensity = value; }
        }

        private MassDensity _oilDensity = new MassDensity();
        public MassDensity OilDensity
        {
            get { return _oilDensity; }
            set { _oilDensity = value; }
        }

        private Stress _elasticModulus = new Stress();
        public Stress ElasticModulus
        {
            get
            {
                // The getter writes the default into the stored amount, so after the first read
                // the zero is gone and a later change of DefaultElasticModulus no longer reaches
                // this instance.
                if (DoubleHelper.AreEqual(_elasticModulus.Amount, 0))
                    _elasticModulus.Amount = DefaultElasticModulus;

                return _elasticModulus;
            }
            set { _elasticModulus = value; }
        }

        private Stress _shearModulus = new Stress();
        public Stress ShearModulus
        {
            get
            {
                if (DoubleHelper.AreEqual(_shearModulus.Amount, 0))
                    _shearModulus.Amount = DefaultShearModulus;

                return _shearModulus;
            }
            set { _shearModulus = value; }
        }

        private BuoyancyEnum _buoyancy = BuoyancyEnum.InAir;
        public BuoyancyEnum Buoyancy
        {
            get { return _buoyancy; }
            set { _buoyancy = value; }
        }


        public static string GetBuoyancyText(BuoyancyEnum buoyancy)
        {
            String buoyancyText;
            // Only InWater and InOil have their own text; InAir, NA, Semisubmersible, Submersible
            // and any other value all map to In air.
            if (buoyancy == BuoyancyEnum.InWater)
                buoyancyText = "In water";
            else if (buoyancy == BuoyancyEnum.InOil)
                buoyancyText = "In oil";
            else
                buoyancyText = "In air";

            return buoyancyText;
        }

        public string GetBuoyancyText()
        {
            return GetBuoyancyText(_buoyancy);
        }

        public MaterialProperties Clone()
        {
            return (MaterialProperties)MemberwiseClone();
        }
    }
}
