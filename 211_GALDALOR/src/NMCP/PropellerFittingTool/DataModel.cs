/*
 * Forms the root of the propeller-fitting data written to and read from XML, holding four sections
 * plus identification, date and signature text. CreateInstance builds a model with default values
 * and then cross-links the sections. SetReference does that linking and must be run again after
 * deserialization, because the links between sections are not serialized.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Xml.Serialization;
using GALDALOR.NMCP.Common.MVVM;

namespace GALDALOR.NMCP.PropellerFittingTool
{
    /// <summary>
    /// Root node of the data.
    /// </summary>
    [XmlRoot("PropellerFitting", Namespace="", IsNullable = false)]
    public class DataModel : DataModelBase
    {
        private string _identification;
        private string _date;
        private string _signature;

        public override IList<NotifyPropertyChangedBase> Children
        {
            get
            {
                // A new list is built on every read, always in this order, and it contains
                // whatever section references are currently set, null ones included.
                return new List<NotifyPropertyChangedBase>
                {
                    GeometryData,
                    MaterialData,
                    AdvancedData,
                    KeywayData
                };
            }
        }

        [ParameterDescription(DisplayName = "Geometry data")]
        public GeometryData GeometryData { get; set; }
        [ParameterDescription(DisplayName = "Material data")]
        public MaterialData MaterialData { get; set; }
        [ParameterDescription(DisplayName = "Advanced data")]
        public AdvancedData AdvancedData { get; set; }
        [ParameterDescription(DisplayName = "Keyway data")]
        public KeywayData KeywayData { get; set; }

        [ParameterDescription(DisplayName = "Identification")]
        public string Identification
        {
            get { return _identification; }
            set
            {
                if (_identification != value)
                {
                    _identification = value;
                    OnPropertyChanged(() => Identification);
                }
            }
        }

        [ParameterDescription(DisplayName = "Date")]
        public string Date
        {
            get { return _date; }
            set
            {
                if (_date != value)
                {
                    // Kept as free text; no date parsing or format check is done here.
                    _date = value;
                    OnPropertyChanged(() => Date);
                }
            }
        }

        [ParameterDescription(DisplayName = "Signature")]
        public string Signature
        {
            get { return _signature; }
            set
            {
                if (_signature != value)
                {
                    _signature = value;
                    OnPropertyChanged(() => Signature);
                }
            }
        }

        /// <summary>
        /// Create an instance of the data model with default value.
        /// </summary>
        /// <returns></returns>
        public static DataModel CreateInstance()
        {
            // The defaults set here are friction-torque factor 2.8, hub strength 70, torque factor
            // 1.4 and pull-up friction coefficient 0.02. Any other field keeps the value its
            // section's constructor gives it.
            var data = new DataModel
            {
                GeometryData = new GeometryData(),
                MaterialData = new MaterialData(),
                AdvancedData = new AdvancedData
                {
                    FactorToEstimateFrictionTorque = 2.8,
                    PermissibleHubStrengthInPercentage = 70
                },
                KeywayData = new KeywayData
                {
                    TorqueFactor = 1.4,
                    FrictionCoefficientForPullUp = 0.02
                }
            };
            data.MaterialData.SetElasticModulus(false);
            // Linking must come after all four sections exist, because SetReference dereferences
            // each one.
            data.SetReference();

            return data;
        }

        /// <summary>
        /// Set the reference
        /// </summary>
        public void SetReference()
        {
            // All four sections must be non-null. The links let AdvancedData read the keyway flag,
            // and let KeywayData and GeometryData reach each other and AdvancedData.
            GeometryData.KeywayData = KeywayData;
            KeywayData.GeometryData = GeometryData;
            AdvancedData.KeywayData = KeywayData;
            KeywayData.AdvancedData = AdvancedData;
        }
    }
}
