using System.Collections.Generic;
using System;

namespace GALDALOR.HydroD.HydroModeling
{
    /// <summary>
    /// The explicit numbers in these enums fix the stored values; renaming or reordering members is
    /// harmless, renumbering is not.
    /// </summary>
    public enum AdditionalMatricesCoordinateSystemType
    {
      Input = 0,
      Global = 1,
    }

    public enum AdditionalMatricesUsage
    {
      AddTo = 0,
      Overwrite = 1,
    }

    public enum BalancingMethod
    {
      Potential = 0,
      Dynamic = 1,
    }

    public enum BeamLabelType
    {
      None = 0,
      SuperElementNumber = 1,
      ElementType = 2,
      InternalElementNumber = 3,
      ExternalElementNumber = 4,
      SectionNumber = 5,
      SectionName = 6,
      SectionType = 7,
      Length = 8,
      Area = 9,
    }

    public enum BilgeType
    {
      RoundBilge = 0,
      SharpBilge = 1,
      WithBilgeKeelOrBarKeel = 2,
    }

    public enum ColorScheme
    {
      Hue = 0,
      Heat = 1,
      Rainbow = 2,
      Topo = 3,
      Terrain = 4,
      BlueWhiteRed = 5,
      GreenOrangeRed = 6,
      WhiteRed = 7,
      BlackWhite = 8,
    }

    public enum CompartmentColorCoding
    {
      None = 0,
      Group = 1,
      Permeability = 2,
      IsDeckTank = 3,
    }

    public enum CompartmentContentAdjustmentMethod
    {
      ByCompartment = 0,
      ByGroup = 1,
    }

    public enum CompartmentContentsLabelType
    {
      None = 0,
      Name = 1,
      FillingFraction = 2,
    }

    public enum CompartmentLabelPlacement
    {
      CenterOfVolume = 0,
      Panels = 1,
    }

    public enum CompartmentLabelType
    {
      None = 0,
      LoadCaseNumber = 1,
      Name = 2,
      Group = 3,
      Permeability = 4,
    }

    public enum ContentColorCoding
    {
      None = 0,
      Fluid = 1,
      Permeability = 2,
      FillingFraction = 3,
      Damage = 4,
      FloodedByOpening = 5,
    }

    public enum CurrentProfileType
    {
      RelativeHeading = 0,
      RelativeX = 1,
      AlongHeading = 2,
    }

    public enum DamageCaseColorCoding
    {
      None = 0,
      Group = 1,
      Damage = 2,
      IsDeckTank = 3,
    }

    public enum DamageCaseLabelType
    {
      None = 0,
      LoadCaseNumber = 1,
      Name = 2,
      Group = 3,
      Damage = 4,
    }

    public enum DampingMatrixType
    {
      FirstOrder = 0,
      SecondOrder = 1,
      FirstAndSecondOrder = 2,
    }

    public enum ElementColorCoding
    {
      None = 0,
      SuperElementNumber = 1,
      ElementType = 2,
      Thickness = 3,
      Material = 4,
      /// <summary>
      /// The entries from here down are hidden from property grids and lists that honour Browsable,
      /// but keep their numbers so stored values still map back.
      /// </summary>
      [System.ComponentModel.Browsable(false)]
      ValidationError = 5,
      [System.ComponentModel.Browsable(false)]
      AspectRatio = 6,
      [System.ComponentModel.Browsable(false)]
      MinimumEdgeLength = 7,
      [System.ComponentModel.Browsable(false)]
      MinimumAngle = 8,
      [System.ComponentModel.Browsable(false)]
      MaximumAngle = 9,
      [System.ComponentModel.Browsable(false)]
      RelativeJacobi = 10,
      [System.ComponentModel.Browsable(false)]
      FreeRelativeChordHeight = 11,
    }

    public enum ElementModelSourceType
    {
      FEM = 0,
      SectionModel = 1,
      OtherFileFormats = 2,
    }

    public enum ElementShapeCoefficientColorCoding
    {
      None = 0,
      HierarchyReferenceNumber = 1,
      ShapeCoefficientReference = 2,
      ActualShapeCoefficient = 3,
    }

    public enum ElementShapeCoefficientLabelType
    {
      None = 0,
      HierarchyReferenceNumber = 1,
      ElementNumber = 2,
      ShapeCoefficientReference = 3,
      ActualShapeCoefficient = 4,
    }

    public enum ElementValidationErrorType
    {
      NormalDifference = 0,
      AspectRatio = 1,
      MaximumFreeRelativeChordHeight = 2,
      RelativeJacobi = 3,
      MinimumEdgeLength = 4,
      MinimumAngle = 5,
      MaximumAngle = 6,
    }

    public enum FrequencySetType
    {
      Period = 0,
      WaveLength = 1,
      Frequency = 2,
    }

    public enum GenerationMethodType
    {
      HalfCircle = 0,
      RevolveCurve = 1,
      FileModelSlicer = 2,
    }

    public enum HeightCoefficientDefinition
    {
      /// <summary>
      /// Standard is still zero, the enum default, even though Custom is listed first, so an unset
      /// value reads as Standard.
      /// </summary>
      Custom = 1,
      Standard = 0,
    }

    public enum HydroMeshExitCode
    {
      /// <summary>
      /// MeshSuccessWithWarning is positive, so a check for success has to treat 0 and 1 as
      /// non-failures rather than only 0.
      /// </summary>
      Success = 0,
      MeshSuccessWithWarning = 1,
      MeshFailed = -1,
      /// <summary>
      /// Negative codes other than -1 separate setup problems from a mesh that ran and failed;
      /// Pending marks a run with no result yet.
      /// </summary>
      PathError = -200,
      InvalidArguments = -201,
      Pending = -300,
      // the codes HydroMesh exits with when it cannot write its input or its output files
      InputGenerationFailed = -2,
      OutputGenerationFailed = -3,
    }

    public enum HydroModelType
    {
      Floating = 0,
      Fixed = 1,
    }

    public static class HydroModelingPreferenceDefaults
    {
      /// <summary>
      /// Default value paired with the key of the same name in HydroModelingPreferenceKeys;
      /// changing one without the other breaks the pairing.
      /// </summary>
      public const UserDefinedWindHeelingMomentsType UserDefinedWindHeelingMomentTableType = UserDefinedWindHeelingMomentsType.Azimuth;
    }

    /// <summary>
    /// Key names are used as identifiers, so they are kept out of localization.
    /// </summary>
    [GALDALOR.Sesam.Commons.ApplicationCore.NotLocalized]
    public enum HydroModelingPreferenceKeys
    {
      /// <summary>
      /// The numeric value may be persisted with the preference, so existing keys should keep their
      /// numbers.
      /// </summary>
      UserDefinedWindHeelingMomentTableType = 0,
    }

    /// <summary>
    /// Interface for angle intervals.
    /// </summary>
    public interface IAngleInterval
    {
      /// <summary>
      /// From, To and Step describe an evenly stepped angle range; for example 0, 90 and 30 degrees
      /// give 0, 30, 60 and 90.
      /// </summary>
      QuantityTypes.Angle From
      {
        get;
      }

      QuantityTypes.Angle To
      {
        get;
      }

      QuantityTypes.Angle Step
      {
        get;
      }
    }

    /// <summary>
    /// A base interface for concepts that can be combined directly to the super element.
    ///
    /// This interface is used in the element model dialog to show a combine button on the concepts that supports it.
    /// </summary>
    public interface ICombinableElementModelBasedConcept
    {
      /// <summary>
      /// Used to combine a concept straight into the super element, so it must return the element
      /// model that backs that concept.
      /// </summary>
      IElementModelConcept GetElementModel();
    }

    /// <summary>
    /// Interface for concepts that can provide a list of cosine spreading functions for use in definition of direction sets or region rose sets.
    /// </summary>
    public interface ICosineSpreadingFunctionProvider : GALDALOR.Sesam.Commons.ApplicationCore.IConcept, GALDALOR.Sesam.Commons.ApplicationCore.IWorkspaceObject, GALDALOR.Commons.ModelCore.IRelationalObject
    {
      /// <summary>
      /// Supplies the spreading functions offered when defining direction sets or region rose sets.
      /// </summary>
      System.Collections.Generic.IEnumerable<GALDALOR.HydroD.HydroModeling.CosineSpreadingFunction> GetCosineSpreadingFunctions();
    }

    /// <summary>
    /// Interface for concepts that can provide a list of damage cases for use in compartment calculation.
    /// </summary>
    public interface IDamageCaseProvider : GALDALOR.Sesam.Commons.ApplicationCore.IConcept, GALDALOR.Sesam.Commons.ApplicationCore.IWorkspaceObject, GALDALOR.Commons.ModelCore.IRelationalObject
    {
      /// <summary>
      /// Supplies the damage cases considered by the compartment calculation.
      /// </summary>
      System.Collections.Generic.IEnumerable<GALDALOR.HydroD.HydroModeling.DamageCase> GetDamageCases();
    }

    public interface IDampingMatrix
    {
      /// <summary>
      /// Settable so a damping matrix can be switched between first order, second order or both.
      /// </summary>
      DampingMatrixType MatrixType
      {
        get;
        set;
      }
    }

    /// <summary>
    /// Interface for concepts that can provide a list of direction sets for use in small amplitude motion analysis.
    /// </summary>
    public interface IDirectionSetProvider : GALDALOR.Sesam.Commons.ApplicationCore.IConcept, GALDALOR.Sesam.Commons.ApplicationCore.IWorkspaceObject, GALDALOR.Commons.ModelCore.IRelationalObject
    {
      System.Collections.Generic.IEnumerable<GALDALOR.HydroD.HydroModeling.DirectionSet> GetDirectionSets();
    }

    /// <summary>
    /// Interface for concept ElementModel.
    /// </summary>
    public interface IElementModel : GALDALOR.Commons.ModelCore.IReferencable<System.Guid>
    {
      /// <summary>
      /// Returns the super element model.
      /// </summary>
      GALDALOR.Sesam.Commons.ElementModel.SuperElementModel GetModel();

      /// <summary>
      /// Returns some info about the model in a human readable format like "30 nodes, 20 elements".
      /// </summary>
      string GetModelInfo();

      /// <summary>
      /// The file the model is read from.
      /// </summary>
      string FileName
      {
        get;
      }

      /// <summary>
      /// Axis-aligned box holding the whole model, in the model's own length unit as reported by
      /// GetLengthUnit.
      /// </summary>
      OBBEBEX.One.Geometry.Rect3D Bounds
      {
        get;
      }

      /// <summary>
      /// Units the model's numbers are stored in; callers convert quantities through these.
      /// </summary>
      QuantityTypes.Length GetLengthUnit();

      QuantityTypes.Mass GetMassUnit();
    }

    /// <summary>
    /// Interface for concepts that has an element model as a property.
    /// </summary>
    public interface IElementModelBasedConcept
    {
      /// <summary>
      /// All element models the concept may refer to, while ElementModel is the one actually
      /// referenced.
      /// </summary>
      System.Collections.Generic.IEnumerable<GALDALOR.HydroD.HydroModeling.ElementModel> ElementModelList
      {
        get;
      }

      /// <summary>
      /// Get the element model.
      /// </summary>
      GALDALOR.Commons.ModelCore.Reference<GALDALOR.HydroD.HydroModeling.ElementModel> ElementModel
      {
        get;
      }
    }

    /// <summary>
    /// Combines the element model contract with workspace, relational and validation behaviour so
    /// it can be edited and shown with its errors.
    /// </summary>
    public interface IElementModelConcept : IElementModel, GALDALOR.Commons.ModelCore.IReferencable<System.Guid>, GALDALOR.Sesam.Commons.ApplicationCore.IConcept, GALDALOR.Sesam.Commons.ApplicationCore.IWorkspaceObject, GALDALOR.Commons.ModelCore.IRelationalObject, System.ComponentModel.INotifyDataErrorInfo
    {
      /// <summary>
      /// Name of the file if provided.
      /// </summary>
      string FileName
      {
        get;
      }

      /// <summary>
      /// Full file path and name if provided. Otherwise Name or path for embedded model or Concept not usable if no file name no name and not embedded model.
      /// 
      /// This information is used by the colleting files to other programs.
      /// </summary>
      string GetFullFileName();

      /// <summary>
      /// Retrieve all files referenced by the hydrodynamic model. Both project files and non project files made with a FeModelHS-entry
      /// are collected.
      /// </summary>
      /// <param name="excludeTopLevel">
      /// Exclude top level super element.
      /// </param>
      System.Collections.Generic.IEnumerable<string> GetFiles(bool excludeTopLevel = false);

      /// <summary>
      /// Get super element number of top level super element, if there is only one top level. Otherwise -1.
      /// </summary>
      int GetTopLevelSuperElementNumber();

      /// <summary>
      /// Retrieves the external load case numbers of all defined tables defined in the compartment load model file.
      ///
      /// The loadcases are in the same sequence as the following tables in gload.lis.
      /// " Stability module files generated from compartments"
      /// "................. Number of load cases to be expected in STAB.HST"
      /// " Load cases in internal tank numbering in STAB.HST"
      /// " CUVAL condition numbers in CUVALFLD.MELVENIX" #
      /// </summary>
      System.Collections.Generic.IEnumerable<int> GetCompartmentLoadCases();
    }

    /// <summary>
    /// Interface for concepts that can provide a list of frequency sets for use in small amplitude motion analysis.
    /// </summary>
    public interface IFrequencySetProvider : GALDALOR.Sesam.Commons.ApplicationCore.IConcept, GALDALOR.Sesam.Commons.ApplicationCore.IWorkspaceObject, GALDALOR.Commons.ModelCore.IRelationalObject
    {
      System.Collections.Generic.IEnumerable<GALDALOR.HydroD.HydroModeling.FrequencySet> GetFrequencySets();
    }

    /// <summary>
    /// Represents a hydrodynamic model.
    /// </summary>
    public interface IHydroModel : GALDALOR.Commons.ModelCore.IReferencable<System.Guid>
    {
      /// <summary>
      /// A model may have a Morison part, a panel part, both or neither; the two checks are
      /// independent.
      /// </summary>
      bool HasMorisonModel();

      bool HasPanelModel();
    }

    /// <summary>
    /// Interface for concepts that can provide a list of loading conditions for use in Push over analysis and later sectional analysis.
    /// </summary>
    public interface ILoadingConditionProvider : GALDALOR.Sesam.Commons.ApplicationCore.IConcept, GALDALOR.Sesam.Commons.ApplicationCore.IWorkspaceObject, GALDALOR.Commons.ModelCore.IRelationalObject
    {
      System.Collections.Generic.IEnumerable<GALDALOR.HydroD.HydroModeling.LoadingCondition> GetLoadingConditions();
    }

    /// <summary>
    /// Represents a mass model.
    ///
    /// Another term "lumped" mass model is also used in software libraries for the same concept.
    /// </summary>
    public interface IMassModel
    {
      /// <summary>
      /// The optional plane lets the mass matrix be given relative to a chosen plane; with no plane
      /// the implementation picks its own reference.
      /// </summary>
      GALDALOR.Sesam.Commons.ElementModel.MassMatrix GetMassMatrix(OBBEBEX.One.Geometry.Plane? plane = null);
    }
}
