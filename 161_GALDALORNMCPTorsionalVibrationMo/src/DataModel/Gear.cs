/*
 * Gathers plain Inertia objects into a gear component and keeps a running list of the inertias
 * picked for each component in TvcDataModelHelper.ScriptElements, a static dictionary that all
 * components share. Add first refuses unsuitable inertias and records the new one. It then checks
 * the stiffness between that inertia and each connected inertia already recorded for this gear.
 * Finally it copies every recorded inertia that the component does not yet hold into it through
 * BaseComponent.Add.
 */
namespace GALDALOR.NMCP.TorsionalVibration.Model.DataModel
{
    using GALDALOR.NMCP.Common.Core;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Runtime.CompilerServices;

    [TypeConverter(typeof(ComponentTypeConverter))]
    public class Gear : BaseComponent
    {
        public virtual void Add(Inertia inertia)
        {
            // Only an object whose runtime type is exactly Inertia can pass: any subclass is
            // refused at once, and a plain Inertia is refused when the current model already
            // reports it as grouped.
            if (((inertia.GetType() == typeof(Inertia)) && TvcDataModelHelper.IsInertiaGrouped<BaseComponent>(TvcDataModel.Current, inertia)) || (inertia.GetType() != typeof(Inertia)))
            {
                throw new NmcpException(string.Format("{0} can not be added to {1}", inertia.Name, this.ScriptableName));
            }
            // The dictionary is created on first use and keeps its entries between calls, so
            // repeated adds for one gear build up a single list in which an inertia appears once.
            if (TvcDataModelHelper.ScriptElements == null)
            {
                TvcDataModelHelper.ScriptElements = new Dictionary<BaseComponent, IList<Inertia>>();
            }
            if (!TvcDataModelHelper.ScriptElements.Keys.Contains<BaseComponent>(this))
            {
                TvcDataModelHelper.ScriptElements.Add(this, new List<Inertia>());
            }
            if (!TvcDataModelHelper.ScriptElements[this].Contains<Inertia>(inertia))
            {
                TvcDataModelHelper.ScriptElements[this].Add(inertia);
            }
            IList<Inertia> list = TvcDataModelHelper.FindAllConnectedInertia(TvcDataModel.Current, inertia);
            // A connected inertia already collected for this gear must be joined by a plain
            // Stiffness or a Mesh; any other stiffness subtype rejects the add and takes the
            // inertia out of ScriptElements again.
            foreach (Inertia inertia2 in list)
            {
                if (!TvcDataModelHelper.ScriptElements[this].Contains(inertia2))
                {
                    continue;
                }
                Stiffness stiffness = TvcDataModelHelper.FindStiffnessBetweenInertias(TvcDataModel.Current, inertia.Oid, inertia2.Oid);
                if (((stiffness != null) && (stiffness.GetType() != typeof(Stiffness))) && (stiffness as Mesh == null))
                {
                    // Taking the inertia out before throwing stops a later Add on this gear from
                    // copying the refused inertia in.
                    TvcDataModelHelper.ScriptElements[this].Remove(inertia);
                    throw new NmcpException(string.Format("{0} can not be added to {1}", inertia.Name, this.ScriptableName));
                }
            }
            foreach (Inertia inertia3 in TvcDataModelHelper.ScriptElements[this])
            {
                if (!this.Contains(inertia3))
                {
                    // Calling base.Add goes straight to BaseComponent's implementation, so these
                    // checks do not run again for each copied inertia.
                    base.Add(inertia3);
                }
            }
        }
    }
}
