using System;
using System.Runtime.Serialization;
using GALDALOR.HydroD.Analysis.Wadam;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using QuantityTypes;

namespace GALDALOR.HydroD.Analysis
{
    /// <summary>
    /// This activity runs a Wadam analysis. You can specify various settings that control which data is calculated and output from the analysis.
    /// </summary>
    public partial class WadamAnalysis : ExecutableConcept, IInputOutputFileProvider
    {
        /// <summary>
        /// If this is true, the structural element data that Wadam is going to calculate structural results for,
        /// will be loaded and available back in HydroD afterwards.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool LoadTransferFiles { get; set; } = true;

        /// <summary>
        /// If this is true, the Wadam listing file, .LIS, is loaded and parsed when Wadam is executed.
        /// The log presented on the console during execution takes most of the information from this file.
        ///
        /// Uncheck this option to speed up post-processing after Wadam has run. For large hull models, parsing
        /// the listing file can take a lot of time.
        /// </summary>
        [DataMember]
        [Scriptable]
        public bool ListingFile { get; set; } = true;

        /// <summary>
        /// This is the directory where Wadam will create its output files.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsOutputResultFiles")]
        [ValidationMethod("ValidateDirectory")]
        [DirectoryPath]
        public string Directory { get; set; }

        /// <summary>
        /// You must specify either a prefix or an analysis name to avoid potential file name conflicts.
        /// This can occur if you run several Wadam jobs in the same working directory. The prefix will
        /// be added before all the Wadam job's file names.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsPrefixEnabled")]
        public string Prefix { get; set; }

        /// <summary>
        /// This will automatically utilize the analysis Name as a sub directory name. You must specify this option to
        /// avoid potential file name conflicts in cases where another job with same prefix is already run in the same working directory.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsOutputResultFiles")]
        public bool UseAnalysisNameAsPrefix { get; set; } = true;

        /// <summary>
        /// Format for the result files written to Directory. Only a real change stamps
        /// LastTimeOutputFileOperationTypeChanged with the local clock and raises OnChanged, so
        /// assigning the current value again leaves the timestamp as it was.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsOutputResultFiles")]
        public OutputFileOperationType OutputFileOperationType
        {
           get { return outputFileOperationType; }
           set
           {
               // The equality guard keeps a repeated assignment, for example from a script or a
               // deserialized session, from moving the change time or firing a change
               // notification.
               if (value != outputFileOperationType)
               {
                   // The time is stamped before the field is stored and before OnChanged is
                   // raised, so any handler of the notification already sees the new change time.
                   LastTimeOutputFileOperationTypeChanged = DateTime.Now;
                   // The field and the notification sit on one line; keep the field assignment
                   // ahead of OnChanged so listeners read the new value.
                   outputFileOperationType = value; OnChanged("OutputFileOperationType");
               }
           }
        }

        /// <summary>
        /// Format of the load transfer files. Like the other enum settings here, it raises
        /// OnChanged with the property name only when the value really differs.
        /// </summary>
        [Scriptable]
        [DataMember]
        public LoadTransferFileType LoadTransferFileType
        {
            get { return loadTransferFileType; }
            set
            {
                if (value != loadTransferFileType)
                {
                    // Store the value first, because OnChanged listeners read the property back.
                    loadTransferFileType = value;
                    OnChanged("LoadTransferFileType");
                }
            }
        }

        /// <summary>
        /// Format of the global response file, with the same change-only notification pattern.
        /// </summary>
        [Scriptable]
        [DataMember]
        public GlobalResponseFileType GlobalResponseFileType
        {
            get { return globalResponseFileType; }
            set
            {
                if (value != globalResponseFileType)
                {
                    // Assign the field before notifying, so listeners observe the updated format.
                    globalResponseFileType = value;
                    OnChanged("GlobalResponseFileType");
                }
            }
        }

        /// <summary>
        /// Select an option from the list of excitation force output possibilities.
        /// Summary to excitation force output possibilities:
        /// CENTER OF GRAVITY = force and moment at the COG, FK = Froude-Krylov, SCT = Scattering, DIFF = Diffraction, SUBTRACT CONSTANTS = Subtract the hydrostatic back pressure terms
        /// </summary>
        [Scriptable]
        [DataMember]
        public ExcitationForceOutputType ExcitationForceOutputType
        {
            // Returns the stored field; the setter below is the only place in this file that
            // notifies about this setting.
            get { return excitationForceOutputType; }
            set
            {
                // Skips the notification when the same excitation output option is assigned again.
                if (value != excitationForceOutputType)
                {
                    excitationForceOutputType = value;
                    OnChanged("ExcitationForceOutputType");
                }
            }
        }

        /// <summary>
        /// Second order difference- or sum-frequency forces
        /// You must request potential calculations in Advanced Panel Program (APOST) before selecting any of the values here.
        /// </summary>
        [Scriptable]
        [DataMember]
        public SecondOrderOutputType SecondOrderOutputType
        {
            // Returns the stored second order output selection.
            get { return secondOrderOutputType; }
            set
            {
                // Only a different value triggers OnChanged. The string passed to OnChanged must
                // match the property name, or listeners bound by name will miss the change.
                if (value != secondOrderOutputType)
                {
                    secondOrderOutputType = value;
                    OnChanged("SecondOrderOutputType");
                }
            }
        }

        /// <summary>
        /// This specifies whether to print geometry files, i.e. SIN and GDF.
        /// </summary>
        [Scriptable]
        [DataMember]
        public PrintType PrintType
        {
            // Returns the geometry print selection.
            get { return printType; }
            set
            {
                // Guard against redundant notifications when the same print option is assigned
                // again.
                if (value != printType)
                {
                    printType = value;
                    OnChanged("PrintType");
                }
            }
        }

        // Some of the settings are present here for backwards compatibility support.
        // These are replaced by the output generation settings.
        /// <summary>
        /// This creates the WAMIT input and output files. You should specify several prefix so that the files
        /// will be given the proper name.
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool SaveWamitFiles { get; set; } = true;

        /// <summary>
        /// Key in an integer number or choose one of the special options Program Start, Print Start, and Print End. 
        /// Program Start Save generated file right after the wadam program starts. 
        /// Print Start Save generated file after analyzing the requested geometric surfaces, printing all required files. 
        /// Program Start Save generated file after completing all user requested action
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool StopBeforePoten { get; set; } = true;

        /// <summary>
        /// A potential field is a field that depends only on position and not on time.
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool BypassPoten { get; set; } = true;

        /// <summary>
        /// Key in an integer number or choose one of the special options Program Start, Print Start, and Print End. Program Start Save generated file right after the wadam program starts. Print Start Save generated file after analyzing the requested geometric surfaces, printing all required files. Program Start Save generated file after completing all user requested action
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool StopBeforeFirstForce { get; set; } = true;

        /// <summary>
        /// The force is a vector quantity.
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool BypassFirstForce { get; set; } = true;

        /// <summary>
        /// Key in an integer number or choose one of the special options Program Start, Print Start, and Print End. Program Start Save generated file right after the wadam program starts. Print Start Save generated file after analyzing the requested geometric surfaces, printing all required files. Program Start Save generated file after completing all user requested action
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool StopBeforeSecondForce { get; set; } = true;

        /// <summary>
        /// The force is a vector quantity
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool BypassSecondForce { get; set; } = true;

        /// <summary>
        /// This will save a board file at a chosen point in the analysis, and use this file to restart calculations from there.
        /// </summary>
        [Scriptable]
        [DataMember]
        [ValidationMethod("ValidateSaveRestart")]
        public bool UseSaveRestart { get; set; } = true;

        /// <summary>
        /// Select where to save the restart board file. This can be after potential force calculations or activate force calculations.
        /// The file can then used to restart analysis from this point.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("UseSaveRestart")]
        public SaveRestartType SaveRestartType
        {
            // Restart point used only while UseSaveRestart is true, because the EnableBy attribute
            // is tied to it.
            get { return saveRestartType; }
            set
            {
                // Reassigning the current restart point does nothing, so no change event is
                // raised.
                if (value != saveRestartType)
                {
                   // Store before notifying, so handlers see the new restart point.
                   saveRestartType = value;
                   OnChanged("SaveRestartType");
                }
            }
        }

        /// <summary>
        /// This specifies the restart board file. A board file is created by Wadam or APOST and should have a name like [prefix].B21 or [prefix].B51.
        /// If its extension is .b51, please check the LoadTransfer checkbox. One approach to create this file is to run Wadam with the StopBeforeFirstForce option after successful potential calculations.
        /// The B51 file should be available and can be used to load transfer of structural loads, global loads or local shell loads.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("UseSaveRestart")]
        [ValidationMethod("ValidateSaveRestartFileName")]
        public string SaveRestartFileName { get; set; }

        /// <summary>
        /// This is equivalent to LoadTransferFileType Outfitting File or "OUT" file format.
        /// Note that this is to maintain backward compatibility of older UI based binary session files. The user is not expected to use this.
        /// </summary>
        [Scriptable]
        [DataMember]
        public bool LoadTransfer { get; set; } = true;

        /// <summary>
        /// This requests that structural results arrays shall be complete, covering all directions.
        /// If false, structural results shall present half of four arrays: shear force X, shear force Y, bending moment XX and bending moment YY.  
        /// If true, the results for all four force arrays will be multiplied by the inverse of SQRT(2) so that the components across the planes of symmetry considered are complete.
        /// </summary>
        [Scriptable]
        [DataMember]
        [ValidationMethod("ValidateDetailedPressureComponents")]
        public bool DetailedPressureComponents { get; set; } = true;

        /// <summary>
        /// Here you can specify an out-of-plane tolerance. Any element angle larger than this will cause the element to be triangulated.
        /// A panel is defined as a flat region surrounded by intersection curves GDF PLATE lines.
        /// If a panel is larger than tolerance to the associated Wadam plate, the load arrays will produce incorrect results.
        /// The angle is calculated by the normal of the plate or panel by use of the dot product with the GDF plate normal vector, and the angle in degrees from 0 to 180.
        /// To get a specific value, use the OutOfPlaneViolationWarning evaluated property.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("LoadTransfer")]
        [ValidationMethod("ValidateLoadTransferPanelPlateValues")]
        public Fraction PanelPlateOutOfPlaneTolerance
        {
            // A Fraction tolerance; ValidateLoadTransferPanelPlateValues checks it together with
            // PanelToPlateAngularDifference, so changing one can change whether the other passes
            // validation.
            get { return panelPlateOutOfPlaneTolerance; }
            set 
            {
                // Fraction is compared with the != operator; only a differing value is stored and
                // notified.
                if (value != panelPlateOutOfPlaneTolerance)
                {
                    // Assign before OnChanged so a validation run on the notification sees the new
                    // tolerance.
                    panelPlateOutOfPlaneTolerance = value;
                    OnChanged("PanelPlateOutOfPlaneTolerance");
                }
            }
        }

        /// <summary>
        /// This is the angular difference (in radians) between a panel and the corresponding GDF PLATE.
        /// If this so wanted the angular difference can be checked by using the AngularViolationWarning evaluated property.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("LoadTransfer")]
        [ValidationMethod("ValidateLoadTransferPanelPlateValues")]
        public Angle PanelToPlateAngularDifference
        {
            // An Angle quantity; it shares its validation method with
            // PanelPlateOutOfPlaneTolerance.
            get { return panelToPlateAngularDifference; }
            set
            {
                // The comparison uses the Angle inequality operator, so values that compare equal
                // under its rules raise no notification.
                if (value != panelToPlateAngularDifference)
                {
                    // Store the new angle before announcing the change.
                    panelToPlateAngularDifference = value;
                    OnChanged("PanelToPlateAngularDifference");
                }
            }
        }

        /// <summary>
        /// This specifies the structural model type for creating load transfer files.
        /// The option is composite beam model which is also known as CBM or Model 5_2.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("LoadTransfer")]
        [ValidationMethod("ValidateLoadTransferStructuralModelType")]
        public LoadTransferStructuralModelType LoadTransferStructuralModelType
        {
            // The structural model type feeds several validators, including
            // ValidateStaticGravityWithModelTypes, ValidateWaveStretchingWithModelTypes and
            // ValidateIncludeInertiaWithModelTypes, so changing it can invalidate those flags.
            get { return loadTransferStructuralModelType; }
            set 
            {
                // Notify only on a real change, so dependent validation is not re-run on a no-op
                // assignment.
                if (value != loadTransferStructuralModelType)
                {
                    // Assign before OnChanged; dependent enable and visibility checks read this
                    // value.
                    loadTransferStructuralModelType = value;
                    OnChanged("LoadTransferStructuralModelType");
                }
            }
        }

        /// <summary>
        /// This specifies whether to create load transfer data for the full load case combination of Load Transfer Structural Model Type in the OUT file or OUT section of binary session.
        /// Backward compatibility is supported for sessions created in HydroD Version 6.0 and earlier.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("LoadTransfer")]
        public bool LoadTransferIncludeStaticLoad { get; set; } = true;

        /// <summary>
        /// The static load case combination includes the load contribution from gravity.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsStaticGravityEnabled")]
        [ValidationMethod("ValidateStaticGravityWithModelTypes")]
        [VisibleBy("IsStaticGravityVisible")]
        public bool LoadTransferIncludeStaticGravity { get; set; } = true;

        /// <summary>
        /// This specifies what will be included in the structural static load case combination.
        /// The Hydrostatic loads/moments are load cases corresponding to a hydrostatically equilibrated hull under 1 g fresh water, with 0..6DOF gravity. The load files contains both hydrostatic and total load mappings. Note that buoyant net load plus body self weight constitutes the total load.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsStaticDetailedOptionEnabled")]
        [ValidationMethod("ValidateShowDetailStaticLoad")]
        public bool LoadTransferStaticShowDetailedOptions { get; set; } = true;

        /// <summary>
        /// If this option is checked, the output to OUT or OUT section under SESSION file can be used after as input for the Composite Beam Structural Analysis application model - Model 5_2 to create load cases.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsDynamicDetailedOptionEnabled")]
        [ValidationMethod("ValidateLoadTransferDynamicShowDetailedOptions")]
        public bool LoadTransferDynamicShowDetailedOptions { get; set; } = true;

        /// <summary>
        /// Request uniform wave stretching outside and inside ship hull
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsWaveStretchingEnabled")]
        [ValidationMethod("ValidateWaveStretchingWithModelTypes")]
        public bool LoadTransferIncludeWaveStretching { get; set; } = true;

        /// <summary>
        /// Include inertia loads: (Mass)x(Acceleration) and (Mass moment of inertia)x(Angular acceleration) in the calculations. (Response contains no inertia load for vanishing mass).
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsDynamicLoadChildOptionEnabled")]
        [VisibleBy("IsDynamicLoadChildOptionsVisible")]
        [ValidationMethod("ValidateIncludeInertiaWithModelTypes")]
        public bool LoadTransferIncludeInertia { get; set; } = true;

        /// <summary>
        /// Include contribution from the fluctuating gravity components of all linearized structural forces.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsLoadTransferFluctuatingGravityEnabled")]
        [VisibleBy("IsDynamicLoadChildOptionsVisible")]
        public bool LoadTransferIncludeFluctuatingGravity { get; set; } = true;

        /// <summary>
        /// Fluctuating pressure forces: (Froude-Krylov + diffraction pressures) x Area x Normal. Request Fluctuating pressure forces in an outputfile.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsDynamicLoadChildOptionEnabled")]
        [VisibleBy("IsDynamicLoadChildOptionsVisible")]
        public bool LoadTransferIncludeFluctuatingPressure { get; set; } = true;

        /// <summary>
        /// Wadam will request quasi-static mooring forces in an output file, including inertia contribution, but no full mooring model.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsMooringLoadEnabled")]
        [VisibleBy("IsDynamicLoadChildOptionsVisible")]
        public bool LoadTransferIncludeMooringLoad { get; set; } = true;

        /// <summary>
        /// Specify the method for handling pressure load, either to Composite or Shell Solid.
        /// Equivalent to the binary session PanelInWaterlineMethod
        /// </summary>
        [DataMember]
        [Scriptable]
        [EnableBy("IsLoadTransferToCompositeOrShellSolid")]
        public PanelInWaterlineMethod PanelInWaterlineMethod
        {
            // The getter uses an explicit this qualifier, unlike the setter; both refer to the
            // same field.
            get { return this.panelInWaterlineMethod; }
            set
            {
                // Only a different method is stored and notified.
                if (value != panelInWaterlineMethod)
                {
                    // Store first so listeners see the new waterline method.
                    panelInWaterlineMethod = value;
                    OnChanged("PanelInWaterlineMethod");
                }
            }
        }

        /// <summary>
        /// This requests pressure reduction zone using the GENERIC PRES REDU instructions to reduce pressure outside panel model.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsLoadTransferToCompositeOrShellSolid")]
        public bool PressureReductionZone { get; set; } = true;

        /// <summary>
        /// The Pressure Zone Extension value can be used to potentially reduce the calculated frequency dependent hydrodynamic pressure implicitly the hull structure.
        /// If X is the half-length of the panel model, this is the extension, L, to the range of X &lt;= L &lt; (3/2)X.  Equivalent to the binary session Extent parameter.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsPressureReductionZoneChecked")]
        [ValidationMethod("ValidateLoadTransferPressureReductionZoneExtension")]
        public Length LoadTransferPressureReductionZoneExtension
        {
            // The extension is a Length quantity validated by
            // ValidateLoadTransferPressureReductionZoneExtension. It is only enabled while the
            // pressure reduction zone is checked.
            get { return loadTransferPressureReductionZoneExtension; }
            set 
            { 
                // A Length equal to the current one raises no notification.
                if(value != loadTransferPressureReductionZoneExtension)
                {
                    // Assign before notifying, so validation triggered by the event sees the new
                    // extension.
                    loadTransferPressureReductionZoneExtension = value;
                    OnChanged("LoadTransferPressureReductionZoneExtension");
                }
            }
        }

        /// <summary>
        /// This requests pressure reduction zone using the GENERIC instructions to reduce pressure.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsPressureReductionZoneChecked")]
        public bool LoadTransferPressureReduction { get; set; } = true;

        /// <summary>
        /// The value define the X-location ‘Xmin’ of the start of the tapering length. Only required for capping (No extension of pressure beyond TO X). Equivalent to Point 1 in the binary session.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsLoadTransferPressureReductionChecked")]
        [ValidationMethod("ValidateLoadTransferPressureReductionXmin")]
        public Length LoadTransferPressureReductionXmin
        {
            // Start of the tapering length. ValidateLoadTransferPressureReductionXmin checks this
            // value; it is only enabled while LoadTransferPressureReduction is checked.
            get { return loadTransferPressureReductionXmin; }
            set
            {
                // Notify only when the Xmin length actually changes.
                if (value != loadTransferPressureReductionXmin)
                {
                    // Store before OnChanged so paired checks with Xmax read the current value.
                    loadTransferPressureReductionXmin = value;
                    OnChanged("LoadTransferPressureReductionXmin");
                }
            }
        }

        /// <summary>
        /// This value define the X-coordinate ‘Xmax’ of the end of the tapering length. Only required for capping (No extension of pressure beyond TO X). Equivalent to Point 2 in the binary session.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsLoadTransferPressureReductionChecked")]
        [ValidationMethod("ValidateLoadTransferPressureReductionXmax")]
        public Length LoadTransferPressureReductionXmax
        {
            // End of the tapering length, validated by ValidateLoadTransferPressureReductionXmax
            // and enabled by the same condition as Xmin.
            get { return loadTransferPressureReductionXmax; }
            set
            {
                // Notify only when the Xmax length actually changes.
                if (value != loadTransferPressureReductionXmax)
                {
                    // Store before notifying, so a check against Xmin uses the new end point.
                    loadTransferPressureReductionXmax = value;
                    OnChanged("LoadTransferPressureReductionXmax");
                }
            }
        }

        /// <summary>
        /// Specify the first case number, which is an integer value representing the sequence order of when the structural results has been calculated. 
        /// This is the equivalent to the FirstLoadCase parameter in the binary session.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("IsLoadTransferToCompositeOrShellSolid")]
        public bool LoadTransferSpecifyFirstLoadCase { get; set; } = true;

        /// <summary>
        /// The value can be used to manage load case id. 
        /// If the case numbering order for Hydrostatics, is not the same as HydroDynamics and Static&amp;Dynamic combinations, that can be accounted for by specifying a first load case value. 
        /// </summary>
        [Scriptable]
        [DataMember]
        [VisibleBy("IsLoadTransferSpecifyFirstLoadCaseChecked")]
        [ValidationMethod("ValidateLoadTransferFirstLoadCase")]
        [EnableBy("IsLoadTransferSpecifyFirstLoadCaseChecked")]
        public int LoadTransferFirstLoadCase { get; set; }

        /// <summary>
        /// This is available for the Shell Solid panel model option only. If true, refinement zone meshing is activated near the free surface.
        /// Equivalent to the binary session LateralExtent parameter.
        /// </summary>
        [Scriptable]
        [DataMember]
        [ValidationMethod("ValidateUseMeshRefinementNearFreeSurface")]
        public bool UseMeshRefinementNearFreeSurface { get; set; } = true;

        /// <summary>
        /// This is available for the Shell Solid panel model option and when UseMeshRefinementNearFreeSurface is true. This is the equivalent to the LateralExtent parameter in the binary session.
        /// </summary>
        [Scriptable]
        [DataMember]
        [ValidationMethod("ValidateMeshRefinementZoneExtension")]
        [EnableBy("UseMeshRefinementNearFreeSurface")]
        public double MeshRefinementZoneExtension { get; set; }

        /// <summary>
        /// This is available for the Shell Solid panel model option and when UseMeshRefinementNearFreeSurface is true.
        /// This sets the growth ratio value for the refinement zone. Must be between greater than 0 and less than or equal to 3.
        /// The value 1 reproduce UniformWithinZoneDescent. Equivalent to the ExtentGrowthRatio option in the binary session (GENERIC WADAM instruction).
        /// </summary>
        [Scriptable]
        [DataMember]
        [ValidationMethod("ValidateMeshRefinementGrowthRatio")]
        [EnableBy("UseMeshRefinementNearFreeSurface")]
        public double MeshRefinementGrowthRatio { get; set; }

        /// <summary>
        /// This is available for the Shell Solid panel model option and when UseMeshRefinementNearFreeSurface is true. This is the equivalent to the NADIS parameter in the binary session.
        /// </summary>
        [Scriptable]
        [DataMember]
        [EnableBy("UseMeshRefinementNearFreeSurface")]
        [ValidationMethod("ValidateNumberOfElementsInMeshRefinementZone")]
        public double NumberOfElementsInMeshRefinementZone { get; set; }

    }
}
