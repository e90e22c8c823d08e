/*
 * Models one cylinder mass of a diesel engine, whose rating and firing data come mostly from the
 * parent engine, found through the current model. Setting the bank A firing angle folds it into
 * the engine's cycle, recomputes the bank B angle from the vee settings and then asks the engine
 * to update its firing order. Power and speed at MCR are read from the parent engine on each get,
 * and they fall back to zero when the cylinder has no diesel parent. Per-bank firing status lists
 * hold one entry per operating mode, each with one status per load case. They are not built while
 * the model is being deserialized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    [Serializable]
    public class Cylinder : PowerGenerateInertia
    {
        /// <summary>
        /// Backing field, so UpdateFiringAngleA can store its result without going back through the
        /// setter, which would run the updates again.
        /// </summary>
        private Angle _firingAngleBankA;

        /// <summary>
        /// Indexed first by operating mode, then by load case through ListCylinderFiringStatus.
        /// ResetCylinderFiringStatusToNormalFiring in Utility indexes the lists the same way.
        /// </summary>
        private List<LoadCaseCylinderFiringStatus> _firingStatusA;
        private List<LoadCaseCylinderFiringStatus> _firingStatusB;

        private const string CylindersData = "\rCylinder data";

        /// <summary>
        /// The firing status lists start empty. They are filled only outside deserialization,
        /// because filling them reads TvcDataModel.Current, and during deserialization the
        /// serializer sets the saved lists through the public properties.
        /// </summary>
        public Cylinder()
        {
            // Runs the FiringAngleBankA setter, so outside deserialization the bank A and bank B
            // update logic already runs here.
            FiringAngleBankA = new Angle();
            // Assigned after FiringAngleBankA, so this default replaces any bank B value that the
            // bank A setter's update produced.
            FiringAngleBankB = new Angle();
            PowerMCR = new RateOfEnergy();
            SpeedMCR = new RotationalSpeed();

            CylinderIndex = 1;
            FiringStatusA = new List<LoadCaseCylinderFiringStatus>();
            FiringStatusB = new List<LoadCaseCylinderFiringStatus>();

            if (!TvcDataModelHelper.IsSerializing)
            {
                InitFiringStatus();
            }
        }

        /// <summary>
        /// Hidden from the property grid. The getter only passes the base value through.
        /// </summary>
        [Browsable(false)]
        public override string TorqueCurvePath
        {
            get { return base.TorqueCurvePath; }
        }

        /// <summary>
        /// Adds to each bank one LoadCaseCylinderFiringStatus per operating mode, each holding one
        /// "Normal firing" entry per load case of that mode. Example: two modes with three and one
        /// load cases give each bank two entries, holding three and one statuses. The lists are
        /// appended to and never cleared, so a second call adds a second set. TvcDataModel.Current
        /// must be set.
        /// </summary>
        public void InitFiringStatus()
        {
            var cylinderName = Name + " ( mass " + Index + " )";

            foreach (OperatingMode operatingMode in TvcDataModel.Current.Data.OperatingModes)
            {
                var loadCaseStatusA = new LoadCaseCylinderFiringStatus();
                var loadCaseStatusB = new LoadCaseCylinderFiringStatus();

                foreach (LoadCase loadCase in operatingMode.LoadCaseList)
                {
                    var statusA = new CylinderFiringStatus
                    {
                        EngineName = "N/A",
                        CylinerOid = Oid,
                        CylinderName = cylinderName,
                        BankName = "Bank A",
                        FiringStatus = Utility.FiringStatus[0]
                    };

                    var statusB = new CylinderFiringStatus
                    {
                        EngineName = "N/A",
                        CylinerOid = Oid,
                        CylinderName = cylinderName,
                        BankName = "Bank B",
                        FiringStatus = Utility.FiringStatus[0]
                    };

                    loadCaseStatusA.ListCylinderFiringStatus.Add(statusA);
                    loadCaseStatusB.ListCylinderFiringStatus.Add(statusB);
                }

                FiringStatusA.Add(loadCaseStatusA);
                FiringStatusB.Add(loadCaseStatusB);
            }
        }

        [Category(CylindersData)]
        [Description("Cylinder index (each cylinder in the same engine must have an unique index)")]
        [Browsable(true)]
        public int CylinderIndex { get; set; }

        [Description("Firing angle selected cylinder on bank A")]
        [Category(CylindersData)]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [Browsable(true)]
        public Angle FiringAngleBankA
        {
            get { return _firingAngleBankA; }
            // While deserializing, the stored angle is kept as it is. Otherwise bank A is
            // normalised first and bank B is computed after it, because bank B is derived from the
            // normalised bank A value.
            set
            {
                _firingAngleBankA = value;

                if (!TvcDataModelHelper.IsSerializing)
                {
                    UpdateFiringAngleA();
                    UpdateFiringAngleB();
                }
            }
        }

        /// <summary>
        /// Without a diesel parent the angle becomes 0°. Otherwise Utility.AdjustFiringAngle
        /// reduces it into the engine's cycle: for example, 400° on a two-stroke engine becomes
        /// 40°.
        /// </summary>
        public void UpdateFiringAngleA()
        {
            var diesel = ParentDiesel(this);
            if (diesel == null)
            {
                _firingAngleBankA = 0d * Angle.Degree;
                return;
            }

            var degreeAngle = Utility.AdjustFiringAngle(_firingAngleBankA, diesel);

            _firingAngleBankA = degreeAngle * Angle.Degree;
        }

        /// <summary>
        /// Only vee engines get a bank B angle. Consecutive firing gives bank A plus the vee angle,
        /// and NonConsecutive adds a further 360°: 30° with a 45° vee gives 75° or 435°. Other vee
        /// firing types keep the current bank B value, and inline engines get 0°. Whenever a parent
        /// exists, the engine's firing order is updated afterwards.
        /// </summary>
        public void UpdateFiringAngleB()
        {
            var diesel = ParentDiesel(this);
            if (diesel == null)
            {
                FiringAngleBankB = 0d * Angle.Degree;
                return;
            }

            if (diesel.EngineType == DieselType.Vee)
            {
                if (diesel.FiringType == Utility.VeeFiringType[0])
                {
                    FiringAngleBankB = (_firingAngleBankA.ConvertTo(Angle.Degree) + diesel.Vangle.ConvertTo(Angle.Degree))*Angle.Degree;
                }
                else if (diesel.FiringType == Utility.VeeFiringType[1])
                {
                    FiringAngleBankB = (_firingAngleBankA.ConvertTo(Angle.Degree) + diesel.Vangle.ConvertTo(Angle.Degree) + 360) * Angle.Degree;
                }
            }
            else
            {
                FiringAngleBankB = 0d * Angle.Degree;
            }

            diesel.UpdateFiringOrder();
        }

        [Description("Power per cylinder")]
        [Category("\r\r\rGeneral rating data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F2")]
        [Browsable(true)]
        [ReadOnly(true)]
        [ToolTip(ShowToolTip = true)]
        public sealed override RateOfEnergy PowerMCR
        {
            // Derived on each read and never taken from the stored base value. An inline engine's
            // power is shared by its cylinder entries; other engine types divide by twice the
            // count, one share per bank. Example: 6000 kW over 6 entries gives 1000 kW inline and
            // 500 kW otherwise. No parent or no cylinders gives 0 kW.
            get
            {
                var diesel = ParentDiesel(this);
                if (diesel != null)
                {
                    var cyliners = diesel.ListCylinder();
                    if (cyliners.Count > 0)
                    {
                        if (diesel.EngineType == DieselType.Inline)
                        {
                            return diesel.PowerMCR / cyliners.Count;
                        }
                        else
                        {
                            return diesel.PowerMCR /(2*cyliners.Count);
                        }
                    }
                    else
                    {
                        return 0d * RateOfEnergy.kW;
                    }
                }
                else
                {
                    return 0d * RateOfEnergy.kW;
                }

            }
            // Stores the value in the base class; the getter above does not read it back.
            set
            {
                base.PowerMCR = value;
            }
        }

        [Description("RPM reduction ratio (ratio between selected cylinder and reference mass rotational speed")]
        [Category("\r\r\r\r\r\r\r\r\r\rGeneral data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [ReadOnly(true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override double RpmRatio
        {
            // The reference mass always reports a ratio of 1; other cylinders use the base value.
            get
            {
                if (IsReferenceMass)
                {
                    return 1d;
                }

                return base.RpmRatio;
            }
        }

        [Description("Rotational speed (RPM) at MCR")]
        [Category("\r\r\rGeneral rating data")]
        [TypeConverter(typeof(TvcTypeConverter))]
        [Browsable(true)]
        [ReadOnly(true)]
        [ToolTip(ShowToolTip = true)]
        public sealed override RotationalSpeed SpeedMCR
        {
            // Always the parent engine's speed, or 0 rpm without a diesel parent. A value given to
            // the setter is not read back here.
            get
            {
                var diesel = ParentDiesel(this);
                if (diesel != null)
                {
                    return diesel.SpeedMCR;
                }
                else
                {
                    return 0d * RotationalSpeed.rpm;
                }
               
            }
            set
            {
                base.SpeedMCR = value;
            }
        }

        /// <summary>
        /// Plain auto property, so UpdateFiringAngleB can assign it without triggering further
        /// updates. Its converter decides when a user may type a value.
        /// </summary>
        [Description("Firing angle selected cylinder on bank B")]
        [Category(CylindersData)]
        [TypeConverter(typeof(FiringAngleBankBTypeConverter))]
        [TvcDisplayFormat(DisplayFormat = "F3")]
        [Browsable(true)]
        public Angle FiringAngleBankB { get; set; }

        /// <summary>
        /// Returns null for a null cylinder, for a cylinder with no parent group, and for a parent
        /// group that is not a DieselEngine.
        /// </summary>
        public static DieselEngine ParentDiesel(Cylinder cyliner)
        {
            if (cyliner != null)
            {
                var diesel = TvcDataModelHelper.FindParentGroup(TvcDataModel.Current, cyliner);
                if (diesel != null)
                {
                    if (diesel is DieselEngine)
                    {
                        return diesel as DieselEngine;
                    }
                }
                else
                {
                    return null;
                }
            }

            return null;
        }

        /// <summary>
        /// Allows conversion from input only for a vee engine whose firing type is neither
        /// Consecutive nor NonConsecutive. That is the one case where UpdateFiringAngleB leaves
        /// bank B unchanged. Inline engines, the other vee firing types, a missing engine and a
        /// non-cylinder instance all refuse conversion, since bank B is then set by code.
        /// </summary>
        private sealed class FiringAngleBankBTypeConverter : TvcTypeConverter
        {
            public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
            {
                var cylinder = context.Instance as Cylinder;
                if (cylinder != null)
                {
                    var diesel = ParentDiesel(cylinder);
                    if (diesel == null)
                    {
                        return false;
                    }

                    if (diesel.EngineType == DieselType.Vee)
                    {
                        if (diesel.FiringType == Utility.VeeFiringType[0])
                        {
                            return false;
                        }
                        else if (diesel.FiringType == Utility.VeeFiringType[1])
                        {
                            return false;
                        }
                        else
                        {
                            return true;
                        }
                    }
                    else
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
        }

        [Browsable(false)]
        public List<LoadCaseCylinderFiringStatus> FiringStatusA
        {
            get { return _firingStatusA;}

            set { _firingStatusA = value; }
        }

        [Browsable(false)]
        public List<LoadCaseCylinderFiringStatus> FiringStatusB
        {
            get { return _firingStatusB; }

            set { _firingStatusB = value; }
        }

        /// <summary>
        /// Excluded from XML serialization, so after loading these lists stay null until they are
        /// assigned again.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public List<int> CrankAngleCyclesBankA { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public List<int> CrankAngleCyclesBankB { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public List<double> TangentialPressureBankA { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public List<double> TangentialPressureBankB { get; set; }

        /// <summary>
        /// Also not serialized; after loading it is 0 until it is assigned.
        /// </summary>
        [Browsable(false)]
        [XmlIgnore]
        public double CylinderMeanTorqueBankA { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public double CylinderMeanTorqueBankB { get; set; }
    }
}
