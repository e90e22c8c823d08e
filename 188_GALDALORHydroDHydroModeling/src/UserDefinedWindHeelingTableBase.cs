using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// A table of user defined wind heeling under its parent: the key value it holds (rotation axis azimuth,
    /// waterline or heel angle, by the parent's type) and tables sized by the parent's other two increment lists.
    /// </summary>
    public abstract class UserDefinedWindHeelingTableBase : Concept
    {
        private readonly List<IDisposable> tableDimensionObservers = new List<IDisposable>();
        private Angle? rotationAxisAzimuthAngle;
        private Length? waterlineZ;
        private Angle? heelAngle;

        protected UserDefinedWindHeelingTableBase()
        {
        }

        protected UserDefinedWindHeelingTableBase(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        protected enum LocalizationKeys
        {
            Empty
        }

        /// <summary>
        /// The user defined wind heeling this table belongs to.
        /// </summary>
        protected UserDefinedWindHeelingBase Parent => GetParent() as UserDefinedWindHeelingBase;

        [Scriptable(true)]
        [DataMember]
        public Angle? RotationAxisAzimuthAngle
        {
            get => rotationAxisAzimuthAngle;
            set => SetValue(ref rotationAxisAzimuthAngle, value, nameof(RotationAxisAzimuthAngle), PropertyChangedFlags.AffectsResults);
        }

        [Scriptable(true)]
        [DataMember]
        public Length? WaterlineZ
        {
            get => waterlineZ;
            set => SetValue(ref waterlineZ, value, nameof(WaterlineZ), PropertyChangedFlags.AffectsResults);
        }

        [Scriptable(true)]
        [DataMember]
        public Angle? HeelAngle
        {
            get => heelAngle;
            set => SetValue(ref heelAngle, value, nameof(HeelAngle), PropertyChangedFlags.AffectsResults);
        }

        public bool IsAzimuthTable => Parent?.Type == UserDefinedWindHeelingMomentsType.Azimuth;

        public bool IsWaterlineZTable => Parent?.Type == UserDefinedWindHeelingMomentsType.WaterlineZ;

        public bool IsHeelAngleTable => Parent?.Type == UserDefinedWindHeelingMomentsType.HeelAngle;

        /// <summary>
        /// Ties every table to the parent's increment lists that size it.
        /// </summary>
        protected abstract void SetAllTableDimensions();

        protected void SetTableDimensions<T, T1, T2>(ObservableTable<T> table, ObservableCollection<T1> rowList, ObservableCollection<T2> columnList) where T : new()
        {
            if (table == null)
            {
                return;
            }

            // The observers keep the table's rows and columns as many as the entries of the two lists.
            tableDimensionObservers.Add(new ObservableTableDimension<T1, T>(rowList, table, DimensionType.Rows, this));
            tableDimensionObservers.Add(new ObservableTableDimension<T2, T>(columnList, table, DimensionType.Columns, this));
        }

        /// <summary>
        /// A table counts as empty when it has no rows or its first row has no cells.
        /// </summary>
        protected static bool IsEmpty<T>(ObservableTable<T> items) where T : new()
        {
            return !items.Any() || !items.First().Any();
        }

        protected override void OnAttachedOverride()
        {
            base.OnAttachedOverride();
            SetAllTableDimensions();
        }
    }
}
