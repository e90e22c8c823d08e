/*
 * Property grid for shaft-alignment model objects that routes edits through the controller and
 * adjusts what it shows. Each value change goes to SaController.ChangeProperty for the single
 * selected scriptable object or for all selected ones, with errors shown in a warning box. Before
 * each refresh the grid recomputes the browsable flag of a few Bearing and ShrinkFit properties
 * from the object's current values, and sets each selected shaft's total mass from the selection.
 * Up and Down keys move between sibling rows and on to the next category. Edits are forwarded only
 * once Controller is set.
 */
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.ShaftAlignment.Win.Controller;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace GALDALOR.NMCP.ShaftAlignment.Win.Controls
{
    internal class SaPropertyGrid : PropertyGrid
    {
        #region Constructor and initial settings
        internal SaPropertyGrid()
        {
            // Subscribed once in the constructor; the handler returns at once while Controller is
            // null.
            this.PropertyValueChanged
                += new System.Windows.Forms.PropertyValueChangedEventHandler(PropertyValueChangedHandler);
        }
        #endregion

        #region Public Method

        /// <summary>
        /// Shows or hides certain properties by writing the private "browsable" field of their
        /// existing BrowsableAttribute through reflection. Only properties that already carry the
        /// attribute are considered, and only the listed names on Bearing or ShrinkFit change;
        /// bHandle is reset for each property so all other properties keep their flag.
        /// </summary>
        private void SetBrowsableProperties(Object selectedObject)
        {
            if (selectedObject != null)
            {
                Type t = selectedObject.GetType();

                PropertyDescriptorCollection props = TypeDescriptor.GetProperties(t);

                Boolean groupBrowsable = true;
                Boolean bHandle = false;
                foreach (PropertyDescriptor prop in props)
                {
                    BrowsableAttribute attribute = prop.Attributes[typeof(BrowsableAttribute)] as BrowsableAttribute;

                    if (attribute != null)
                    {
                        bHandle = false;
                        System.Reflection.FieldInfo fi = attribute.GetType().GetField("browsable", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                        // For these Bearing properties the flag follows the bearing's Group: shown
                        // when Group is above zero, hidden at zero or below.
                        if (selectedObject.GetType() == typeof(Bearing))
                        {
                            if ((prop.Name == "SupportPosition")
                                || (prop.Name == "StiffnessWhirling") || (prop.Name == "SeprateWhirlingStiffness")
                                || (prop.Name == "OilType") || (prop.Name == "ViscosityParameter") || (prop.Name == "KinematicViscosity"))
                            {
                                Bearing bl = selectedObject as Bearing;
                                if (bl != null)
                                {
                                    groupBrowsable = bl.Group > 0;
                                    bHandle = true;
                                }
                            }
                        }

                        #region Chamfering Length
                        // ChamferingLength is shown on the bearing with Index 1, or on any bearing
                        // whose Group is positive and equals the Group of the model's first
                        // bearing. Example: a first bearing in group 2 makes it visible on every
                        // group-2 bearing; if that group is 0, only Index 1 shows it. Without a
                        // DataModel the group stays 0.
                        if (selectedObject.GetType() == typeof(Bearing)
                            && (prop.Name == "ChamferingLength"))
                        {
                            Bearing bl = selectedObject as Bearing;
                            if (bl != null)
                            {
                                DataModel dm = bl.DataModel;
                                int group = 0;
                                if (dm != null)
                                {
                                    group = dm.Bearings[0].Group;
                                }
                                groupBrowsable = bl.Index == 1 || (group > 0 && group == bl.Group);
                                bHandle = true;
                            }
                        }

                        #endregion

                        #region ContainSpacerRing
                        // ContainSpacerRing appears only when the fit's length exceeds aft plus
                        // forward length by more than 0.000001. Example: length 1.0 with aft 0.4
                        // and forward 0.5 leaves 0.1 and shows it; aft 0.4 and forward 0.6 leaves
                        // 0 and hides it.
                        if (selectedObject.GetType() == typeof(ShrinkFit) && (prop.Name == "ContainSpacerRing"))
                        {
                            ShrinkFit sft = selectedObject as ShrinkFit;
                            if(sft != null)
                            {
                                groupBrowsable = sft.Length.Amount - (sft.AftLength.Amount + sft.ForwardLength.Amount) > 0.000001;
                                bHandle = true;
                            }
                        }
                        #endregion
                        if (bHandle)
                        {
                            // If the field is not found on the attribute type, the flag is left as
                            // it was.
                            if (fi != null)
                            {
                                //override readonly
                                fi.SetValue(attribute,
                                    groupBrowsable,
                                    System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance, null, null);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Only Up and Down on leaf rows are taken over; rows with children and all other keys go
        /// to the base handling.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            bool handled = false;
            if (keyData == Keys.Down && SelectedGridItem != null)
            {
                if(SelectedGridItem.GridItems.Count == 0)
                {
                    // Finds the selected row among its siblings and moves to the next one, then
                    // sends a Tab keystroke and waits for it to be processed.
                    for (var i = 0; i < SelectedGridItem.Parent.GridItems.Count; i++)
                    {
                        if (SelectedGridItem.Parent.GridItems[i] == SelectedGridItem && i + 1 < SelectedGridItem.Parent.GridItems.Count)
                        {
                            SelectedGridItem = SelectedGridItem.Parent.GridItems[i + 1];
                            handled = true;
                            SendKeys.SendWait("{tab}");
                            break;
                        }
                    }
                    // On the last row of a group, selection jumps to the item after the parent
                    // among the grandparent's children; on the final group nothing moves and the
                    // base class handles the key.
                    if (!handled)
                    {
                        if (SelectedGridItem.Parent.GridItems.Count != 0 && SelectedGridItem.Parent.Parent != null)
                        {
                            for (var i = 0; i < SelectedGridItem.Parent.Parent.GridItems.Count; i++)
                            {
                                if (SelectedGridItem.Parent.Parent.GridItems[i] == SelectedGridItem.Parent && i + 1 < SelectedGridItem.Parent.Parent.GridItems.Count)
                                {
                                    SelectedGridItem = SelectedGridItem.Parent.Parent.GridItems[i + 1];
                                    handled = true;
                                    break;
                                }
                            }

                        }
                    }
                }

            }
            else if (keyData == Keys.Up && SelectedGridItem != null)
            {
                if (SelectedGridItem.GridItems.Count == 0)
                {
                    // Moves to the previous sibling and sends Tab, as Down does.
                    for (var i = SelectedGridItem.Parent.GridItems.Count - 1; i >= 0; i--)
                    {
                        if (SelectedGridItem.Parent.GridItems[i] == SelectedGridItem && i - 1 >= 0)
                        {
                            SelectedGridItem = SelectedGridItem.Parent.GridItems[i - 1];
                            handled = true;
                            SendKeys.SendWait("{tab}");
                            break;
                        }
                    }
                    // On the first row of a group, selection goes to the parent row instead.
                    if (!handled)
                    {
                        if (SelectedGridItem.Parent.GridItems.Count != 0)
                        {
                            SelectedGridItem = SelectedGridItem.Parent;
                            handled = true;
                        }
                    }
                }
            }

            // Returning true marks the key as consumed so the base grid does not also move the
            // selection.
            if (handled)
            {
                return true;
            }
            return base.ProcessCmdKey(ref m, keyData);
        }

        private void PropertyValueChangedHandler(Object s,
            PropertyValueChangedEventArgs e)
        {
            if (Controller == null) return;

            string name = string.Empty;
            // When the edited row sits under a reference-type value that is not itself a
            // scriptable object, such as an expanded nested object, the parent row's label is
            // passed as the extra name argument; otherwise it stays empty.
            if (!(e.ChangedItem.Parent.Value is IScriptableObject))
            {
                GridItem gi = e.ChangedItem.Parent;
                if (gi.Value != null && !gi.Value.GetType().IsValueType)
                {
                    name = gi.Label;
                }
            }

            if (SelectedObjects.Length == 1)
            {
                //e.ChangedItem is the actual grid item that changed, and 
                //e.ChangedItem.PropertyDescriptor.Name is the name of the property
                //that changed.

                //e.ChangedItem.Value is the new value.
                string s1 = e.ChangedItem.PropertyDescriptor == null ? e.ChangedItem.Label : e.ChangedItem.PropertyDescriptor.Name;
                // The property name comes from the row's descriptor when it has one and from the
                // row label otherwise.
                try
                {
                    Controller.ChangeProperty(SelectedObject as IScriptableObject,
                        s1,
                        e.ChangedItem.Value,
                        name, true);
                }
                catch (Exception ex)
                {
                    // Shows the inner exception's message when there is one, else the outer
                    // message; the edit is not retried.
                    MessageBox.Show(
                   ex.InnerException != null ? ex.InnerException.Message : ex.Message,
                   "Properties Window",
                   MessageBoxButtons.OK,
                   MessageBoxIcon.Warning);
                }
            }
            else if (SelectedObjects.Length > 1)
            {
                string s1 = e.ChangedItem.PropertyDescriptor == null ? e.ChangedItem.Label : e.ChangedItem.PropertyDescriptor.Name;

                // Selected objects that are not IScriptableObject are dropped, so the change goes
                // only to the scriptable ones.
                List<IScriptableObject> sop = (from IScriptableObject obj in SelectedObjects.OfType<IScriptableObject>() select obj).ToList();
                try
                {
                    Controller.ChangeProperty(sop,
                        s1,
                        e.ChangedItem.Value,
                        name, true);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(
                   ex.InnerException != null ? ex.InnerException.Message : ex.Message,
                   "Properties Window",
                   MessageBoxButtons.OK,
                   MessageBoxIcon.Warning);
                }
            }
        }

        #endregion
        /// <summary>
        /// Updates browsable properties and total shaft masses before refreshing the grid
        /// </summary>
        public override void Refresh()
        {
            // Single selection: browsable flags are recomputed for it, and a shaft's total equals
            // its own calculated mass.
            if (SelectedObjects.Length == 1)
            {
                SetBrowsableProperties(this.SelectedObject);
                if (this.SelectedObjects[0] is Shaft)
                {
                    Shaft sh = this.SelectedObjects[0] as Shaft;
                    sh.MassCalculatedTotal.Amount = sh.MassCalculated.Amount;
                }
            }
            // Multiple selection: the calculated masses of all selected shafts are summed and that
            // sum is written to each. Example: shafts of 120 and 80 both show 200. Non-shaft
            // objects are skipped, and browsable flags are not recomputed here.
            if (SelectedObjects.Length > 1)
            {
                double amount = 0.0;
                foreach (object sobject in SelectedObjects)
                {
                    if (sobject is Shaft)
                    {
                        Shaft sh = sobject as Shaft;
                        amount += sh.MassCalculated.Amount;
                    }
                }
                foreach (object sobject in SelectedObjects)
                {
                    if (sobject is Shaft)
                    {
                        (sobject as Shaft).MassCalculatedTotal.Amount = amount;
                    }
                }
            }
            // The base refresh comes last so the grid shows the updated flags and totals.
            base.Refresh();
        }

        /// <summary>
        /// ProjectController
        /// </summary>
        internal SaController Controller { get; set; }
    }
}
