/*
 * Builds the "all data" text report of the torsional vibration model as a list of titled text
 * blocks. It starts with the blocks of the mass-elastic list result. It then walks the current
 * data model and adds one block for each diesel engine, electric motor, damper, gear, elastic
 * coupling and propeller. Each block is a set of label and value lines, with labels padded to
 * fixed columns and quantities formatted through the model's unit system. A last block of
 * time-domain data is added only after a successful time-domain-only solver run for the current
 * load case. The class overrides report when the result is visible and that it needs no shaft or
 * speed context.
 */
using System;
using System.Text;
using System.Linq;
using System.Collections.Generic;

using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;
using static GALDALOR.NMCP.TorsionalVibration.Model.Solver;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    /// <summary>
    /// Report result that writes every input element of the current data model as text. Its
    /// visibility depends on the context held by the base Result, not on the context passed to
    /// GetTextResult.
    /// </summary>
    public class InputDataAllResult : Result
    {
        /// <summary>
        /// Hands the result folder and context to the base Result unchanged. This constructor keeps
        /// no state of its own.
        /// </summary>
        public InputDataAllResult(String resultFolder, IResultContext context) : base(resultFolder, context)
        {
        }

        #region Abstract Methods Implementation
        /// <summary>
        /// Returns the fixed display name under which this result is listed.
        /// </summary>
        public override String GetResultName()
        {
            return "Input data (all data)";
        }

        /// <summary>
        /// Builds the report block by block, in a fixed order: mass-elastic list, engines, electric
        /// motors, dampers, gears, elastic couplings, propellers and, when it applies, time-domain
        /// data. Every section reads TvcDataModel.Current directly, so the report reflects whatever
        /// model is current when this is called. A section with no elements of its type adds no
        /// block, and the returned list may then hold only the mass-elastic blocks.
        /// </summary>
        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            var content = new List<TextResultBlock>();
            // The mass-elastic result is built with the same folder and context, and its blocks
            // are placed first so they lead the report.
            var massElasticResult = new InputDataMassElasticListOnlyResult(this.ResultFolder, context);
            content.AddRange(massElasticResult.GetTextResult(context));
            // The unit system is read once and used by every section below to format a value
            // together with its unit, using numeric formats such as "F1" (one decimal) or "E3"
            // (exponent form with three decimals).
            TvcUnitSystem tvcUnitSystem = TvcDataModel.Current.UnitSystem;

            #region Diesel Engine
            // Adds one "ENGINE DATA" block for each diesel engine, in the order GetElements
            // returns them.
            foreach (DieselEngine engine in TvcDataModel.Current.GetElements<DieselEngine>())
            {
                var resultBlock = new TextResultBlock
                {
                    Title = "ENGINE DATA"
                };
                var builder = new StringBuilder();
                // Each label is padded with spaces to 35 characters so the values line up in one
                // column. For example, "Index:" (6 characters) gets 29 spaces, then "#" and the
                // index. A label longer than 35 characters is not cut; its value simply starts
                // later.
                builder.AppendLine("Index:".PadRight(35) + "#" + engine.Index);
                builder.AppendLine("Manufacturer:".PadRight(35) + engine.Manufacturer);
                builder.AppendLine("Type:".PadRight(35) + engine.TypeDesignation);
                builder.AppendLine("Crank throw:".PadRight(35) + engine.CrankThrow);
                builder.AppendLine();
                // Collects the indexes of the mass elements linked to this engine through its
                // inertia oids.
                var massIndex = String.Empty;
                foreach (var oid in engine.ListInertiaOid)
                {
                    // An oid that resolves to no element in the current model is skipped and adds
                    // nothing to the list.
                    var element = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, oid);
                    if (element != null)
                    {
                        massIndex += element.Index + ",";
                    }
                }
                // Each found element adds its index plus a trailing comma, so the trailing comma
                // is trimmed here. Example: masses 3 and 4 build "3,4," and print "3,4". If no oid
                // resolves to an element, massIndex stays empty and an empty value is printed.
                builder.AppendLine("Mass numbers:".PadRight(35) + massIndex.TrimEnd(','));
                // Speed, power, angles and lengths are written through the unit system; plain
                // counts and ratios such as the firing order or the connecting rod ratio are
                // appended as they are.
                builder.AppendLine("RPM (@MCR):".PadRight(35) + tvcUnitSystem.GetFullUnitName(engine.SpeedMCR, "F1"));
                builder.AppendLine("Total power (@MCR):".PadRight(35) + tvcUnitSystem.GetFullUnitName(engine.PowerMCR, "F1"));
                builder.AppendLine("Firing order:".PadRight(35) + engine.FiringOrder);
                builder.AppendLine("Firing interval:".PadRight(35) + engine.FiringInterval);
                builder.AppendLine("Firing type:".PadRight(35) + engine.FiringType);
                builder.AppendLine("Number of strokes:".PadRight(35) + engine.NumberOfStrokes);
                builder.AppendLine("Firing angle between banks:".PadRight(35) + tvcUnitSystem.GetFullUnitName(engine.Vangle, "F2"));
                builder.AppendLine("Cylinder diameter:".PadRight(35) + tvcUnitSystem.GetFullUnitName(engine.Bore, "F1"));
                builder.AppendLine("Length of stroke:".PadRight(35) + tvcUnitSystem.GetFullUnitName(engine.StrokeLength, "F1"));
                builder.AppendLine("Connecting rod ratio:".PadRight(35) + engine.ConnectingRodRatio);
                var emEngine = engine.EmpiricalMethod;
                // With no empirical-method data the compression ratio is written as 0, so this
                // line is present for every engine whatever its excitation method.
                var compRatio = emEngine != null ? emEngine.CompressionRatio : 0;
                builder.AppendLine("Compression ratio:".PadRight(35) + compRatio);
                builder.AppendLine("Reciprocating mass (per cylinder):".PadRight(35) + tvcUnitSystem.GetFullUnitName(engine.ReciprocatingMass));
                builder.AppendLine("Number of cylinders:".PadRight(35) + engine.NumberOfCylinders);
                // Harmonics engines list their excitation serial numbers, empirical engines list
                // their combustion parameters, and any other method adds neither group.
                if (engine.ExcitationMethod == ExcitationMethodType.Harmonics)
                {
                    // The as-cast yields null when the excitation data is not of the harmonics
                    // type, and then no serial number lines are written.
                    var edHarmonics = engine.ExcitationData as DieselEngine.ExcitationDataHarmonicsMethod;
                    if (edHarmonics != null)
                    {
                        if (edHarmonics.NormalFiringSerialNumber != null)
                        {
                            // "Tm" is tested before "T" because every value starting with "Tm"
                            // also starts with "T"; with the order reversed, every "Tm" value
                            // would get the normal-firing label. A value that starts with neither
                            // prefix prints nothing.
                            if (edHarmonics.NormalFiringSerialNumber.StartsWith("Tm"))
                            {
                                builder.AppendLine("Harmonic excitation misfiring:".PadRight(35) + edHarmonics.NormalFiringSerialNumber);
                            }
                            else if (edHarmonics.NormalFiringSerialNumber.StartsWith("T"))
                            {
                                builder.AppendLine("Harmonic excitation normal firing:".PadRight(35) + edHarmonics.NormalFiringSerialNumber);
                            }
                        }
                        // The second serial number goes through the same prefix test, so the label
                        // printed follows the prefix of the value rather than the field it was
                        // read from.
                        if (edHarmonics.MisFiringSerialNumber != null)
                        {
                            if (edHarmonics.MisFiringSerialNumber.StartsWith("Tm"))
                            {
                                builder.AppendLine("Harmonic excitation misfiring:".PadRight(35) + edHarmonics.MisFiringSerialNumber);
                            }
                            else if (edHarmonics.MisFiringSerialNumber.StartsWith("T"))
                            {
                                builder.AppendLine("Harmonic excitation normal firing:".PadRight(35) + edHarmonics.MisFiringSerialNumber);
                            }
                        }
                    }
                }
                else if (engine.ExcitationMethod == ExcitationMethodType.Empirical)
                {
                    // Empirical parameters can be written only when the engine has
                    // empirical-method data; without it this branch adds no lines.
                    if (emEngine != null)
                    {
                        builder.AppendLine("Angle ignition:".PadRight(35) + tvcUnitSystem.GetFullUnitName(emEngine.AngleIgnition, "F1"));
                        builder.AppendLine("Angle end of combustion:".PadRight(35) + tvcUnitSystem.GetFullUnitName(emEngine.AngleEndOfCombustion, "F1"));
                        builder.AppendLine("Angle exhaust starts:".PadRight(35) + tvcUnitSystem.GetFullUnitName(emEngine.AngleExhaustStart, "F1"));
                        builder.AppendLine("Angle inlet starts:".PadRight(35) + tvcUnitSystem.GetFullUnitName(emEngine.AngleInletStart, "F1"));
                        builder.AppendLine("Angle Inlet/exhaust close:".PadRight(35) + tvcUnitSystem.GetFullUnitName(emEngine.AngleInletClose, "F1"));
                        // The compression ratio appears a second time here with one decimal,
                        // beside the unformatted value written above for every engine.
                        builder.AppendLine("Compression Ratio:".PadRight(35) + emEngine.CompressionRatio.ToString("F1"));
                        builder.AppendLine("Thermal efficiency:".PadRight(35) + emEngine.EfficiencyThermal.ToString("F2"));
                        builder.AppendLine("Compression exponent:".PadRight(35) + emEngine.ExponentCompression.ToString("F2"));
                        builder.AppendLine("Expansion exponent:".PadRight(35) + emEngine.ExponentExpansion.ToString("F2"));
                        builder.AppendLine("Form Factor:".PadRight(35) + emEngine.FormFactor.ToString("F2"));
                        builder.AppendLine("Pressure charge air:".PadRight(35) + tvcUnitSystem.GetFullUnitName(emEngine.PressureChargeAir, "F2"));
                        builder.AppendLine("Pressure compression:".PadRight(35) + tvcUnitSystem.GetFullUnitName(emEngine.PressureCompression, "F0"));
                        builder.AppendLine("Max cylinder pressure at MCR:".PadRight(35) + tvcUnitSystem.GetFullUnitName(emEngine.PressureMax, "F0"));
                        builder.AppendLine("Temperature charge air:".PadRight(35) + tvcUnitSystem.GetFullUnitName(emEngine.TemperatureChargeAir, "F0"));
                    }
                }

                // The empirical method reads the pressure table too (see
                // DieselEngine.ValidateExcitationDataForEmpiricalMethod), so its table line is
                // written for it as well, and only when a pressure table method exists.
                if (engine.ExcitationMethod != ExcitationMethodType.Harmonics)
                {
                    var ptMethod = engine.PressureTableMethod;
                    if (ptMethod != null)
                    {
                        builder.AppendLine("Excitation data table:".PadRight(35) + ptMethod.DataTableMethod);
                    }
                }

                // The block text is set only after all lines have been appended, and the block is
                // then added in engine order.
                resultBlock.Content = builder.ToString();
                content.Add(resultBlock);
            }
            #endregion

            #region ElectricMotor
            // Adds one "ELECTRIC MOTOR DATA" block for each electric motor, with its identity,
            // node index, speed and power.
            foreach (ElectricMotor electricMotor in TvcDataModel.Current.GetElements<ElectricMotor>())
            {
                var resultBlock = new TextResultBlock
                {
                    Title = "ELECTRIC MOTOR DATA"
                };
                var builder = new StringBuilder();

                builder.AppendLine("Manufacturer:".PadRight(35) + electricMotor.Manufacturer);
                builder.AppendLine("Type:".PadRight(35) + electricMotor.TypeDesignation);
                builder.AppendLine();

                // The motor's own element index is printed as its node number.
                builder.AppendLine("Node number:".PadRight(35) + electricMotor.Index);
                // The speed is formatted with one decimal but without the unit system, so no unit
                // name follows it, unlike the engine's speed line.
                builder.AppendLine("RPM (@MCR):".PadRight(35) + electricMotor.SpeedMCR.ToString("F1"));
                builder.AppendLine("Power (@ MCR):".PadRight(35) + tvcUnitSystem.GetFullUnitName(electricMotor.PowerMCR, "F1"));

                resultBlock.Content = builder.ToString();
                content.Add(resultBlock);
            }
            #endregion

            #region Damper
            // Adds one "DAMPER DATA" block for each damper stiffness element. Which inertia lines
            // appear depends on the damper type and on whether both end inertias are found.
            foreach (DamperStiffness damper in TvcDataModel.Current.GetElements<DamperStiffness>())
            {
                var resultBlock = new TextResultBlock
                {
                    Title = "DAMPER DATA"
                };
                var builder = new StringBuilder();

                // Both end inertias are looked up by oid, and each becomes null if the oid does
                // not resolve to an Inertia.
                Inertia orgInertia = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, damper.OriginalInertiaOid) as Inertia;
                Inertia dstInertia = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, damper.DestinationInertiaOid) as Inertia;
                // When the origin inertia is a free end, ir takes the origin and ic the
                // destination; otherwise the roles are swapped. The value printed under each
                // inertia label therefore depends on which end of the damper is free.
                bool isFreeEnd = TvcDataModelHelper.IsFreeEnd(TvcDataModel.Current, damper.OriginalInertiaOid);
                Inertia ir = isFreeEnd ? orgInertia : dstInertia;
                Inertia ic = isFreeEnd ? dstInertia : orgInertia;
                // The type, node numbers and viscous inertia lines need both inertias. If either
                // one is missing, the block starts directly with the non-viscous lines or the
                // magnifier line.
                if (ir != null && ic != null)
                {
                    // The effective inertia is half of ir's moment of inertia plus all of ic's.
                    // For example, ir = 10 and ic = 4 give 10 / 2 + 4 = 9. It is computed for
                    // every damper with both inertias but printed only for viscous ones.
                    var effInertia = ir.MomentOfInertia / 2 + ic.MomentOfInertia;
                    builder.AppendLine("Damper type:".PadRight(35) + damper.Type);
                    builder.AppendLine();
                    builder.AppendLine("Node numbers:".PadRight(35) + damper.InertiaIndexOrg + "-" + damper.InertiaIndexDst);
                    // Viscous dampers print the effective inertia in "F3" and the two member
                    // inertias in "F5".
                    if (damper.Type == DamperStiffnessType.Viscous)
                    {
                        builder.AppendLine("Effective Inertia:".PadRight(35) + tvcUnitSystem.GetFullUnitName(effInertia, "F3"));
                        builder.AppendLine("Inertia ring:".PadRight(35) + tvcUnitSystem.GetFullUnitName(ir.MomentOfInertia, "F5"));
                        builder.AppendLine("Inertia casing:".PadRight(35) + tvcUnitSystem.GetFullUnitName(ic.MomentOfInertia, "F5"));
                    }
                }
                // Non-viscous dampers print each inertia that was found on its own, so a damper
                // with one unresolved end still lists the other.
                if (damper.Type != DamperStiffnessType.Viscous)
                {
                    if (ir != null)
                    {
                        builder.AppendLine("Inertia outer member:".PadRight(35) + tvcUnitSystem.GetFullUnitName(ir.MomentOfInertia, "F5"));
                    }
                    if (ic != null)
                    {
                        builder.AppendLine("Inertia inner member:".PadRight(35) + tvcUnitSystem.GetFullUnitName(ic.MomentOfInertia, "F5"));
                    }
                }

                // Magnifier, damping coefficient and stiffness are written for every damper,
                // whatever its type and whether its inertias were found.
                builder.AppendLine("Dynamic magnifier:".PadRight(35) + damper.DynamicMagnifier.ToString("F3"));
                builder.AppendLine("Damping coefficient:".PadRight(35) + tvcUnitSystem.GetFullUnitName(damper.RelDamping, "F3"));
                builder.AppendLine("Torsional stiffness:".PadRight(35) + tvcUnitSystem.GetFullUnitName(damper.TorsionalStiffness, "E3"));

                resultBlock.Content = builder.ToString();
                content.Add(resultBlock);
            }
            #endregion

            #region Gear
            // The mesh list is read once, outside the gear loop, and is scanned again for each
            // gear.
            var listGear = TvcDataModel.Current.GetElements<Gear>();
            var listMesh = TvcDataModel.Current.GetElements<Mesh>();
            foreach (Gear gear in listGear)
            {
                var resultBlock = new TextResultBlock
                {
                    Title = "GEAR DATA"
                };
                var builder = new StringBuilder();

                builder.AppendLine("Manufacturer:".PadRight(35) + gear.Manufacturer);
                builder.AppendLine("Type:".PadRight(35) + gear.TypeDesignation);
                builder.AppendLine();

                // A gear whose inertia list contains the ends of no mesh gets a block with only
                // its manufacturer and type.
                foreach (Mesh mesh in listMesh)
                {
                    // A mesh is listed under a gear only when both its origin and destination
                    // inertias belong to that gear. A mesh with one end outside the gear is
                    // skipped, and a mesh whose ends belong to two gears appears under both.
                    if (!gear.ListInertiaOid.Contains(mesh.OriginalInertiaOid) || !gear.ListInertiaOid.Contains(mesh.DestinationInertiaOid))
                    {
                        continue;
                    }

                    builder.AppendLine("Mesh index:".PadRight(35) + mesh.Index);
                    builder.AppendLine("Node numbers:".PadRight(35) + mesh.InertiaIndexOrg + "-" + mesh.InertiaIndexDst);
                    builder.AppendLine("RPM ratio:".PadRight(35) + mesh.RpmRatio.ToString("F3"));
                    builder.AppendLine("Ratio reference:".PadRight(35) + mesh.RpmRatioReference);
                    builder.AppendLine();
                }

                resultBlock.Content = builder.ToString();
                content.Add(resultBlock);
            }
            #endregion

            #region ElasticCoupling
            // Both lists are read once; the coupling list is scanned again for each elastic
            // coupling.
            IList<Element> listElasticCoupling = TvcDataModel.Current.GetElements<ElasticCoupling>();
            IList<Element> listCoupling = TvcDataModel.Current.GetElements<Coupling>();
            foreach (ElasticCoupling ec in listElasticCoupling)
            {
                var resultBlock = new TextResultBlock
                {
                    Title = "ELASTIC COUPLING DATA"
                };
                var builder = new StringBuilder();

                builder.AppendLine("Manufacturer:".PadRight(35) + ec.Manufacturer);
                builder.AppendLine("Type:".PadRight(35) + ec.TypeDesignation);
                builder.AppendLine();

                // Uses the same rule as gears: a coupling is listed only when both of its end
                // inertias are in this elastic coupling's inertia list.
                foreach (Coupling coupling in listCoupling)
                {
                    // A coupling is skipped when either end lies outside the elastic coupling.
                    if (!ec.ListInertiaOid.Contains(coupling.OriginalInertiaOid) || !ec.ListInertiaOid.Contains(coupling.DestinationInertiaOid))
                    {
                        continue;
                    }

                    builder.AppendLine("Stiffness index:".PadRight(35) + coupling.Index);
                    builder.AppendLine("Node number:".PadRight(35) + coupling.InertiaIndexOrg + "-" + coupling.InertiaIndexDst);
                    builder.AppendLine("Stiffness type:".PadRight(35) + coupling.Type);
                    builder.AppendLine("Nominal coupling torque:".PadRight(35) + tvcUnitSystem.GetFullUnitName(coupling.NominalCouplingTorque, "F3"));
                    builder.AppendLine("Norminal torsional stiffness:".PadRight(35) + tvcUnitSystem.GetFullUnitName(coupling.NominalStiffness, "E3"));

                    // The coupling type is compared with entries of Utility.CouplingType. Entry
                    // [1] adds the stiffness at MCR torque and at 0, 25, 50, 75 and 100 percent of
                    // T0, entry [2] adds static stiffness, frequency, viscosity and damping type,
                    // and any other type prints only the common lines above.
                    if (coupling.Type == Utility.CouplingType[1])
                    {
                        builder.AppendLine("Torsional stiffness at MCR torque".PadRight(35) + tvcUnitSystem.GetFullUnitName(coupling.McrStiffness, "E3"));
                        builder.AppendLine("Torsional stiffness at 0% of T0:".PadRight(35) + tvcUnitSystem.GetFullUnitName(coupling.StiffnessAt0Torque, "E3"));
                        builder.AppendLine("Torsional stiffness at 25% of T0:".PadRight(35) + tvcUnitSystem.GetFullUnitName(coupling.StiffnessAt25Torque, "E3"));
                        builder.AppendLine("Torsional stiffness at 50% of T0:".PadRight(35) + tvcUnitSystem.GetFullUnitName(coupling.StiffnessAt50Torque, "E3"));
                        builder.AppendLine("Torsional stiffness at 75% of T0:".PadRight(35) + tvcUnitSystem.GetFullUnitName(coupling.StiffnessAt75Torque, "E3"));
                        builder.AppendLine("Torsional stiffness at 100% of T0:".PadRight(35) + tvcUnitSystem.GetFullUnitName(coupling.StiffnessAt100Torque, "E3"));
                    }
                    else if (coupling.Type == Utility.CouplingType[2])
                    {
                        builder.AppendLine("Static Stiffness:".PadRight(35) + tvcUnitSystem.GetFullUnitName(coupling.StaticStiffness, "E3"));
                        builder.AppendLine("Characteristic Frequency:".PadRight(35) + tvcUnitSystem.GetFullUnitName(coupling.CharacteristicFrequency, "F3"));
                        builder.AppendLine("Oil Viscosity:".PadRight(35) + tvcUnitSystem.GetFullUnitName(coupling.OilViscosity, "F3"));
                        builder.AppendLine("Damping type:".PadRight(35) + coupling.DampingType);
                        // The oil supply type is shown only for the damping type at index 0, and
                        // the design type only when, in addition, the supply type is entry [1].
                        if (coupling.DampingType == Utility.CouplingDampingType[0])
                        {
                            builder.AppendLine("Oil Supply Type:".PadRight(35) + coupling.OilSupplyType);
                            if (coupling.OilSupplyType == Utility.CouplingOilSupplyType[1])
                            {
                                builder.AppendLine("Design Type:".PadRight(35) + coupling.DesignType);
                            }
                        }
                    }

                    // A blank line separates consecutive couplings inside the same block.
                    builder.AppendLine();
                }
                resultBlock.Content = builder.ToString();
                content.Add(resultBlock);
            }
            #endregion

            #region Propeller
            // Adds one "PROPELLER DATA" block for each propeller. Which optional lines appear is
            // decided by the Utility checks on the propeller.
            foreach (Propeller propeller in TvcDataModel.Current.GetElements<Propeller>())
            {
                var resultBlock = new TextResultBlock
                {
                    Title = "PROPELLER DATA"
                };
                var builder = new StringBuilder();

                builder.AppendLine("Index:".PadRight(35) + "#" + propeller.Index);
                builder.AppendLine("Manufacturer:".PadRight(35) + propeller.Manufacturer);
                builder.AppendLine("Type:".PadRight(35) + propeller.TypeDesignation);
                builder.AppendLine();

                builder.AppendLine("Ice class notation:".PadRight(35) + propeller.IceClass);
                // The icebreaker flag is shown only for a polar ice class, and the bollard speed
                // only when IsIceClass holds.
                if (Utility.IsPolarIceClass(propeller))
                {
                    string iceBreakerString = propeller.IsIcebreaker ? "Yes" : "No";
                    builder.AppendLine("Icebreaker:".PadRight(35) + iceBreakerString);
                }
                builder.AppendLine();

                builder.AppendLine("MCR Power:".PadRight(35) + tvcUnitSystem.GetFullUnitName(propeller.PowerMCR, "F1"));
                builder.AppendLine("MCR Speed:".PadRight(35) + tvcUnitSystem.GetFullUnitName(propeller.SpeedMCR, "F1"));
                if (Utility.IsIceClass(propeller))
                {
                    builder.AppendLine("Bollard Speed:".PadRight(35) + tvcUnitSystem.GetFullUnitName(propeller.SpeedBollardCondition, "F1"));
                }
                // Boolean flags are printed as "Yes" or "No" rather than as True or False.
                string ductedPropelleDeclStr = propeller.Ducted ? "Yes" : "No";
                builder.AppendLine("Ducted propeller:".PadRight(35) + ductedPropelleDeclStr);
                builder.AppendLine("Pitch type:".PadRight(35) + propeller.Type);
                builder.AppendLine("Number of propeller blades:".PadRight(35) + propeller.BladeNumber);
                // The damping description starts with the damping model name. The checks run in
                // order, and the first one that matches adds its parameter in brackets; a
                // propeller that matches none gets only the model name.
                string dampingMethodDescription;
                if (Utility.IsManual(propeller))
                {
                    // The percent value is stored as a fraction and multiplied by 100. For
                    // example, 0.25 with magnifier 4 prints "(25% / Dynamic magnifier 4.00)".
                    dampingMethodDescription = propeller.DampingModel + " (" +
                                               (propeller.DynamicMagnifierPercent * 100).ToString("F0") +
                                               "% / Dynamic magnifier " + propeller.DynamicMagnifier.ToString("F2") + ")";
                }
                else if (Utility.IsArcher(propeller))
                {
                    dampingMethodDescription = propeller.DampingModel + " (Archer number " + propeller.ArcherNumber.ToString("F1") + ")";
                }
                else if (Utility.IsFrahm(propeller))
                {
                    dampingMethodDescription = propeller.DampingModel + " (Frahm number " + propeller.FrahmNumber.ToString("F1") + ")";
                }
                else if (Utility.IsVariable(propeller))
                {
                    dampingMethodDescription = propeller.DampingModel + " (Knuckle point " + propeller.KnucklePoint.ToString("F2") + ")";
                }
                else
                {
                    dampingMethodDescription = propeller.DampingModel;
                }
                builder.AppendLine("Damping method:".PadRight(35) + dampingMethodDescription);
                builder.AppendLine();
                builder.AppendLine("Boss diameter:".PadRight(35) + tvcUnitSystem.GetFullUnitName(propeller.DiameterBoss, "F1"));
                builder.AppendLine("Blade diameter:".PadRight(35) + tvcUnitSystem.GetFullUnitName(propeller.DiameterPropeller, "F1"));
                builder.AppendLine("Pitch ratio:".PadRight(35) + propeller.PitchRatio.ToString("F3"));
                builder.AppendLine("Expanded area ratio (Ae/Ao):".PadRight(35) + propeller.ExpandedAreaRatio.ToString("F3"));
                builder.AppendLine();
                // The inertia and excitation lines pad their labels to 55 characters because
                // several of these labels are longer than 35.
                builder.AppendLine(("Inertia, in air (@MCR):").PadRight(55) + tvcUnitSystem.GetFullUnitName(propeller.InertiaInAir, "E3"));
                builder.AppendLine(("Inertia, entrained water (@MCR):").PadRight(55) + tvcUnitSystem.GetFullUnitName(propeller.InertiaOfEntrainedWater, "E3"));
                // The zero-pitch entrained-water inertia is written only for controllable-pitch
                // propellers.
                if (Utility.IsControllablePitch(propeller))
                {
                    builder.AppendLine(("Inertia, entrained water 0 Pitch (@MCR):").PadRight(55) + tvcUnitSystem.GetFullUnitName(propeller.InertiaOfEntrainedWater0Pitch, "E3"));
                }
                builder.AppendLine();
                // Torque amplitudes are stored as fractions of shaft torque. For example, 0.035 is
                // printed as "3.5%".
                builder.AppendLine("Propeller excitation in % of shaft torque (Nm):".PadRight(55) + (propeller.FirstOrderTorqueAmplitude * 100).ToString("F1") + "%");
                builder.AppendLine("Propeller excitation (*2) in % of shaft torque (Nm):".PadRight(55) + (propeller.SecondOrderTorqueAmplitude * 100).ToString("F1") + "%");
                resultBlock.Content = builder.ToString();
                content.Add(resultBlock);
            }
            #endregion

            #region TIME DOMAIN CALCULATION
            // The time-domain section reads the current load case and the motor and engine lists
            // once, for use in the condition and in the loops below.
            LoadCase currentLoadCase = Result.GetCurrentLoadcase(context);
            IList<Element> listEletricMotor = TvcDataModel.Current.GetElements<ElectricMotor>();
            IList<Element> listEngine = TvcDataModel.Current.GetElements<DieselEngine>();
            // The block is added only when the solver command was time-domain-only and the current
            // load case records a successful time-domain calculation. Because of the &&, the load
            // case flag is read only when the command code matches.
            if (TvcDataModel.Current.SolverCommCode == CommandCode.TimeDomainCalOnly && currentLoadCase.IsTimeDomainCalculationSucceed)
            {
                var resultBlock = new TextResultBlock
                {
                    Title = "TIME DOMAIN CALCULATION RELATED DATA"
                };
                var builder = new StringBuilder();

                // For each motor, prints its name and torque curve method and, depending on the
                // method, either the curve table or the knuckle point.
                foreach (var item in listEletricMotor)
                {
                    var motor = item as ElectricMotor;
                    if (motor != null)
                    {
                        builder.AppendLine("Electric motor name:".PadRight(35) + motor.Name);
                        builder.AppendLine(String.Format("Torque curve method:".PadRight(35) + motor.TorqueCurveMethod));
                        // With method entry [1], the torque capacity curve is printed as a
                        // two-column table of speed ratios and torque ratios.
                        if (motor.TorqueCurveMethod == Utility.ElectricMotorTorqueCurveMethod[1])
                        {
                            builder.AppendLine(String.Format("Torque capacity curve of {0}:", motor.Description));
                            builder.AppendLine("Speed ratios   Torque ratios:");
                            // Row i pairs the i-th speed ratio with the i-th torque ratio, and the
                            // row count comes from the speed-ratio list. Each value is padded to
                            // 15 characters to sit under the header, whose first column "Speed
                            // ratios" plus three spaces is also 15 characters.
                            for (var speedRatiosCount = 0; speedRatiosCount < motor.TorqueCurveSpeedRatios.Count; speedRatiosCount++)
                            {
                                builder.AppendLine(motor.TorqueCurveSpeedRatios[speedRatiosCount].ToString().PadRight(15) + motor.TorqueCurveTorqueRatios[speedRatiosCount].ToString().PadRight(15));
                            }
                        }
                        // With method entry [0], only the knuckle point is printed.
                        if (motor.TorqueCurveMethod == Utility.ElectricMotorTorqueCurveMethod[0])
                        {
                            builder.AppendLine("KnucklePoint:".PadRight(35) + motor.KnucklePoint);
                        }
                    }
                    builder.AppendLine();
                }

                // Every diesel engine prints its torque curve table in the same two-column layout,
                // read through the base element's torque-curve lists.
                foreach (var item in listEngine)
                {
                    builder.AppendLine(String.Format("Torque capacity curve of {0}:", item.Name));
                    builder.AppendLine("Speed ratios   Torque ratios:");
                    // Uses the same index pairing and 15-character columns as the motor table.
                    for (var speedRatiosCount = 0; speedRatiosCount < item.TorqueCurveSpeedRatios.Count; speedRatiosCount++)
                    {
                        builder.AppendLine(item.TorqueCurveSpeedRatios[speedRatiosCount].ToString().PadRight(15) + item.TorqueCurveTorqueRatios[speedRatiosCount].ToString().PadRight(15));
                    }
                    builder.AppendLine();
                }
                // The filter section lists the time constants of every motor, of every inertia
                // flagged as a speed signal reference mass, and of the first propeller.
                builder.AppendLine("FILTER TIME CONSTANT(S):");
                foreach (var item in listEletricMotor)
                {
                    var motor = item as ElectricMotor;
                    builder.AppendLine("Electric motor name:".PadRight(35) + motor.Name);
                    builder.AppendLine("Filter time constant:".PadRight(35) + motor.FilterTimeConstant);
                    builder.AppendLine();
                }
                // Only inertias with IsSpeedSignalRefMass set are listed; all other inertias add
                // nothing here.
                foreach (Inertia item in TvcDataModel.Current.GetElements<Inertia>())
                {
                    if (item.IsSpeedSignalRefMass)
                    {
                        builder.AppendLine("Speed signal ref mass:".PadRight(35) + item.Name);
                        builder.AppendLine("Filter time constant:".PadRight(35) + item.FilterTimeConstant);
                        builder.AppendLine();
                    }
                }
                // Only the first element returned for Propeller is reported in the filter section.
                var propeller = (TvcDataModel.Current.GetElements<Propeller>()[0]) as Propeller;
                builder.AppendLine("Propeller name:".PadRight(35) + propeller.Name);
                builder.AppendLine("Filter time constant:".PadRight(35) + propeller.FilterTimeConstant);
                builder.AppendLine();

                // The digital section, heading included, is written only when the model has at
                // least one electric motor, whereas the filter heading above is always written.
                if(listEletricMotor.Count != 0)
                {
                    builder.AppendLine("DIGITAL TIME CONSTANT(S):");
                    foreach (var item in listEletricMotor)
                    {
                        var motor = item as ElectricMotor;
                        builder.AppendLine("Electric motor name:".PadRight(35) + motor.Name);
                        builder.AppendLine("Digital control constant:".PadRight(35) + motor.DigitalControlConstant);
                        builder.AppendLine();
                    }
                }
                resultBlock.Content = builder.ToString();
                content.Add(resultBlock);
            }
            #endregion
            return content;
        }

        /// <summary>
        /// The result is visible only when the base context exists and marks both a free analysis
        /// and a text result; otherwise it returns false, including when the context is null.
        /// </summary>
        public override bool IsResultVisiable()
        {
            // A null context is tested first so the two flags below are never read from a missing
            // context.
            if (Context == null)
            {
                return false;
            }

            // Both flags must be set; either one alone leaves the result hidden.
            if (Context.IsFreeAnalysis && Context.IsTextResult)
            {
                return true;
            }

            return false;
        }
        /// <summary>
        /// Reports that no shaft has to be chosen for this result, since the report covers all
        /// elements of the model.
        /// </summary>
        public override ResultNeedContextEnum NeedShaft
        {
            get
            {
                return ResultNeedContextEnum.No;
            }
        }

        /// <summary>
        /// Reports that no speed has to be chosen either, since the text lists input data rather
        /// than values at a given speed.
        /// </summary>
        public override ResultNeedContextEnum NeedSpeed
        {
            get
            {
                return ResultNeedContextEnum.No;
            }
        }
        #endregion
    }
}
