/*
 * Contract for the torsional vibration model that a controller holds through its Model property.
 * It covers adding, removing, moving and changing elements, per-type element indices and operating
 * modes with their load cases, along with the unit system, serialized data and wizard state. It
 * exposes the DataModelChanged and IndexChanged events for change notification, and the IsDirty
 * and IsUndoRedo flags.
 */
using System.Collections.Generic;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.ShaftFatigue.Solver;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Exception;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using static GALDALOR.NMCP.TorsionalVibration.Model.Solver;

namespace GALDALOR.NMCP.TorsionalVibration.Model
{
    /// <summary>
    /// Signature of the IndexChanged event declared below, carrying ObjectIndexChangedEventArgs.
    /// </summary>
    public delegate void ObjectIndexChangedHandler(object sender, ObjectIndexChangedEventArgs e);


    public interface ITvcModel : IScriptableObject, IValidate, INmcpDataModel
    {
        CommandCode SolverCommCode { get; set; }
        void Add(Element element);
        void Add(IList<Element> listElement);
        void MoveInertia(Inertia inertia, int x, int y);
        void Remove(Element element);
        void Remove(IList<Element> elements);
               
        void ChangeProperty(Element element);
        void ChangeProperty(IList<Element> elements);
        void ForceRefresh();
       
        bool IsDirty { get; set; }
        bool IsUndoRedo { get; set; }

        void SetObjectIndex(TvcObject obj, int idx);
        /// <summary>
        /// GetIndexAccordingToType is constrained to Element subtypes. GetElements accepts any
        /// reference type as T, yet it still returns a list of Element.
        /// </summary>
        int GetIndexAccordingToType<T>() where T : Element;
        void InitElementIndex(Element element);
        void InitElementScriptableName(Element element);

        /// <summary>
        /// Indices of the current operating mode and load case; CurrentOperatingMode also gives the
        /// mode object itself.
        /// </summary>
        int CurrentOperatingModeIndex{get;set;}
        int CurrentLoadCaseIndex { get; set; }

        void AddOperatingMode(OperatingMode om);
        void EditOperatingMode(OperatingMode om,string name);
        void EnableOperatingMode(OperatingMode om,bool enable);
        void DeleteOperatingMode(OperatingMode om);
        void SelectOperatingMode(OperatingMode om);
        string GetCurrentOperatingModeDescription();
        OperatingMode CurrentOperatingMode { get; set; }

        void CalculateEngagedValue();
        void GenerateSolverInputFile(string inputFilePath);

        IList<Element> GetElements<T>() where T : class;
        IList<Element> GetOrphans();

        bool CanBeAdded(Element element);
        TvcUnitSystem UnitSystem { get; set; }

        TvcDataModelData Data { get;set;}
        WizardModel WizardModel { get; set; }       
        void ClearDataModel();

        event DataModelChangedHandler DataModelChanged;
        event ObjectIndexChangedHandler IndexChanged;

        // Load Case UI
        void AddLoadCase(OperatingMode om, LoadCase lc);
        /// <summary>
        /// Takes every load case setting in one call: name, speed range and step, type, enable
        /// flag, percentage range and step, constant speed and diesel engine parameters.
        /// </summary>
        void EditLoadCase(LoadCase lc,string name, double minSpeed, double maxSpeed, double stepSpeed, string type, bool enable,
              double minPercent, double maxPercent, double stepValue, double constSpeed, List<DieselEngineParameters> _listDieselEngineParameters);
        void DeleteLoadCase(OperatingMode om, LoadCase lc);
        void EditCylinderFiringStatus(OperatingMode om, LoadCase lc, Cylinder cylinder, string bank, string firingStatus, double firingPercent);

        /// <summary>
        /// GetReferenceMass returns a PoweredInertia, while GetSpeedSignalRefMass may return any
        /// Inertia.
        /// </summary>
        PoweredInertia GetReferenceMass();
        Inertia GetSpeedSignalRefMass();

        IScriptingService ScriptingService { get; set; }
    }
}
