/*
 * Groups inertias into one elastic coupling component and writes that component's couplings as
 * text parameter lines. The coupling list is rebuilt on every read by scanning all stiffness
 * elements of the current model and keeping the Coupling elements whose two end inertias both
 * belong to this component. Add first stages an inertia in the shared
 * TvcDataModelHelper.ScriptElements dictionary, keyed by this component. It rejects the inertia if
 * a non-coupling stiffness links it to an inertia already staged there, and otherwise moves every
 * staged inertia that is not yet in the component into it through the base Add. GetParameterLine
 * writes only to componentPart and leaves the inertia and stiffness builders as they are.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using GALDALOR.Brix.Units;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Common.Unit;

namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    [System.Serializable]
    [TypeConverter(typeof(ComponentTypeConverter))]
    public class ElasticCoupling : BaseComponent
    {
        /// <summary>
        /// Computed on each access, so it reflects the model as it stands when read and returns a
        /// new list every time.
        /// </summary>
        private List<Coupling> ListCoupling
        {
            get
            {
                var listCoupling = new List<Coupling>();
                foreach (Stiffness stiffness in TvcDataModel.Current.GetElements<Stiffness>())
                {
                    var originalInertia = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, stiffness.OriginalInertiaOid) as Inertia;
                    var destinationInertia = TvcDataModelHelper.FindElementByGuid(TvcDataModel.Current, stiffness.DestinationInertiaOid) as Inertia;
                    // A coupling is kept only when both of its end inertias are in this component,
                    // so a coupling that leads out of the group is left out.
                    if (this.Contains(originalInertia) && this.Contains(destinationInertia) && stiffness is Coupling)
                    {
                        Coupling coupling = stiffness as Coupling;
                        listCoupling.Add(coupling);
                    }
                }
                return listCoupling;
            }
        }

        /// <summary>
        /// For each coupling this writes a header line, made of a keyword padded to 20 characters
        /// and the coupling index, followed by one data line of values. Index columns are padded to
        /// the length of this component's Index plus 3; for example, Index 7 gives width 4, so
        /// coupling index 12 becomes "12" and two spaces.
        /// </summary>
        public override void GetParameterLine(StringBuilder inertiaPart, StringBuilder stiffnessPart, StringBuilder componentPart)
        {
            foreach (var coupling in ListCoupling)
            {
                // The first CouplingType entry selects the linear form, whose data line holds the
                // nominal torque in N·m and the nominal stiffness in N·m/rad.
                if (coupling.Type == Utility.CouplingType[0])
                {
                    componentPart.AppendLine("LINEARCOUPLING".PadRight(20) + coupling.Index.ToString().PadRight(Index.ToString().Length + 3));
                    componentPart.Append(coupling.Index.ToString().PadRight(Index.ToString().Length + 3));
                    // Values use three decimals in US culture, and each pads to its own length
                    // plus 3, so every value is followed by exactly three spaces; a torque of 1500
                    // N·m becomes "1500.000" and three spaces.
                    componentPart.Append(coupling.NominalCouplingTorque.ConvertTo(MomentOfForce.NewtonMeter).ToString("F3", Utility.UsCulture).PadRight(coupling.NominalCouplingTorque.ConvertTo(MomentOfForce.NewtonMeter).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(coupling.NominalStiffness.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).PadRight(coupling.NominalStiffness.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.AppendLine();
                }
                else if (coupling.Type == Utility.CouplingType[1])
                {
                    // The second CouplingType entry selects the progressive form: the torque, then
                    // the five stiffness values in the order 0, 25, 50, 75 and 100.
                    componentPart.AppendLine("PROGRESSIVECOUPLING".PadRight(20) + coupling.Index.ToString().PadRight(Index.ToString().Length + 3));
                    componentPart.Append(coupling.Index.ToString().PadRight(Index.ToString().Length + 3));
                    componentPart.Append(coupling.NominalCouplingTorque.ConvertTo(MomentOfForce.NewtonMeter).ToString("F3", Utility.UsCulture).PadRight(coupling.NominalCouplingTorque.ConvertTo(MomentOfForce.NewtonMeter).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(coupling.StiffnessAt0Torque.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).PadRight(coupling.StiffnessAt0Torque.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(coupling.StiffnessAt25Torque.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).PadRight(coupling.StiffnessAt25Torque.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(coupling.StiffnessAt50Torque.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).PadRight(coupling.StiffnessAt50Torque.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(coupling.StiffnessAt75Torque.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).PadRight(coupling.StiffnessAt75Torque.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(coupling.StiffnessAt100Torque.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).PadRight(coupling.StiffnessAt100Torque.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.AppendLine();
                }
                else
                {
                    // Any Type that matches neither of the first two entries falls here: the
                    // torque, static stiffness, characteristic frequency in rad/s and oil
                    // viscosity in mm²/s.
                    componentPart.AppendLine("GEISLINGERCOUPLING".PadRight(20) + coupling.Index.ToString().PadRight(Index.ToString().Length + 3));
                    componentPart.Append(coupling.Index.ToString().PadRight(Index.ToString().Length + 3));
                    componentPart.Append(coupling.NominalCouplingTorque.ConvertTo(MomentOfForce.NewtonMeter).ToString("F3", Utility.UsCulture).PadRight(coupling.NominalCouplingTorque.ConvertTo(MomentOfForce.NewtonMeter).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(coupling.StaticStiffness.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).PadRight(coupling.StaticStiffness.ConvertTo(RotationalStiffness.NewtonMeterPerRadian).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(coupling.CharacteristicFrequency.ConvertTo(AngularVelocity.RadianPerSecond).ToString("F3", Utility.UsCulture).PadRight(coupling.CharacteristicFrequency.ConvertTo(AngularVelocity.RadianPerSecond).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.Append(coupling.OilViscosity.ConvertTo(Viscosity.MillimeterSquaredPerSecond).ToString("F3", Utility.UsCulture).PadRight(coupling.OilViscosity.ConvertTo(Viscosity.MillimeterSquaredPerSecond).ToString("F3", Utility.UsCulture).Length + 3));
                    componentPart.AppendLine();
                    // With the first damping type, a GEISLINGERDAMPING line is followed by an oil
                    // supply line. A design line (MULTISPRING for the first design type, otherwise
                    // DUALSPRING) is written only when the supply is not the first, pressurized
                    // type. Any other damping type writes only GENERALDAMPING.
                    if (coupling.DampingType == Utility.CouplingDampingType[0])
                    {
                        componentPart.AppendLine("GeislingerDamping".ToUpper().PadRight(20));
                        if (coupling.OilSupplyType == Utility.CouplingOilSupplyType[0])
                        {
                            componentPart.AppendLine("WithPressurized".ToUpper().PadRight(20));
                        }
                        else
                        {
                            componentPart.AppendLine("WithoutPressurized".ToUpper().PadRight(20));
                            componentPart.AppendLine(coupling.DesignType == Utility.CouplingDesignType[0] ? "MultiSpring".ToUpper().PadRight(20) : "DualSpring".ToUpper().PadRight(20));
                        }
                    }
                    else
                    {
                        componentPart.AppendLine("GeneralDamping".ToUpper().PadRight(20));
                    }
                }
            }
        }

        /// <summary>
        /// Staging survives across calls, so each call checks the new inertia against everything
        /// staged earlier for this component.
        /// </summary>
        public virtual void Add(Inertia inertia)
        {
            // Only an object of exactly type Inertia is accepted, so subclasses are rejected, as
            // is an inertia the helper reports as already grouped.
            if (inertia.GetType() != typeof(Inertia) || TvcDataModelHelper.IsInertiaGrouped<BaseComponent>(TvcDataModel.Current, inertia))
            {
                throw new NmcpException(string.Format("{0} can not be added to {1}", inertia.Name, ScriptableName));
            }
            // The shared dictionary is created on first use and holds the staged lists of all
            // components.
            if (TvcDataModelHelper.ScriptElements == null)
            {
                TvcDataModelHelper.ScriptElements = new Dictionary<BaseComponent, IList<Inertia>>();
            }
            if (!TvcDataModelHelper.ScriptElements.Keys.Contains(this))
            {
                TvcDataModelHelper.ScriptElements.Add(this, new List<Inertia>());
            }
            // Adding the same inertia twice does not stage it twice.
            if (!TvcDataModelHelper.ScriptElements[this].Contains(inertia))
            {
                TvcDataModelHelper.ScriptElements[this].Add(inertia);
            }

            // The inertia is already recorded in ScriptElements before this check. If the check
            // throws, it is taken out of the pending list and is not added to the component.
            var connectedInertiaList = TvcDataModelHelper.FindAllConnectedInertia(TvcDataModel.Current, inertia);
            foreach (var item in connectedInertiaList)
            {
                // Only links to inertias already staged here are checked. No stiffness or a
                // Coupling between them passes; staging A and then B joined to A by a plain
                // stiffness makes B throw.
                if (TvcDataModelHelper.ScriptElements[this].Contains(item))
                {
                    var stiffness = TvcDataModelHelper.FindStiffnessBetweenInertias(TvcDataModel.Current, inertia.Oid, item.Oid);
                    if (stiffness != null && !(stiffness is Coupling))
                    {
                        TvcDataModelHelper.ScriptElements[this].Remove(inertia);
                        throw new NmcpException(string.Format("{0} can not be added to {1}", inertia.Name, ScriptableName));
                    }
                }
            }

            // Inertias staged earlier but not yet in the component are added here as well, and the
            // staged list is kept afterwards.
            foreach (var i in TvcDataModelHelper.ScriptElements[this])
            {
                if (!this.Contains(i))
                {
                    base.Add(i);
                }
            }
        }
    }
}
