/*
 * Holds user defined wind heeling force tables under a HeelingForceModel and turns them into a
 * wind heeling moment, a heeling force and the height of that force. CreateContext checks the
 * child tables and requires each one to carry the key value that matches the selected Type. It
 * then builds one context table per child and sorts them by that key. UpdateCalculator feeds that
 * context with the lateral resistance center, found by integrating the projected area of the
 * parent model's mesh at the current azimuth, waterline and rotation, and stores the outcome in
 * notifying properties. Those properties reach the user through a single results data source, and
 * every table is revalidated whenever Type changes.
 */
#pragma warning disable CS1591
namespace GALDALOR.HydroD.HydroModeling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.HydroD.Core;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.ElementModel;
using GALDALOR.Sesam.Commons.Hydro.Analysis.HeelingForces;
using GALDALOR.Sesam.Commons.Hydro.ExecutionModel;
using GALDALOR.Sesam.Commons.Quantities;
using QuantityTypes;
using ContextTableType = GALDALOR.Sesam.Commons.Hydro.ExecutionModel.UserDefinedWindHeelingMomentsType;

/// <summary>
/// Represents a folder containing user defined wind heeling force tables.<br/>
/// </summary>
[RequiredParent(typeof(HeelingForceModel))]
[ConceptMultiplicity(0, 1)]
public class UserDefinedWindHeelingForces : UserDefinedWindHeelingBase
{
    #region Fields

    /// <summary>
    /// Results of the last UpdateCalculator run; they are null until a run succeeds and are reset
    /// to null whenever a run fails.
    /// </summary>
    private Force? windHeelingForce;
    private Length? windHeelingForceCenterZ;
    private Length? lateralResistanceCenterZ;

    #endregion

    #region Constructors

    public UserDefinedWindHeelingForces()
    {
    }

    public UserDefinedWindHeelingForces(CompositeConcept parent, string name)
        : base(parent, name)
    {
    }

    #endregion

    #region Properties

    /// <summary>
    /// Child force tables found by FindAll; the lookup runs again on each access, so every
    /// enumeration sees the current children.
    /// </summary>
    private IEnumerable<UserDefinedWindHeelingForceTable> Tables => FindAll<UserDefinedWindHeelingForceTable>();

    /// <summary>
    /// Upcasts the force tables into a fresh list of the base table type for use by the base class.
    /// </summary>
    protected override List<UserDefinedWindHeelingTableBase> GetAllTables()
    {
        var tables = new List<UserDefinedWindHeelingTableBase>();

        tables.AddRange(this.Tables);

        return tables;
    }
    
    [XmlIgnore]
    public Force? WindHeelingForce
    {
        get => this.windHeelingForce;
        // The setter raises a property change notification; in this class it is called only from
        // UpdateCalculator.
        protected set
        {
            this.windHeelingForce = value;
            RaisePropertyChanged(nameof(this.WindHeelingForce));
        }
    }
    
    [XmlIgnore]
    public Length? WindHeelingForceCenterZ
    {
        get => this.windHeelingForceCenterZ;
        protected set
        {
            this.windHeelingForceCenterZ = value;
            RaisePropertyChanged(nameof(this.WindHeelingForceCenterZ));
        }
    }

    [XmlIgnore]
    public Length? LateralResistanceCenterZ
    {
        get => this.lateralResistanceCenterZ;
        protected set
        {
            this.lateralResistanceCenterZ = value;
            RaisePropertyChanged(nameof(this.LateralResistanceCenterZ));
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Overload used by UpdateCalculator: it supplies a fixed air density of 1.222 kg/m³ and passes
    /// the exception flag through.
    /// </summary>
    private WindHeelingMomentsContext CreateContext(bool throwExceptions = true)
    {
        var airDensity = 1.222 * Density.KilogramPerCubicMetre;
        return this.CreateContext(airDensity, throwExceptions);
    }

    public override WindHeelingMomentsContext CreateContext(Density airDensity, bool throwExceptions = true)
    {
        // With no tables no context can be built, so this either throws the missing-table error or
        // returns null.
        if (this.Tables.Any() is not true)
        {
            if (throwExceptions)
            {
                throw new ConceptException(this, LocalizationKeys.MissingWindHeelingForceTable, this.Name);
            }

            return null;
        }
        
        // Duplicate and dimension checks run before any table is converted; a problem they find is
        // thrown when throwExceptions is true.
        var exception = GetDuplicatedTableException();
        if (exception != null && throwExceptions)
        {
            throw exception;
        }

        exception = GetTableDimensionException();
        if (exception != null && throwExceptions)
        {
            throw exception;
        }
        
        UserDefinedWindHeelingForcesContext context;

        // The context is keyed by the same Type that later decides which table field is mandatory
        // and how the tables are sorted; an unknown Type value throws ArgumentOutOfRangeException.
        switch (this.Type)
        {
            case UserDefinedWindHeelingMomentsType.Azimuth:
                context = new UserDefinedWindHeelingForcesContext(ContextTableType.Azimuth);
                break;
            case UserDefinedWindHeelingMomentsType.WaterlineZ:
                context = new UserDefinedWindHeelingForcesContext(ContextTableType.WaterlineZ);
                break;
            case UserDefinedWindHeelingMomentsType.HeelAngle:
                context = new UserDefinedWindHeelingForcesContext(ContextTableType.HeelAngle);
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        
        var tables = new List<UserDefinedWindHeelingForcesContext.HeelingForceTable>();
        
        foreach (var table in this.Tables)
        {
            // A table with errors aborts the whole context: its first error message is thrown, or
            // null is returned. If HasAnyErrors is set but no message is found, the table is still
            // converted.
            if (table.HasAnyErrors)
            {
                var errorMessage = table.GetFirstErrorMessage();
                if (errorMessage != null)
                {
                    if(throwExceptions)
                    {
                        throw new ConceptException(errorMessage);
                    }

                    return null;
                }
            }

            // Each table must carry the key value for the active Type, for example a WaterlineZ
            // value when Type is WaterlineZ; a missing key throws InvalidOperationException
            // whatever throwExceptions says.
            switch (this.Type)
            {
                case UserDefinedWindHeelingMomentsType.Azimuth:
                    if (table.RotationAxisAzimuthAngle.HasValue is false)
                    {
                        throw new InvalidOperationException();
                    }
                    break;
                case UserDefinedWindHeelingMomentsType.WaterlineZ:
                    if (table.WaterlineZ.HasValue is false)
                    {
                        throw new InvalidOperationException();
                    }
                    break;
                case UserDefinedWindHeelingMomentsType.HeelAngle:
                    if (table.HeelAngle.HasValue is false)
                    {
                        throw new InvalidOperationException();
                    }
                    break;
            }

            // Each context table combines the table's own key values with the folder's Azimuths,
            // WaterlineZs and HeelAngles lists and the table's force and center-Z item lists for
            // all three key types.
            var result = new UserDefinedWindHeelingForcesContext.HeelingForceTable(
                table.RotationAxisAzimuthAngle,
                table.WaterlineZ,
                table.HeelAngle,
                this.Azimuths,
                WaterlineZs,
                this.HeelAngles,
                table.HeelingForceItemsAzimuth,
                table.HeelingForceCenterZItemsAzimuth,
                table.HeelingForceItemsWaterlineZ,
                table.HeelingForceCenterZItemsWaterlineZ,
                table.HeelingForceItemsHeelAngle,
                table.HeelingForceCenterZItemsHeelAngle);

            tables.Add(result);
        }

        // Tables are ordered ascending by the active key, so tables entered at azimuths 90, 0 and
        // 45 end up in the order 0, 45, 90.
        switch (this.Type)
        {
            case UserDefinedWindHeelingMomentsType.Azimuth:
                context.Tables = tables.OrderBy(x => x.Azimuth).ToList();
                break;
            case UserDefinedWindHeelingMomentsType.WaterlineZ:
                context.Tables = tables.OrderBy(x => x.WaterlineZ).ToList();
                break;
            case UserDefinedWindHeelingMomentsType.HeelAngle:
                context.Tables = tables.OrderBy(x => x.HeelAngle).ToList();
                break;
        }

        return context;
    }

    /// <summary>
    /// Changing Type changes which key each table must provide, so every table is revalidated.
    /// </summary>
    protected override void OnTypeChanged(object oldValue, object newValue)
    {
        foreach (var table in this.Tables)
        {
            table.Validate();
        }
    }

    public override IEnumerable<DataSource> GetDataSources()
    {
        yield return new DataSource
        {
            Name = LocalizationKeys.Results.ToString(),
            Title = this.GetLocalizedString(LocalizationKeys.Results),
            Items = new List<UserDefinedWindHeelingForcesResults>
            {
                new(this)
            }
        };
    }

    /// <summary>
    /// Refuses any child type assignable to FolderType before applying the base rules, so no folder
    /// can be added under this one.
    /// </summary>
    public override bool CanAdd(Type childType, bool throwException = false, bool includeMultiplicityCheck = true)
    {
        return FolderType.IsAssignableFrom(childType) is false &&
               base.CanAdd(childType, throwException, includeMultiplicityCheck);
    }

    /// <summary>
    /// Creates one force table as a child of this folder through the workspace service.
    /// </summary>
    protected override void InitializeTable()
    {
        this.GetWorkspaceService().CreateConcept(typeof(UserDefinedWindHeelingForceTable), this, null, false);
    }

    /// <summary>
    /// Runs the calculation end to end; any exception, from building the context to the final
    /// Calculate call, is caught, and then all results are cleared and the status shows its
    /// message.
    /// </summary>
    protected override void UpdateCalculator()
    {
        try
        {
            // Uses the parameterless overload, so the fixed air density applies and table problems
            // surface as exceptions.
            var context = (UserDefinedWindHeelingForcesContext)CreateContext();

            var heelingForceModel = FindParent<HeelingForceModel>();
            if (heelingForceModel is null)
            {
                throw new InvalidOperationException("Fail to get HeelingForceModel. It should not happen.");
            }

            // The projected area needs a geometry model, so an unset element model, or one whose
            // GetModel returns null, stops the run.
            if (heelingForceModel.ElementModel.HasValue is false ||
                heelingForceModel.ElementModel.Value.GetModel() is null)
            {
                throw new ConceptException(this, LocalizationKeys.MissingElementModel);
            }
            
            var structureModel = new StructureModel(heelingForceModel.GetModel())
            {
                StructureModelInfo = heelingForceModel.GetStructureModelInfo(),
                Translation = heelingForceModel.GetTranslation()
            };

            var projectedAreaIntegrator = new ProjectedAreaIntegrator(
                SuperElementModelUtilities.GetCompleteMesh(structureModel.GetModel(), null),
                200);

            // Horizontal unit vector along the rotation axis azimuth: 0° gives (1, 0, 0) and 90°
            // gives (0, 1, 0).
            var rotationAxis = new Vector3D(
                Math.Cos(this.RotationAxisAzimuthAngle.ConvertTo(Angle.Radian)),
                Math.Sin(this.RotationAxisAzimuthAngle.ConvertTo(Angle.Radian)),
                0);

            // Builds the input-to-global transform from the axis, the rotation angle in degrees
            // and the waterline height in metres.
            var transform = GALDALOR.Sesam.Commons.TransformationHelper.CreateInputToGlobalTransform(
                rotationAxis,
                this.RotationAngle.ConvertTo(Angle.Degree),
                this.WaterlineZ.ConvertTo(Length.Metre));

            // beta is the azimuth's offset from 90°, and the Z rotation uses -beta: for azimuth
            // 90° beta is 0 and no turn is applied; for azimuth 0° beta is -90 and the turn is
            // +90.
            var beta = this.RotationAxisAzimuthAngle.ConvertTo(Angle.Degree) - 90;

            var rotationToMatchXAxis = Matrix3D.Rotation(
                new Vector3D(0, 0, 1), 
                -beta, 
                new Point3D(0, 0, 0));
            
            // CenterOfAreaBelow is then mapped through the same transform into a position in
            // metres; its Z becomes LateralResistanceCenterZ.
            var results = projectedAreaIntegrator.Integrate(transform, rotationToMatchXAxis);

            var centerPosition = transform
                .Transform(results.CenterOfAreaBelow)
                .ToPosition3D(Length.Metre);

            Force force = default;
            Length z = default;

            // Calculate returns the moment and hands back the heeling force and its center height
            // through the out parameters.
            this.WindHeelingMoment = context.Calculate(
                this.RotationAxisAzimuthAngle,
                this.WaterlineZ,
                this.RotationAngle,
                centerPosition,
                out force,
                out z);

            this.WindHeelingForce = force;
            this.WindHeelingForceCenterZ = z;
            this.LateralResistanceCenterZ = centerPosition.Z;

            // Reached only when every step above succeeded.
            this.CalculatorStatus = this.GetLocalizedString(LocalizationKeys.SuccessfulCalculation);
        }
        catch (Exception e)
        {
            this.WindHeelingMoment = null;
            this.WindHeelingForce = null;
            this.WindHeelingForceCenterZ = null;
            this.LateralResistanceCenterZ = null;

            this.CalculatorStatus = this.FormatLocalizedString(LocalizationKeys.FaultedCalculation, e.Message);
        }
    }

    /// <summary>
    /// Yields each child table first and then the ancestor HeelingForceModel, the inputs
    /// UpdateCalculator reads.
    /// </summary>
    protected override IEnumerable<object> GetDependencies()
    {
        foreach (var table in this.Tables)
        {
            yield return table;
        }

        yield return this.GetAncestor<HeelingForceModel>();
    }

    #endregion
}
