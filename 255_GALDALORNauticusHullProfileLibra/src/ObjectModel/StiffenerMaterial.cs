/*
 * Holds a stiffener's yield stress, elastic modulus and density, each in its own unit-value object
 * exposed through MPa and kg/dm3 properties. The default constructor fills in fixed values, and
 * the other constructor takes all three. CopyThis builds a new instance with new value objects, so
 * edits to the copy leave the original alone.
 */
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ProfileFastUnits;
using GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel;

namespace GALDALOR.Nauticus.Hull.ProfileLibrary.ObjectModel
{
    public class StiffenerMaterial
    {
        /// <summary>
        /// Readonly fixes only the object reference; the setters change the value inside, so an
        /// instance is still mutable.
        /// </summary>
        private readonly PfStressValue mYieldStressValue;

        private readonly PfStressValue mEModuleValue;

        private readonly PfDensityValue mDensityValue;

        public StiffenerMaterial()
        {
            // The defaults are in the same units the second constructor receives: 230 for yield
            // stress, 209000 for the modulus and 7.8 for density.
            mYieldStressValue = new PfStressValue(230);
            mEModuleValue = new PfStressValue(209000);
            mDensityValue = new PfDensityValue(7.8);
        }

        public StiffenerMaterial(double yieldStressInMPa, double eModuleInMPa, double densityInKgPerDm3)
        {
            mYieldStressValue = new PfStressValue(yieldStressInMPa);
            mEModuleValue = new PfStressValue(eModuleInMPa);
            mDensityValue = new PfDensityValue(densityInKgPerDm3);
        }

        #region From interface

        [XmlIgnore]
        public double YieldStressInMPa
        {
            get { return mYieldStressValue.ValueInMegaPascal; }
            set { mYieldStressValue.ValueInMegaPascal = value; }
        }


        [XmlIgnore]
        public double EModuleInMPa
        {
            get { return mEModuleValue.ValueInMegaPascal; }
            set { mEModuleValue.ValueInMegaPascal = value; }
        }

        [XmlIgnore]
        public double DensityInKgPerDm3
        {
            get { return mDensityValue.ValueInKgPerCubicDeciMeter; }
            set { mDensityValue.ValueInKgPerCubicDeciMeter = value; }
        }
        #endregion

        public StiffenerMaterial CopyThis()
        {
            // Reads the three current values and passes them to the full constructor, so the copy
            // shares no value object with this instance.
            return new StiffenerMaterial(mYieldStressValue.ValueInMegaPascal, mEModuleValue.ValueInMegaPascal, mDensityValue.ValueInKgPerCubicDeciMeter);
        }
    }
}
