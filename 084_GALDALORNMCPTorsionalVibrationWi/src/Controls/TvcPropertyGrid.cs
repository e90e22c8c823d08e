/*
 * Shows the data objects behind the selected node groups or shapes of a TorsionalVibrationModeller
 * in a WinForms PropertyGrid, shows or hides their properties according to each object's current
 * settings, and passes user edits on to a ViewController. RefreshContent gathers the selection. It
 * then runs SetBrowsableProperties on each selected object, which rewrites the private browsable
 * flag of BrowsableAttribute instances on the type's property descriptors, and finally redraws the
 * grid. Grid events back up the data model through the controller and track the last single
 * selected object in a weak reference, so a different object is fully expanded while re-selecting
 * within the same object expands only a related item. ProcessCmdKey replaces the Up and Down keys
 * with its own sibling and category navigation for leaf rows.
 */
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.TorsionalVibration.Controller;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using GALDALOR.NMCP.TorsionalVibration.Win.View;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Controls
{
    internal class TvcPropertyGrid : PropertyGrid
    {
        /// <summary>
        /// Holds the last object shown alone without keeping it alive. A collected target counts as
        /// a different object, so the next grid-item selection expands all items again.
        /// </summary>
        private WeakReference<object> _lastSelectedObjectRef = new WeakReference<object>(null);

        /// <summary>
        /// Target of property edits and data-model backups. The constructor leaves it null, so the
        /// owner must assign it before the grid raises edit or selection events, because the
        /// handlers call it without a null check.
        /// </summary>
        internal ViewController Controller { get; set; }

        /// <summary>
        /// Only wires the three grid events to their handlers; nothing else is initialised here.
        /// </summary>
        internal TvcPropertyGrid()
        {
            this.PropertyValueChanged += PropertyValueChangedHandler;
            this.SelectedObjectsChanged += SelectedObjectsChangedHandler;
            this.SelectedGridItemChanged += SelectedGridItemChangedHandler;
        }

        /// <summary>
        /// A null modeller is ignored. Otherwise the grid's selection is rebuilt from the modeller,
        /// visibility rules run for each object, and the grid is redrawn.
        /// </summary>
        public void RefreshContent(TorsionalVibrationModeller tvcModeller)
        {
            // Any exception raised in this block is swallowed, so a failure partway through leaves
            // the grid in whatever state had been reached.
            try
            {
                if (tvcModeller == null)
                {
                    return;
                }

                // Collects the Data object of each selected item; these are the objects the grid
                // edits, not the groups or shapes themselves.
                List<GALDALOR.NMCP.Common.Core.Interface.IScriptableObject> selectedObjects = new List<GALDALOR.NMCP.Common.Core.Interface.IScriptableObject>();
                // Selected groups take precedence: when at least one group is selected, any
                // selected shapes are ignored.
                if (tvcModeller.SelectedGroups.Count != 0)
                {
                    foreach (NodeGroup group in tvcModeller.SelectedGroups)
                    {
                        selectedObjects.Add(group.Data);
                    }
                }
                else
                {
                    foreach (Shape shape in tvcModeller.SelectedShapes)
                    {
                        selectedObjects.Add(shape.Data);
                    }
                }

                if (selectedObjects.Distinct() == null || selectedObjects.Distinct().ToArray() == null)
                {
                    return;
                }

                // Distinct removes repeats by equality, so two selected shapes whose Data is the
                // same object produce a single grid entry.
                this.SelectedObjects = selectedObjects.Distinct().ToArray<GALDALOR.NMCP.Common.Core.Interface.IScriptableObject>();

                // With an empty selection neither branch runs, and the grid is only refreshed over
                // an empty object array.
                if (this.SelectedObjects.Length == 1)
                {
                    this.SetBrowsableProperties(this.SelectedObject);
                }
                else if (this.SelectedObjects.Length > 1)
                {
                    // Each object is processed in selection order; the rules read state from every
                    // object in turn.
                    foreach (var item in this.SelectedObjects)
                    {
                        this.SetBrowsableProperties(item);
                    }
                }

                // Redraws the grid so that properties are shown or hidden according to the flags
                // written above.
                this.Refresh();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Walks every property descriptor of the object's type. A property that matches one of the
        /// type and name rules below gets its BrowsableAttribute overwritten with the computed
        /// visibility, and properties that match no rule keep their attribute unchanged.
        /// </summary>
        private void SetBrowsableProperties(object selectedObject)
        {
            if (selectedObject == null)
            {
                return;
            }

            // Descriptors are fetched for the runtime type rather than the instance, so the
            // attribute objects being changed belong to the type's metadata.
            PropertyDescriptorCollection properties = TypeDescriptor.GetProperties(selectedObject.GetType());
            // Computed visibility for the current property. It starts true, is declared once for
            // the whole loop, and is only reassigned by the rules below.
            bool bFlag = true;
            foreach (PropertyDescriptor pd in properties)
            {
                // Properties without a BrowsableAttribute are skipped entirely and can never be
                // hidden by this method.
                BrowsableAttribute pdAttribute = pd.Attributes[typeof(BrowsableAttribute)] as BrowsableAttribute;
                if (pdAttribute != null)
                {
                    // Set by any rule that matches this property, and read at the end to decide
                    // whether bFlag is written into the attribute.
                    bool visibleFlag = false;

                    // BrowsableAttribute.Browsable has no setter, so the non-public instance field
                    // named "browsable" is looked up and written through reflection further down.
                    FieldInfo fi = pdAttribute.GetType().GetField("browsable", BindingFlags.Instance | BindingFlags.NonPublic);

                    // Compares exact runtime types, so a subclass of Propeller does not enter this
                    // block.
                    if (selectedObject.GetType() == typeof(Propeller))
                    {
                        if (pd.Name == "EntrainedWaterModel" || pd.Name == "SpeedBollardCondition" || pd.Name == "InertiaOfEntrainedWater0Pitch"
                            || pd.Name == "IsIcebreaker" || pd.Name == "ConsiderPhaseAngle" || pd.Name == "PhaseAngle"
                            || pd.Name == "LightPropellerCurveMethod" || pd.Name == "BollardPullCurveMethod" || pd.Name == "LightRunningMargin"
                            || pd.Name == "BollardPullMargin" || pd.Name == "LightPropellerCurvePath" || pd.Name == "BollardPullCurvePath" || pd.Name == "DynamicMagnifier" || pd.Name == "DynamicMagnifierPercent"
                            || pd.Name == "ArcherNumber" || pd.Name == "FrahmNumber" || pd.Name == "KnucklePoint" || pd.Name == "PitchPercent")
                        {
                            // Each property in the list above takes its visibility from one test
                            // on the propeller or on a global Utility condition.
                            Propeller propeller = selectedObject as Propeller;

                            if (pd.Name == "EntrainedWaterModel")
                                bFlag = Utility.IsSchwaneke(propeller);

                            if (pd.Name == "InertiaOfEntrainedWater0Pitch" || pd.Name == "PitchPercent")
                                bFlag = Utility.IsControllablePitch(propeller);

                            if (pd.Name == "SpeedBollardCondition")
                                bFlag = Utility.IsIceClass(propeller);

                            // IsIcebreaker is always hidden on propellers.
                            if (pd.Name == "IsIcebreaker")
                                bFlag = false;

                            if (pd.Name == "ConsiderPhaseAngle" || pd.Name == "PhaseAngle")
                                bFlag = Utility.IsTwoStrokeEngineSystem();

                            if (pd.Name == "LightPropellerCurveMethod" || pd.Name == "BollardPullCurveMethod")
                                bFlag = Utility.ShowCheckPassBSR();

                            // Curve methods are stored as enum description strings. For example,
                            // if ShowCheckPassBSR is true and LightPropellerCurveMethod equals the
                            // description of DataPoints, LightRunningMargin is shown and
                            // LightPropellerCurvePath is hidden.
                            if (pd.Name == "LightRunningMargin")
                                bFlag = Utility.ShowCheckPassBSR() && propeller.LightPropellerCurveMethod == EnumHelper.Description(CurveMethodEnum.DataPoints);

                            if (pd.Name == "LightPropellerCurvePath")
                                bFlag = Utility.ShowCheckPassBSR() && propeller.LightPropellerCurveMethod == EnumHelper.Description(CurveMethodEnum.PolynomialFunction);

                            if (pd.Name == "BollardPullMargin")
                                bFlag = Utility.ShowCheckPassBSR() && propeller.BollardPullCurveMethod == EnumHelper.Description(CurveMethodEnum.DataPoints);

                            if (pd.Name == "BollardPullCurvePath")
                                bFlag = Utility.ShowCheckPassBSR() && propeller.BollardPullCurveMethod == EnumHelper.Description(CurveMethodEnum.PolynomialFunction);

                            // For a propeller these two properties take their value here. The
                            // generic damping block below skips Propeller, so it leaves this
                            // result in place.
                            if (pd.Name == "DynamicMagnifier" || pd.Name == "DynamicMagnifierPercent")
                                bFlag = Utility.IsManual(propeller) || Utility.IsVariable(propeller);

                            if (pd.Name == "ArcherNumber")
                                bFlag = Utility.IsArcher(propeller);

                            if (pd.Name == "FrahmNumber")
                                bFlag = Utility.IsFrahm(propeller);

                            if (pd.Name == "KnucklePoint")
                                bFlag = Utility.IsVariable(propeller);


                            visibleFlag = true;
                        }
                    }

                    // FilterTimeConstant is shown on inertias and cylinders only when Utility
                    // reports the object as the speed-signal reference mass.
                    if (selectedObject.GetType() == typeof(Inertia) || selectedObject.GetType() == typeof(Cylinder))
                    {
                        if (pd.Name == "FilterTimeConstant")
                        {
                            bFlag = Utility.IsSpeedSignalRefMass(selectedObject as Inertia);

                            visibleFlag = true;
                        }
                    }

                    if (selectedObject.GetType() == typeof(DieselEngine))
                    {
                        // Both CheckPassBSR and EngineCurvePath depend on the global
                        // ShowCheckPassBSR switch. DampingData appears only for the Input damping
                        // model, and Vangle only for Vee engines.
                        if (pd.Name == "CheckPassBSR" || pd.Name == "EngineCurvePath" || pd.Name == "HarmonicsMethod" || pd.Name == "DampingData" || pd.Name == "Vangle")
                        {
                            DieselEngine diesel = selectedObject as DieselEngine;

                            if (pd.Name == "CheckPassBSR" || pd.Name == "EngineCurvePath")
                                bFlag = Utility.ShowCheckPassBSR();

                            if (pd.Name == "DampingData")
                                bFlag = diesel.DampingModel == EnumHelper.Description(EngineDampingModelEnum.Input);

                            if (pd.Name == "Vangle")
                                bFlag = diesel.EngineType == DieselType.Vee;

                            visibleFlag = true;
                        }
                    }

                    // Runs for every type. Cylinders and crankthrows show these damping properties
                    // only when their parent diesel uses the Default damping model, and they show
                    // them when they have no parent diesel. Propeller and DamperStiffness keep the
                    // bFlag computed in their own blocks, and any other type shows them.
                    if (pd.Name == "AbsDamping" || pd.Name == "RelDamping" || pd.Name == "DynamicMagnifier" || pd.Name == "DynamicMagnifierPercent")
                    {
                        if (selectedObject.GetType() == typeof(Cylinder))
                        {
                            DieselEngine parentDiesel = Cylinder.ParentDiesel(selectedObject as Cylinder);
                            if (parentDiesel != null)
                                bFlag = parentDiesel.DampingModel == EnumHelper.Description(EngineDampingModelEnum.Default);
                            else
                                bFlag = true;
                        }
                        else if (selectedObject.GetType() == typeof(Crankthrow))
                        {
                            DieselEngine parentDiesel = Crankthrow.ParentDiesel(selectedObject as Crankthrow);
                            if (parentDiesel != null)
                                bFlag = parentDiesel.DampingModel == EnumHelper.Description(EngineDampingModelEnum.Default);
                            else
                                bFlag = true;
                        }
                        else if (selectedObject.GetType() != typeof(Propeller) && selectedObject.GetType() != typeof(DamperStiffness))
                        {
                            bFlag = true;
                        }

                        visibleFlag = true;
                    }

                    if (selectedObject.GetType() == typeof(ReciprocatingPump))
                    {
                        // ExcitaionDataPath is matched by that exact spelling, so the rule applies
                        // only to a property with that name.
                        if (pd.Name == "ExcitaionDataPath" || pd.Name == "ExcitationOrderNumber"
                            || pd.Name == "OrderOne" || pd.Name == "TorqueAmplitudeOne"
                            || pd.Name == "OrderTwo" || pd.Name == "TorqueAmplitudeTwo"
                            || pd.Name == "OrderThree" || pd.Name == "TorqueAmplitudeThree"
                            || pd.Name == "OrderFour" || pd.Name == "TorqueAmplitudeFour")
                        {
                            var pump = selectedObject as ReciprocatingPump;
                            if (pd.Name == "ExcitationOrderNumber" || pd.Name == "OrderOne" || pd.Name == "TorqueAmplitudeOne"
                                || pd.Name == "OrderTwo" || pd.Name == "TorqueAmplitudeTwo"
                                || pd.Name == "OrderThree" || pd.Name == "TorqueAmplitudeThree"
                                || pd.Name == "OrderFour" || pd.Name == "TorqueAmplitudeFour")
                            {
                                // The excitation order count and the four order/torque-amplitude
                                // pairs are shown only for the Design excitation method.
                                bFlag = pump.ExcitationMethod == PumpExcitationMethodTypeEnum.Design;
                            }

                            if (pd.Name == "ExcitaionDataPath")
                            {
                                // The excitation data file path is shown only for the Numerical
                                // excitation method.
                                bFlag = pump.ExcitationMethod == PumpExcitationMethodTypeEnum.Numerical;
                            }

                            visibleFlag = true;
                        }
                    }

                    // Matches the exact Stiffness type only. Derived stiffness types do not get
                    // this tMR rule.
                    if (selectedObject.GetType() == typeof(Stiffness) && pd.Name == "tMR")
                    {
                        var stiffness = selectedObject as Stiffness;

                        if (pd.Name == "tMR")
                        {
                            bFlag = Utility.ShowtMR(stiffness);
                        }

                        visibleFlag = true;
                    }

                    if (selectedObject.GetType() == typeof(Damper) && pd.Name == "InertiaEffective")
                    {
                        var damper = selectedObject as Damper;
                        // Looks up the stiffness between the damper's first two inertias in the
                        // current data model, so ListInertiaOid must hold at least two entries.
                        // InertiaEffective is shown only when that stiffness is a DamperStiffness
                        // of Hydraulic type.
                        var stiffness = TvcDataModelHelper.FindStiffnessBetweenInertias(TvcDataModel.Current, damper.ListInertiaOid[0], damper.ListInertiaOid[1]) as DamperStiffness;
                        bFlag = stiffness != null && stiffness.Type == DamperStiffnessType.Hydraulic;

                        visibleFlag = true;
                    }

                    if (selectedObject.GetType() == typeof(DamperStiffness))
                    {
                        var stiffness = selectedObject as DamperStiffness;
                        if (stiffness != null)
                        {
                            if (pd.Name == "DampingModel" || pd.Name == "DampingCurvePath"
                                || pd.Name == "DynamicMagnifier" || pd.Name == "RelDamping"
                                || pd.Name == "TorsionalStiffness" || pd.Name == "TorsionalFlexibility")
                            {
                                // The DampingModel selector applies only to hydraulic dampers.
                                if (pd.Name == "DampingModel")
                                    bFlag = stiffness.Type == DamperStiffnessType.Hydraulic;

                                // The damping curve file is needed only when a hydraulic damper
                                // uses the DataPoints viscous damping model.
                                if (pd.Name == "DampingCurvePath")
                                    bFlag = stiffness.Type == DamperStiffnessType.Hydraulic && stiffness.DampingModel == EnumHelper.Description(ViscousDampingModelEnum.DataPoints);

                                if (pd.Name == "DynamicMagnifier")
                                    bFlag = stiffness.Type == DamperStiffnessType.Elastic || stiffness.Type == DamperStiffnessType.Rubber;

                                // For example, Hydraulic with IsCustomDamping true hides
                                // RelDamping, Hydraulic without custom damping shows it, and
                                // Elastic always hides it.
                                if (pd.Name == "RelDamping")
                                    bFlag = (stiffness.Type != DamperStiffnessType.Hydraulic || !stiffness.IsCustomDamping)
                                                && stiffness.Type != DamperStiffnessType.Elastic;

                                if (pd.Name == "TorsionalStiffness" || pd.Name == "TorsionalFlexibility")
                                {
                                    // Stiffness and flexibility are hidden only for a hydraulic
                                    // damper whose damping and stiffness are both custom; every
                                    // other combination shows them.
                                    bFlag = stiffness.Type != DamperStiffnessType.Hydraulic
                                                || !stiffness.IsCustomDamping || !stiffness.IsCustomStiffness;
                                }
                                visibleFlag = true;
                            }
                        }
                    }

                    // Unlike the exact-type checks above, this block also covers every type
                    // derived from Stiffness. Several property names here are compared with enum
                    // description strings rather than literals.
                    if (typeof(Stiffness).IsAssignableFrom(selectedObject.GetType()))
                    {
                        Stiffness stiffness = selectedObject as Stiffness;
                        if (pd.Name == EnumHelper.Description(FixedAcceptanceCriteriaTypeEnum.ShaftTypeReductionFactor))
                        {
                            // Hidden by default and shown only for DamperStiffness or Coupling
                            // whose dissipated-heat acceptance method is LRClass.
                            bFlag = false;

                            if (selectedObject.GetType() == typeof(DamperStiffness))
                            {
                                bFlag = (selectedObject as DamperStiffness).AcceptanceCriteriaMethodDissipatedHeat == EnumHelper.Description(AcceptanceCriteriaMethodWithoutIacsEnum.LRClass);
                            }
                            if (selectedObject.GetType() == typeof(Coupling))
                            {
                                bFlag = (selectedObject as Coupling).AcceptanceCriteriaMethodDissipatedHeat == EnumHelper.Description(AcceptanceCriteriaMethodWithoutIacsEnum.LRClass);
                            }
                            visibleFlag = true;
                        }

                        if (pd.Name == EnumHelper.Description(FixedAcceptanceCriteriaTypeEnum.DampingTorqueFactor))
                        {
                            if (selectedObject.GetType() == typeof(DamperStiffness))
                            {
                                bFlag = (selectedObject as DamperStiffness).AcceptanceCriteriaMethodDampingTorque == EnumHelper.Description(AcceptanceCriteriaMethodWithoutIacsEnum.LRClass);
                            }
                            else if (selectedObject.GetType() == typeof(Coupling))
                            {
                                bFlag = (selectedObject as Coupling).AcceptanceCriteriaMethodDampingTorque == EnumHelper.Description(AcceptanceCriteriaMethodWithoutIacsEnum.LRClass);
                            }
                            visibleFlag = true;
                        }

                        if (pd.Name == "DesignFeature1Or4")
                        {
                            bFlag = stiffness.AcceptanceCriteriaMethod == EnumHelper.Description(AcceptanceCriteriaMethodTypeEnum.NKL)
                                && (stiffness.ShaftType == EnumHelper.Description(ShaftTypeEnum.TypeI) || stiffness.ShaftType == EnumHelper.Description(ShaftTypeEnum.TypeIV));
                            visibleFlag = true;
                        }

                        if (pd.Name == "DesignFeature2")
                        {
                            bFlag = stiffness.AcceptanceCriteriaMethod == EnumHelper.Description(AcceptanceCriteriaMethodTypeEnum.NKL) && stiffness.ShaftType == EnumHelper.Description(ShaftTypeEnum.TypeII);
                            visibleFlag = true;
                        }

                        if (pd.Name == "DesignFeature3")
                        {
                            bFlag = stiffness.AcceptanceCriteriaMethod == EnumHelper.Description(AcceptanceCriteriaMethodTypeEnum.NKL) && stiffness.ShaftType == EnumHelper.Description(ShaftTypeEnum.TypeIII);
                            visibleFlag = true;
                        }

                        if (pd.Name == "ShaftType" || pd.Name == "TensileStrength")
                        {
                            // Shaft type and tensile strength are only relevant under the NKL
                            // acceptance method.
                            bFlag = stiffness.AcceptanceCriteriaMethod == EnumHelper.Description(AcceptanceCriteriaMethodTypeEnum.NKL);
                            visibleFlag = true;
                        }

                        if (pd.Name == EnumHelper.Description(FixedAcceptanceCriteriaTypeEnum.AccFactor))
                        {
                            // The acceptance factor is shown for IACS, except on DamperStiffness
                            // and Mesh objects.
                            bFlag = stiffness.AcceptanceCriteriaMethod == EnumHelper.Description(AcceptanceCriteriaMethodTypeEnum.IACS) && !(stiffness is DamperStiffness) && !(stiffness is Mesh);
                            visibleFlag = true;
                        }

                        if (pd.Name == EnumHelper.Description(FixedAcceptanceCriteriaTypeEnum.VibratoryTorqueFactor))
                        {
                            bFlag = stiffness.AcceptanceCriteriaMethodVibratoryTorque == EnumHelper.Description(AcceptanceCriteriaMethodWithoutIacsEnum.LRClass);
                            visibleFlag = true;
                        }

                        if (pd.Name == EnumHelper.Description(CustomAcceptanceCriteriaTypeEnum.IACSAcceptanceCriteria))
                        {
                            // The user IACS criteria field is shown only when the acceptance
                            // method is Custom.
                            bFlag = stiffness.AcceptanceCriteriaMethod == EnumHelper.Description(AcceptanceCriteriaMethodTypeEnum.Custom);
                            visibleFlag = true;
                        }

                        if (pd.Name == EnumHelper.Description(CustomAcceptanceCriteriaTypeEnum.UserDampingTorqueCriteria))
                        {
                            // A user damping-torque criterion exists only for DamperStiffness and
                            // Coupling. Any other stiffness type hides it.
                            if (selectedObject is DamperStiffness)
                            {
                                bFlag = (selectedObject as DamperStiffness).AcceptanceCriteriaMethodDampingTorque == EnumHelper.Description(AcceptanceCriteriaMethodWithoutIacsEnum.Custom);
                            }
                            else if (selectedObject is Coupling)
                            {
                                bFlag = (selectedObject as Coupling).AcceptanceCriteriaMethodDampingTorque == EnumHelper.Description(AcceptanceCriteriaMethodWithoutIacsEnum.Custom);
                            }
                            else
                            {
                                bFlag = false;
                            }
                            visibleFlag = true;
                        }

                        if (pd.Name == EnumHelper.Description(CustomAcceptanceCriteriaTypeEnum.UserVibratoryTorqueCriteria))
                        {
                            bFlag = stiffness.AcceptanceCriteriaMethodVibratoryTorque == EnumHelper.Description(AcceptanceCriteriaMethodWithoutIacsEnum.Custom);
                            visibleFlag = true;
                        }

                        if (pd.Name == EnumHelper.Description(CustomAcceptanceCriteriaTypeEnum.UserDissipatedHeatCriteria))
                        {
                            // The same rule applies to the dissipated-heat criterion: other types
                            // are hidden, and the two supported types show it only when their
                            // dissipated-heat method is Custom.
                            if (selectedObject.GetType() != typeof(Coupling) && selectedObject.GetType() != typeof(DamperStiffness))
                            {
                                bFlag = false;
                            }

                            if (selectedObject.GetType() == typeof(DamperStiffness))
                            {
                                bFlag = (selectedObject as DamperStiffness).AcceptanceCriteriaMethodDissipatedHeat == EnumHelper.Description(AcceptanceCriteriaMethodWithoutIacsEnum.Custom);
                            }
                            if (selectedObject.GetType() == typeof(Coupling))
                            {
                                bFlag = (selectedObject as Coupling).AcceptanceCriteriaMethodDissipatedHeat == EnumHelper.Description(AcceptanceCriteriaMethodWithoutIacsEnum.Custom);
                            }
                            visibleFlag = true;
                        }

                        if (selectedObject.GetType() == typeof(Coupling) && (pd.Name == "McrStiffness" || pd.Name == "NominalCouplingTorque"
                            || pd.Name == "NominalStiffness" || pd.Name == "StiffnessAt0Torque"
                            || pd.Name == "StiffnessAt25Torque" || pd.Name == "StiffnessAt50Torque"
                            || pd.Name == "StiffnessAt75Torque" || pd.Name == "StiffnessAt100Torque"
                            || pd.Name == "StaticStiffness" || pd.Name == "CharacteristicFrequency"
                            || pd.Name == "OilViscosity" || pd.Name == "DampingType"
                            || pd.Name == "OilSupplyType" || pd.Name == "DesignType" || pd.Name == "DynamicMagnifier" || pd.Name == "DynamicMagnifierPercent") ||
                            (pd.Name == "CustomPolynomial" || pd.Name == "ParameterA" || pd.Name == "ParameterB" || pd.Name == "ParameterC"))
                        {
                            Coupling coupling = selectedObject as Coupling;
                            // Coupling type strings decide which stiffness inputs apply. Linear
                            // and Progressive use MCR and nominal stiffness, Progressive and
                            // TorqueLimiter use nominal torque, and only Progressive uses the
                            // torque-point stiffnesses and polynomial parameters.
                            if (pd.Name == "McrStiffness" || pd.Name == "NominalStiffness")
                                bFlag = coupling.Type == CouplingTypeEnum.Linear.Description() || coupling.Type == CouplingTypeEnum.Progressive.Description();
                            if (pd.Name == "NominalCouplingTorque")
                                bFlag = coupling.Type == CouplingTypeEnum.Progressive.Description() || coupling.Type == CouplingTypeEnum.TorqueLimiter.Description();
                            if (pd.Name == "StiffnessAt0Torque" || pd.Name == "StiffnessAt25Torque" || pd.Name == "StiffnessAt50Torque"
                                || pd.Name == "StiffnessAt75Torque"
                                || pd.Name == "StiffnessAt100Torque" || pd.Name == "CustomPolynomial" || pd.Name == "ParameterA" || pd.Name == "ParameterB" || pd.Name == "ParameterC")
                            {
                                if (!TvcDataModelHelper.IsSerializing)
                                {
                                    // Besides computing visibility, this recalculates the
                                    // coupling's polynomial parameters each time one of these
                                    // properties is processed, except while the data model is
                                    // being serialized.
                                    coupling.UpdatePolynomialParameters();
                                }

                                bFlag = coupling.Type == CouplingTypeEnum.Progressive.Description();
                            }

                            if (pd.Name == "StaticStiffness" || pd.Name == "CharacteristicFrequency" || pd.Name == "OilViscosity" || pd.Name == "DampingType")
                                bFlag = coupling.Type == CouplingTypeEnum.TorqueLimiter.Description();
                            if (pd.Name == "OilSupplyType")
                                bFlag = coupling.Type == CouplingTypeEnum.TorqueLimiter.Description() && coupling.DampingType == CouplingDampingTypeEnum.Continuous.Description();
                            if (pd.Name == "DesignType")
                                bFlag = coupling.Type == CouplingTypeEnum.TorqueLimiter.Description() && coupling.DampingType == CouplingDampingTypeEnum.Continuous.Description() && coupling.OilSupplyType == CouplingOilSupplyTypeEnum.ConnectedToShaft.Description();
                            if (pd.Name == "DynamicMagnifier" || pd.Name == "DynamicMagnifierPercent")
                                bFlag = !(coupling.Type == CouplingTypeEnum.TorqueLimiter.Description() && coupling.DampingType == CouplingDampingTypeEnum.Continuous.Description());

                            visibleFlag = true;
                        }
                        else if (selectedObject.GetType() != typeof(Coupling))
                        {
                            if (pd.Name == "DynamicMagnifier" || pd.Name == "DynamicMagnifierPercent")
                                visibleFlag = true;
                        }
                    }

                    if (typeof(ElectricMotor).IsAssignableFrom(selectedObject.GetType()))
                    {
                        ElectricMotor motor = selectedObject as ElectricMotor;

                        // Property names equal the descriptions of the torque-curve type enum.
                        // Only the input matching the motor's TorqueCurveMethod is shown.
                        if (pd.Name == EnumHelper.Description(ElectricMotorTorqueCurveTypeEnum.DataPoints))
                        {
                            bFlag = motor.TorqueCurveMethod == EnumHelper.Description(CurveMethodEnum.DataPoints);
                            visibleFlag = true;
                        }

                        if (pd.Name == EnumHelper.Description(ElectricMotorTorqueCurveTypeEnum.PolynomialFunction))
                        {
                            bFlag = motor.TorqueCurveMethod == EnumHelper.Description(CurveMethodEnum.PolynomialFunction);
                            visibleFlag = true;
                        }
                    }

                    if (typeof(Generator).IsAssignableFrom(selectedObject.GetType()))
                    {
                        Generator generator = selectedObject as Generator;
                        // Generator short-circuit inputs form a chain. For example, with the
                        // global switch on, ShortCircuitSimulation true and the DataPoints torque
                        // method, ElectricNetFrequency is shown and TransientTorquePath is hidden;
                        // turning the simulation off hides the whole chain below it.
                        if (pd.Name == "ShortCircuitSimulation")
                        {
                            bFlag = Utility.ShowShortCircuitSimulation();
                            visibleFlag = true;
                        }

                        if (pd.Name == "ShortCircuitTorqueMethod")
                        {
                            bFlag = Utility.ShowShortCircuitSimulation() && generator.ShortCircuitSimulation == true;
                            visibleFlag = true;
                        }

                        if (pd.Name == "ElectricNetFrequency")
                        {
                            bFlag = Utility.ShowShortCircuitSimulation() && generator.ShortCircuitSimulation == true &&
                                generator.ShortCircuitTorqueMethod == EnumHelper.Description(CurveMethodEnum.DataPoints);
                            visibleFlag = true;
                        }

                        if (pd.Name == "TransientTorquePath")
                        {
                            bFlag = Utility.ShowShortCircuitSimulation() && generator.ShortCircuitSimulation == true &&
                                generator.ShortCircuitTorqueMethod == EnumHelper.Description(CurveMethodEnum.PolynomialFunction);
                            visibleFlag = true;
                        }
                    }

                    if (visibleFlag)
                    {
                        // Writes the flag into the shared attribute object; it takes effect when
                        // the grid rebuilds its rows.
                        fi.SetValue(pdAttribute, bFlag, BindingFlags.Instance | BindingFlags.NonPublic, null, null);
                    }
                }
            }
        }
        #region property grid event

        /// <summary>
        /// Sends a finished edit to the controller as a property name, the old and new values, and
        /// a parent label for nested properties.
        /// </summary>
        private void PropertyValueChangedHandler(object sender, PropertyValueChangedEventArgs e)
        {
            string parentName = string.Empty;
            // When the edited item's parent is not an Element, the change is inside a sub-object.
            // The parent's label is then passed along, unless the parent value is null or a value
            // type.
            if (!(e.ChangedItem.Parent.Value is Element))
            {
                GridItem pGridItem = e.ChangedItem.Parent;
                if (pGridItem.Value != null && !pGridItem.Value.GetType().IsValueType)
                    parentName = pGridItem.Label;
            }
            if (this.SelectedObjects.Length == 1)
            {
                // Uses the descriptor name when there is one, because labels can be display names.
                // Items without a descriptor fall back to their label.
                string changedPropertyName = e.ChangedItem.PropertyDescriptor == null ? e.ChangedItem.Label : e.ChangedItem.PropertyDescriptor.Name;
                try
                {
                    // The single selected object is cast to Element, so only Element objects can
                    // be edited through this path.
                    Controller.ChangeProperty((Element)this.SelectedObject, changedPropertyName, e.OldValue, e.ChangedItem.Value, parentName);
                }
                catch (System.Exception ex)
                {
                    // The inner exception's message is shown when there is one; otherwise the
                    // exception's own message is shown.
                    System.Windows.Forms.MessageBox.Show((ex.InnerException ?? ex).Message, "Properties Window", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                }
            }
            else
            {
                // Objects that are not Elements are left out of the multi-object change.
                List<Element> selectedElements = new List<Element>();
                foreach (var item in this.SelectedObjects)
                {
                    if (item is Element)
                        selectedElements.Add(item as Element);
                }
                string changedPropertyName = e.ChangedItem.PropertyDescriptor == null ? e.ChangedItem.Label : e.ChangedItem.PropertyDescriptor.Name;
                Controller.ChangeProperty(selectedElements, changedPropertyName, e.OldValue, e.ChangedItem.Value, parentName);
            }
        }

        /// <summary>
        /// Clears the remembered object when the selection becomes empty or multiple, so the next
        /// single selection counts as new. A multi-selection also backs up the data model through
        /// the controller.
        /// </summary>
        private void SelectedObjectsChangedHandler(object sender, EventArgs e)
        {
            if (this.SelectedObjects.Length == 0)
            {
                _lastSelectedObjectRef = new WeakReference<object>(null);
            }
            else if (this.SelectedObjects.Length > 1)
            {
                _lastSelectedObjectRef = new WeakReference<object>(null);
                Controller.BackupDataModel();
            }
        }

        private void SelectedGridItemChangedHandler(object sender, SelectedGridItemChangedEventArgs e)
        {
            // Handles single selections only; the grid's own behaviour applies when several
            // objects are shown.
            if (this.SelectedObjects.Length == 1)
            {
                // if new item has been selected then expand its submenus only if the last selected object was different
                var pGrid = sender as PropertyGrid;
                if (pGrid != null && pGrid.SelectedGridItem.PropertyDescriptor != null)
                {
                    // Only the first grid-item selection after a new object was chosen expands
                    // everything. Later selections on the same object leave the user's collapsed
                    // rows alone.
                    if (!IsLastSelectedObject(this.SelectedObject))
                    {
                        _lastSelectedObjectRef = new WeakReference<object>(this.SelectedObject);
                        pGrid.ExpandAllGridItems(); // expand all grid items only a new selection occurred
                    }
                    else
                    {
                        string propertyName = pGrid.SelectedGridItem.PropertyDescriptor.Name;
                        // Changing or selecting the excitation or damping method re-expands its
                        // related data item, whose child rows may have changed.
                        if (propertyName == "ExcitationMethod" || propertyName == "ExcitationData")
                        {
                            ExpandGridItemByName(pGrid, "ExcitationData");
                        }
                        else if (propertyName == "DampingModel" || propertyName == "DampingData")
                        {
                            ExpandGridItemByName(pGrid, "DampingData");
                        }
                    }
                }
                // Looks up the display-format attribute for the newly selected row's label on the
                // object's type. A non-empty Scope causes a data-model backup before the value is
                // edited.
                var displayFormatAttribute = TvcDataModelHelper.GetDisplayFormatAttribute(this.SelectedObject.GetType(), e.NewSelection.Label);

                if (displayFormatAttribute != null && !string.IsNullOrEmpty(displayFormatAttribute.Scope))
                {
                    Controller.BackupDataModel();
                }
            }
        }

        /// <summary>
        /// Uses reference equality on the weakly held target. A cleared or collected reference
        /// returns false.
        /// </summary>
        private bool IsLastSelectedObject(object obj)
        {
            if (_lastSelectedObjectRef == null)
            {
                return false;
            }

            if (_lastSelectedObjectRef.TryGetTarget(out object target))
            {
                if (target == obj)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Climbs from the selected row to the root, then searches the tree depth first and stops
        /// at the first row whose descriptor name matches.
        /// </summary>
        private void ExpandGridItemByName(PropertyGrid propertyGrid, string propertyName)
        {
            if (propertyGrid.SelectedGridItem == null)
            {
                return;
            }

            // get the root grid item
            GridItem rootItem = propertyGrid.SelectedGridItem;
            while (rootItem.Parent != null)
            {
                rootItem = rootItem.Parent;
            }

            if (rootItem.GridItems == null || rootItem.GridItems.Count == 0)
            {
                return;
            }

            // expand all items in root level recursively
            foreach (GridItem item in rootItem.GridItems)
            {
                // A true result means the named row was found, whether or not it was expandable,
                // so the search ends.
                if (ExpandGridItemRecursive(item, propertyName))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true when the named row is found in this subtree. Only rows that are expandable
        /// are searched below, and a match is expanded if it was collapsed.
        /// </summary>
        private bool ExpandGridItemRecursive(GridItem item, string propertyName)
        {
            if (item.PropertyDescriptor != null)
            {
                if (item.PropertyDescriptor.Name == propertyName)
                {
                    if (item.Expandable && !item.Expanded)
                    {
                        item.Expanded = true;
                    }
                    return true;
                }
            }

            // expand subcategory grid
            if (item.Expandable)
            {
                foreach (GridItem child in item.GridItems)
                {
                    if (ExpandGridItemRecursive(child, propertyName))
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Reworks Up and Down for leaf rows only. A handled key returns true so the base grid does
        /// not also move the selection; rows with children and all other keys use the default
        /// handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            bool bNeedTabFlag = false;
            if (keyData == Keys.Down)
            {
                if (this.SelectedGridItem.GridItems.Count == 0)
                {
                    // Finds the leaf among its siblings and moves to the next one, then sends a
                    // Tab keystroke to the focused window.
                    for (int i = 0; i < this.SelectedGridItem.Parent.GridItems.Count; i++)
                    {
                        if (this.SelectedGridItem.Parent.GridItems[i] == this.SelectedGridItem && i + 1 < this.SelectedGridItem.Parent.GridItems.Count)
                        {
                            this.SelectedGridItem = this.SelectedGridItem.Parent.GridItems[i + 1];
                            bNeedTabFlag = true;
                            System.Windows.Forms.SendKeys.SendWait("{tab}");
                            break;
                        }
                    }
                    // Runs when the leaf is the last in its group, as with a property at the end
                    // of a category under the root. For example, a last leaf in category A, with
                    // categories A and B under the root, moves the selection to B.
                    if (!bNeedTabFlag && this.SelectedGridItem.Parent.GridItems.Count != 0 && this.SelectedGridItem.Parent.Parent != null)
                    {
                        // Applies when the leaf sits two levels below a parent with its own parent, as
                        // a property inside a category under the root.
                        for (int i = 0; i < this.SelectedGridItem.Parent.Parent.GridItems.Count; i++)
                        {
                            if (this.SelectedGridItem.Parent.Parent.GridItems[i] == this.SelectedGridItem.Parent
                                && i + 1 < this.SelectedGridItem.Parent.Parent.GridItems.Count)
                            {
                                this.SelectedGridItem = this.SelectedGridItem.Parent.Parent.GridItems[i + 1];
                                bNeedTabFlag = true;
                                break;
                            }
                        }
                    }
                }
            }
            else if (keyData == Keys.Up)
            {
                if (this.SelectedGridItem.GridItems.Count == 0)
                {
                    // Moves to the previous sibling and sends Tab, mirroring the Down key.
                    for (int i = this.SelectedGridItem.Parent.GridItems.Count - 1; i >= 0; i--)
                    {
                        if (this.SelectedGridItem.Parent.GridItems[i] == this.SelectedGridItem && i - 1 >= 0)
                        {
                            this.SelectedGridItem = this.SelectedGridItem.Parent.GridItems[i - 1];
                            bNeedTabFlag = true;
                            System.Windows.Forms.SendKeys.SendWait("{tab}");
                            break;
                        }
                    }
                    // The first leaf in a group has no previous sibling, so the selection moves up
                    // to its parent row.
                    if (!bNeedTabFlag && this.SelectedGridItem.Parent.GridItems.Count != 0)
                    {
                        this.SelectedGridItem = this.SelectedGridItem.Parent;
                        bNeedTabFlag = true;
                    }
                }
            }

            // Returning true marks the key as handled here.
            if (bNeedTabFlag)
                return true;
            return base.ProcessCmdKey(ref m, keyData);
        }

    }
}
