using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// A table of wind heeling moments. It keeps one table per lookup type, so switching the parent's type
    /// keeps what was typed into the others.
    /// </summary>
    [RequiredParent(typeof(UserDefinedWindHeelingMoments))]
    public class UserDefinedWindHeelingMomentTable : UserDefinedWindHeelingTableBase
    {
        private ObservableTable<Torque> itemsAzimuth;
        private ObservableTable<Torque> itemsWaterlineZ;
        private ObservableTable<Torque> itemsHeelAngle;

        public UserDefinedWindHeelingMomentTable()
        {
        }

        public UserDefinedWindHeelingMomentTable(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        /// <summary>
        /// Per azimuth: waterlines down, heel angles across.
        /// </summary>
        [DataMember]
        public ObservableTable<Torque> ItemsAzimuth => itemsAzimuth ??= new ObservableTable<Torque>(0, 0, this, nameof(ItemsAzimuth));

        /// <summary>
        /// Per waterline: azimuths down, heel angles across.
        /// </summary>
        [DataMember]
        public ObservableTable<Torque> ItemsWaterlineZ => itemsWaterlineZ ??= new ObservableTable<Torque>(0, 0, this, nameof(ItemsWaterlineZ));

        /// <summary>
        /// Per heel angle: waterlines down, azimuths across.
        /// </summary>
        [DataMember]
        public ObservableTable<Torque> ItemsHeelAngle => itemsHeelAngle ??= new ObservableTable<Torque>(0, 0, this, nameof(ItemsHeelAngle));

        /// <summary>
        /// The table of the parent's type.
        /// </summary>
        [UserDefinedWindHeelingMomentItemsValidation]
        [Scriptable(true)]
        public ObservableTable<Torque> Items
        {
            get
            {
                switch (Parent?.Type)
                {
                    case UserDefinedWindHeelingMomentsType.Azimuth:
                        return ItemsAzimuth;
                    case UserDefinedWindHeelingMomentsType.WaterlineZ:
                        return ItemsWaterlineZ;
                    case UserDefinedWindHeelingMomentsType.HeelAngle:
                        return ItemsHeelAngle;
                }

                return new ObservableTable<Torque>(0, 0, this, nameof(Items));
            }
        }

        protected override void SetAllTableDimensions()
        {
            if (Parent == null)
            {
                return;
            }

            SetTableDimensions(ItemsAzimuth, Parent.WaterlineZs, Parent.HeelAngles);
            SetTableDimensions(ItemsWaterlineZ, Parent.Azimuths, Parent.HeelAngles);
            SetTableDimensions(ItemsHeelAngle, Parent.WaterlineZs, Parent.Azimuths);
        }
    }
}
