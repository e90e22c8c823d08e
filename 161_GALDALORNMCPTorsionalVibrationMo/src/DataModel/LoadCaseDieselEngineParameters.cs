/*
 * Stores the engine operating values for one engine in a load case, with pressure, speed and power
 * as unit-aware quantities. MaxPressure and ComPressure check each other: the maximum may not fall
 * below the compression pressure, and the compression pressure may not rise above the maximum.
 * Values that break this, or negative values, are dropped without an error. LoadCase.GetGetSetData
 * reads Diesel.Index and both pressures from these entries, and LoadCaseDieselEngineParameters
 * holds a list of them that starts empty.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.Unit;
    using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Runtime.CompilerServices;

    public class DieselEngineParameters
    {
        private Pressure _maxPressure;
        private Pressure _comPressure;

        public DieselEngineParameters()
        {
            // Both pressures start at zero, and because each setter checks the other, ComPressure
            // cannot rise above 0 until MaxPressure does. Starting from the defaults, setting
            // ComPressure to 100 bar is ignored; set MaxPressure to 150 bar first, then
            // ComPressure to 100.
            this._comPressure = new Pressure(0.0);
            this._maxPressure = new Pressure(0.0);
            this.Speed = new RotationalSpeed(0.0);
            this.Power = new RateOfEnergy(0.0);
            this.PowerPerCyl = new RateOfEnergy(0.0);
        }

        public DieselEngine Diesel { get; set; }

        public Guid OID { get; set; }

        public double Load { get; set; }

        [TypeConverter(typeof(TvcTypeConverter)), TvcDisplayFormat(DisplayFormat="F0")]
        public RotationalSpeed Speed { get; set; }

        [TypeConverter(typeof(TvcTypeConverter)), TvcDisplayFormat(DisplayFormat="F2")]
        public RateOfEnergy Power { get; set; }

        [TypeConverter(typeof(TvcTypeConverter)), TvcDisplayFormat(DisplayFormat="F2")]
        public RateOfEnergy PowerPerCyl { get; set; }

        [TypeConverter(typeof(TvcTypeConverter)), TvcDisplayFormat(DisplayFormat="F1")]
        public Pressure MaxPressure
        {
            get
            {
                return this._maxPressure;
            }
            set
            {
                // An equal value, a negative amount, or one below ComPressure is ignored, so
                // lowering both pressures needs ComPressure lowered first.
                if (((this._maxPressure != value) && (value.Amount >= 0.0)) && (value >= this.ComPressure))
                {
                    this._maxPressure = value;
                }
            }
        }

        [TypeConverter(typeof(TvcTypeConverter)), TvcDisplayFormat(DisplayFormat="F1")]
        public Pressure ComPressure
        {
            get
            {
                return this._comPressure;
            }
            set
            {
                if (((this._comPressure != value) && (value.Amount >= 0.0)) && (value <= this.MaxPressure))
                {
                    this._comPressure = value;
                }
            }
        }
    }

    public class LoadCaseDieselEngineParameters
    {
        public LoadCaseDieselEngineParameters()
        {
            this.ListDieselEngineParameters = new List<DieselEngineParameters>();
        }

        public List<DieselEngineParameters> ListDieselEngineParameters { get; set; }
    }
}
