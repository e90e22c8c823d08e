/*
 * Holds one row of parameter, load, stress, torque and engine data as settable properties, mostly
 * text, with a read-only flag and an integer position.
 */
using System;

using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.CrankShaftFatigue.Model
{
    public class ParameterList : NotifyPropertyChangedBase
    {
        public string ParameterName { get; set; }
        public string LoadType { get; set; }
        /// <summary>
        /// Limits are kept as strings, so numeric comparison needs parsing first.
        /// </summary>
        public string Min { get; set; }
        public string Max { get; set; }   
        public string CrankNo { get; set; }
        public string MinStress { get; set; }
        public string Amplitude { get; set; }
        public string MaxStress { get; set; }
        public string MaxTorque { get; set; }
        public string MinTorque { get; set; }
        public string Cyl { get; set; }
        public string Angle { get; set; }
        /// <summary>
        /// IsReadOnly and Index are the only non-string members; unset, they stay false and 0.
        /// </summary>
        public bool IsReadOnly { get; set; }
        public int Index { get; set; }
        public string Manufacturer { get; set; }
        public string EngineType { get; set; }
        public string MeanPressure { get; set; }
        public string Strokes { get; set; }
        public string Notation { get; set; }

        /// <summary>
        /// Nothing in this class derives CalculatedValue, GivenValue or Status from one another.
        /// </summary>
        public string CalculatedValue { get; set; }
        public string GivenValue { get; set; }
        public string Status { get; set; }
    }
}
