/*
 * Holds the user-defined wind heeling force data for one table under a
 * UserDefinedWindHeelingForces parent. It keeps a force grid and a force-centre Z grid for each of
 * the three table types. The parent's Type chooses which pair HeelingForceItems and
 * HeelingForceCenterZItems expose and which validator runs, while the other pairs stay stored but
 * hidden. SetAllTableDimensions sizes all six grids from the parent's Azimuths, WaterlineZs and
 * HeelAngles lists. Each grid uses the two lists other than the one its type fixes. CanBeAddedTo
 * compares those list counts with the stored grid sizes before the table may join a parent.
 */
namespace GALDALOR.HydroD.HydroModeling
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Runtime.Serialization;
    using Sesam.Commons.ApplicationCore;
    using Sesam.Commons.ConceptCore;
    using Sesam.Commons.Geometry.Evaluation;
    using Sesam.Commons.Hydro.ExecutionModel;
    using Sesam.Commons.Quantities;
    using Commons.ModelCore;
    using QuantityTypes;

    /// <summary>
    ///     Contains a wind heeling force user defined tables.
    /// </summary>
    [RequiredParent(typeof(UserDefinedWindHeelingForces))]
    public partial class UserDefinedWindHeelingForceTable : UserDefinedWindHeelingTableBase
    {
        #region Fields

        /// <summary>
        /// One force grid here and one centre-Z grid below for each
        /// UserDefinedWindHeelingMomentsType value. All six are kept, so changing the parent's Type
        /// only switches which pair is exposed.
        /// </summary>
        private ObservableTable<Force> heelingForceItemsAzimuth;
        private ObservableTable<Force> heelingForceItemsWaterlineZ;
        private ObservableTable<Force> heelingForceItemsHeelAngle;
        private ObservableTable<Length> heelingForceCenterZItemsAzimuth;
        private ObservableTable<Length> heelingForceCenterZItemsWaterlineZ;
        private ObservableTable<Length> heelingForceCenterZItemsHeelAngle;
        #endregion Fields

        #region Constructors

        public UserDefinedWindHeelingForceTable()
        {
        }

        public UserDefinedWindHeelingForceTable(CompositeConcept parent, string name)
            : base(parent, name)
        {
        }

        #endregion Constructors

        #region Methods

        private void SetHeelingForceItemsAzimuthDimensions()
        {
            // Without a parent there are no axis lists to size against, so the grid keeps its
            // current size. The same guard opens each of the six sizing methods.
            if (Parent == null)
            {
                return;
            }

            // An azimuth table fixes the azimuth, so its grid spans waterline Zs by heel angles.
            // CanBeAddedTo later checks WaterlineZs.Count against RowCount and HeelAngles.Count
            // against ColumnCount, which matches this argument order.
            SetTableDimensions(this.HeelingForceItemsAzimuth, Parent.WaterlineZs, Parent.HeelAngles);
        }

        private void SetHeelingForceItemsWaterlineZDimensions()
        {
            if (Parent == null)
            {
                return;
            }

            // A waterline Z table spans azimuths by heel angles. CanBeAddedTo checks
            // Azimuths.Count against this grid's RowCount.
            this.SetTableDimensions(this.HeelingForceItemsWaterlineZ, Parent.Azimuths, Parent.HeelAngles);
        }

        private void SetHeelingForceItemsHeelAngleDimensions()
        {
            if (Parent == null)
            {
                return;
            }

            // A heel angle table spans waterline Zs by azimuths.
            this.SetTableDimensions(this.HeelingForceItemsHeelAngle, Parent.WaterlineZs, Parent.Azimuths);
        }

        private void SetHeelingForceCenterZItemsAzimuthDimensions()
        {
            if (Parent == null)
            {
                return;
            }

            // Each centre-Z grid is sized from the same two lists as the force grid of its type,
            // so the two grids of one type end up with matching shapes.
            this.SetTableDimensions(this.HeelingForceCenterZItemsAzimuth, Parent.WaterlineZs, Parent.HeelAngles);
        }

        private void SetHeelingForceCenterZItemsWaterlineZDimensions()
        {
            if (Parent == null)
            {
                return;
            }

            this.SetTableDimensions(this.HeelingForceCenterZItemsWaterlineZ, Parent.Azimuths, Parent.HeelAngles);
        }

        private void SetHeelingForceCenterZItemsHeelAngleDimensions()
        {
            if (Parent == null)
            {
                return;
            }

            this.SetTableDimensions(this.HeelingForceCenterZItemsHeelAngle, Parent.WaterlineZs, Parent.Azimuths);
        }

        /// <summary>
        /// Sizes every grid, not only the pair the current Type exposes, so a later Type change
        /// finds the other grids already matching the parent's lists. Each call touches a different
        /// grid, so their order does not matter. For example, a parent with 3 waterline Zs, 4 heel
        /// angles and 5 azimuths gets these list counts: (3, 4) for the azimuth grids, (5, 4) for
        /// the waterline Z grids and (3, 5) for the heel angle grids.
        /// </summary>
        protected override void SetAllTableDimensions()
        {
            this.SetHeelingForceItemsAzimuthDimensions();
            this.SetHeelingForceItemsHeelAngleDimensions();
            this.SetHeelingForceItemsWaterlineZDimensions();
            this.SetHeelingForceCenterZItemsAzimuthDimensions();
            this.SetHeelingForceCenterZItemsWaterlineZDimensions();
            this.SetHeelingForceCenterZItemsHeelAngleDimensions();
        }

        #endregion Methods

        #region Properties
        /// <summary>Defines the parameter increments that form the <see cref="HeelingForceItems" /> table.</summary>
        [ValidationMethod("ValidateHeelingForceTable")]
        [DataMember]
        [Scriptable(true)]
        public ObservableTable<Force> HeelingForceItems
        {
            get
            {
                // Parent?.Type is null when there is no parent, and null matches no case. Any Type
                // outside the three listed also falls through.
                switch (Parent?.Type)
                {
                    case UserDefinedWindHeelingMomentsType.Azimuth:
                    {
                        return HeelingForceItemsAzimuth;
                    }
                    case UserDefinedWindHeelingMomentsType.WaterlineZ:
                    {
                        return HeelingForceItemsWaterlineZ;
                    }
                    case UserDefinedWindHeelingMomentsType.HeelAngle:
                    {
                        return HeelingForceItemsHeelAngle;
                    }
                }

                // The fallback builds a new empty 0 by 0 table owned by this concept on every such
                // call, so nothing written into it is kept.
                return new ObservableTable<Force>(0, 0, this, nameof(this.HeelingForceItems));
            }
        }

        /// <summary>Defines the parameter increments that form the <see cref="HeelingForceCenterZItems" /> table.</summary>
        [ValidationMethod("ValidateHeelingForceCenterZTable")]
        [DataMember]
        [Scriptable(true)]
        public ObservableTable<Length> HeelingForceCenterZItems
        {
            get
            {
                // Same selection as HeelingForceItems, applied to the centre-Z grids.
                switch (Parent?.Type)
                {
                    case UserDefinedWindHeelingMomentsType.Azimuth:
                    {
                        return HeelingForceCenterZItemsAzimuth;
                    }
                    case UserDefinedWindHeelingMomentsType.WaterlineZ:
                    {
                        return HeelingForceCenterZItemsWaterlineZ;
                    }
                    case UserDefinedWindHeelingMomentsType.HeelAngle:
                    {
                        return HeelingForceCenterZItemsHeelAngle;
                    }
                }

                // Same empty fallback as above, again a fresh instance per call.
                return new ObservableTable<Length>(0, 0, this, nameof(this.HeelingForceCenterZItems));
            }
        }

        public ValidationResult ValidateHeelingForceTable(string propertyName, object value)
        {
            // Named by the ValidationMethod attribute on HeelingForceItems. It forwards to the
            // validator for the active type, and reports success when there is no parent or the
            // Type is not listed.
            switch (Parent?.Type)
            {
                case UserDefinedWindHeelingMomentsType.Azimuth:
                {
                    return ValidateHeelingForceItemsAzimuthTable(propertyName, value);
                }
                case UserDefinedWindHeelingMomentsType.WaterlineZ:
                {
                    return ValidateHeelingForceItemsWaterlineZTable(propertyName, value);
                }
                case UserDefinedWindHeelingMomentsType.HeelAngle:
                {
                    return ValidateHeelingForceItemsHeelAngleTable(propertyName, value);
                }
            }

            return ValidationResult.Success;
        }

        public ValidationResult ValidateHeelingForceCenterZTable(string propertyName, object value)
        {
            // Centre-Z counterpart of ValidateHeelingForceTable, dispatching on the same Type.
            switch (Parent?.Type)
            {
                case UserDefinedWindHeelingMomentsType.Azimuth:
                {
                    return ValidateHeelingForceCenterZItemsAzimuthTable(propertyName, value);
                }
                case UserDefinedWindHeelingMomentsType.WaterlineZ:
                {
                    return ValidateHeelingForceCenterZItemsWaterlineZTable(propertyName, value);
                }
                case UserDefinedWindHeelingMomentsType.HeelAngle:
                {
                    return ValidateHeelingForceCenterZItemsHeelAngleTable(propertyName, value);
                }
            }

            return ValidationResult.Success;
        }

        public ValidationResult ValidateHeelingForceItemsAzimuthTable(string propertyName, object value)
        {
            // IsAzimuthTable is checked again, so calling this validator directly for another
            // table type also returns success.
            if (this.IsAzimuthTable)
            {
                // value must be an ObservableTable<Force>, because any other type makes the cast
                // throw InvalidCastException. An empty grid yields a localized error under
                // LocalizationKeys.Empty.
                if (IsEmpty((ObservableTable<Force>)value))
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.Empty,
                               "No heeling forces defined.");
                }

                return ValidationResult.Success;
            }

            return ValidationResult.Success;
        }

        public ValidationResult ValidateHeelingForceCenterZItemsAzimuthTable(string propertyName, object value)
        {
            if (this.IsAzimuthTable)
            {
                // Same emptiness check for the centre-Z grid, cast to ObservableTable<Length>.
                if (IsEmpty((ObservableTable<Length>)value))
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.Empty,
                               "No heeling force center Zs defined.");
                }

                return ValidationResult.Success;
            }

            return ValidationResult.Success;
        }

        public ValidationResult ValidateHeelingForceItemsWaterlineZTable(string propertyName, object value)
        {
            // Same pattern as the azimuth validators, gated by IsWaterlineZTable instead.
            if (this.IsWaterlineZTable)
            {
                if (IsEmpty((ObservableTable<Force>)value))
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.Empty,
                               "No heeling forces defined.");
                }

                return ValidationResult.Success;
            }

            return ValidationResult.Success;
        }

        public ValidationResult ValidateHeelingForceCenterZItemsWaterlineZTable(string propertyName, object value)
        {
            if (this.IsWaterlineZTable)
            {
                if (IsEmpty((ObservableTable<Length>)value))
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.Empty,
                               "No heeling force center Zs defined.");
                }

                return ValidationResult.Success;
            }

            return ValidationResult.Success;
        }

        public ValidationResult ValidateHeelingForceItemsHeelAngleTable(string propertyName, object value)
        {
            // Gated by IsHeelAngleTable. The centre-Z variant below follows the same shape.
            if (this.IsHeelAngleTable)
            {
                if (IsEmpty((ObservableTable<Force>)value))
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.Empty,
                               "No heeling forces defined.");
                }

                return ValidationResult.Success;
            }

            return ValidationResult.Success;
        }

        public ValidationResult ValidateHeelingForceCenterZItemsHeelAngleTable(string propertyName, object value)
        {
            if (this.IsHeelAngleTable)
            {
                if (IsEmpty((ObservableTable<Length>)value))
                {
                    return this.CreateLocalizedValidationResult(LocalizationKeys.Empty,
                               "No heeelinf force center Zs defined.");
                }

                return ValidationResult.Success;
            }

            return ValidationResult.Success;
        }
        
        public override bool CanBeAddedTo(CompositeConcept target)
        {
            // A null target, or any target other than a UserDefinedWindHeelingForces, fails the
            // type pattern and the table is rejected.
            if (!(target is UserDefinedWindHeelingForces forces))
            {
                return false;
            }

            // Only the azimuth force grid and the row count of the waterline Z force grid are
            // compared. For a target with 4 heel angles, 3 waterline Zs and 5 azimuths, the
            // azimuth grid must be 3 rows by 4 columns and the waterline Z grid must have 5 rows.
            return forces.HeelAngles.Count == HeelingForceItemsAzimuth.ColumnCount
                && forces.WaterlineZs.Count == HeelingForceItemsAzimuth.RowCount
                && forces.Azimuths.Count == HeelingForceItemsWaterlineZ.RowCount;
        }
        #endregion Properties
    }
}
