/*
 * Filters the Actipro property grid and moves selection and keyboard focus inside it. Filter hides
 * the "Misc" category whenever the filter is enabled, and hides the "Moment factors" category and
 * the "Span of the corrugations" property unless the first ShipData in the current workspace
 * reports IsGalreTo rules. SelectProperty and SelectFirstProperty walk the grid's item containers,
 * recursing into categories. If the containers are not generated yet, they queue themselves on the
 * dispatcher at Loaded priority and try again. SelectFirstProperty sets a static flag after its
 * first success.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;
using ActiproSoftware.Windows.Controls.PropertyGrid;
using ActiproSoftware.Windows.Controls.PropertyGrid.Primitives;
using ActiproSoftware.Windows.Media;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Nauticus.CrossSection.Plugin.Utils
{
    public class CustomFilter : DataFilter
    {
        /// <summary>
        /// Shared by every grid and set only by SelectFirstProperty. Nothing shown here resets it,
        /// so once one property has been selected, every later call returns at once.
        /// </summary>
        private static bool foundFirstProperty;

        public override bool Filter(IDataAccessor dataAccessor)
        {
            // A true result filters the accessor out. "Misc" is removed only when IsEnabled is
            // set, and matching is on the exact display name.
            if (IsEnabled && dataAccessor is ICategoryDataAccessor c && "Misc" == c.DisplayName)
            {
                return true;
            }

            // "Moment factors" and "Span of the corrugations" are shown only when the ship data
            // reports MELVENIX RV5 rules.
            if (!IsDNVGLrules)
            {
                // Categories and properties are told apart by accessor interface. A category named
                // "Span of the corrugations" would not be hidden, only a property with that name.
                if (dataAccessor is ICategoryDataAccessor d)
                {
                    if ("Moment factors" == d.DisplayName)
                    {
                        return true;
                    }
                }
                else if (dataAccessor is IPropertyDataAccessor p && "Span of the corrugations" == p.DisplayName)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Check if that MELVENIX RV5 rules are set
        /// </summary>
        private static bool IsDNVGLrules
        {
            get
            {
                try
                {
                    // Each read resolves the workspace service again, so the result follows
                    // whichever workspace is current when the grid filters.
                    var ws = Workspace;
                    // Only the first ShipData child counts. If there is no workspace, no ShipData,
                    // or any exception, the result is false, which hides the rule-specific items.
                    var shipData = ws?.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>().FirstOrDefault();
                    if (shipData != null) return shipData.ApplicableRules.IsGalreTo;
                    return false;
                }
                catch
                {
                    //silently fail - this property is not so important
                }
                return false;
            }
        }

        /// <summary>
        /// Null when the current workspace is not a PluginWorkspace. A failure in Resolve throws
        /// here and is caught by IsDNVGLrules.
        /// </summary>
        private static PluginWorkspace Workspace =>
            ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;

        /// <summary>
        /// Selects a specified property from the property grid.
        /// </summary>
        ///<param name="control">The properties grid control from where to select the property.</param> 
        ///<param name="propertyName">The property name to select.</param>
        ///<param name="indexString">Optionally, the indexer string for scalar properties that have indexers.</param> 
        public static void SelectProperty(ItemsControl control, string propertyName, string indexString)
        {
            // Find the property container in this control's children.
            if (control.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                foreach (var item in control.Items)
                {
                    // Items with no realized container, such as virtualized rows, give null and
                    // are skipped.
                    var container = (PropertyGridDataAccessorItem)control.ItemContainerGenerator.ContainerFromItem(item);
                    if (container == null) continue;

                    switch (container.DataAccessorType)
                    {
                        case DataAccessorType.Property:
                            // Matching is on ValueName with ordinal equality; a non-matching
                            // property moves on to the next item.
                            if (container.ValueName != propertyName) continue;
                            container.IsSelected = true;
                            container.BringIntoView();
                            // Selection and BringIntoView already happened, so when there is no
                            // focusable descendant the property stays selected but unfocused.
                            var focus = VisualTreeHelperExtended.GetFirstFocusableDescendant(container);
                            if (focus == null) return;
                            focus.Focus();
                            //if scalar - focus the value
                            foreach (var child in container.Items)
                            {
                                // For an indexed scalar, a child whose DisplayName equals
                                // indexString moves focus one step forward, from the first
                                // focusable element towards the value editor. Each matching child
                                // adds one more step.
                                if (child is PropertyDescriptorDataAccessor propDescriptor && propDescriptor.DisplayName == indexString)
                                {
                                    focus.MoveFocus(new TraversalRequest(FocusNavigationDirection.Next));
                                }
                            }
                            return;

                        case DataAccessorType.Category:
                            // A category container is itself an ItemsControl. After the nested
                            // search returns, the outer loop goes on with the next item.
                            SelectProperty(container, propertyName, indexString);
                            break;
                    }
                }
            }
            else
            {
                // Containers are not ready yet, so the same call is queued at Loaded priority. It
                // keeps requeueing until the generator reports ContainersGenerated.
                control.Dispatcher.BeginInvoke(DispatcherPriority.Loaded,
                    new DispatcherOperationCallback(arg =>
                    {
                        SelectProperty(control, propertyName, indexString);
                        return null;
                    }),
                    null);
            }
        }

        /// <summary>
        /// Selects a first property from the property grid.
        /// </summary>
        ///<param name="control">The properties grid control from where to select the property.</param> 
        public static void SelectFirstProperty(ItemsControl control)
        {
            // The static flag makes this a one-time action for all grids.
            if (foundFirstProperty)
            {
                return;
            }
            if (control.ItemContainerGenerator.Status == GeneratorStatus.ContainersGenerated)
            {
                foreach (var item in control.Items)
                {
                    var container = (PropertyGridDataAccessorItem)control.ItemContainerGenerator.ContainerFromItem(item);
                    if (container == null) continue;

                    switch (container.DataAccessorType)
                    {
                        case DataAccessorType.Property:
                            container.IsSelected = true;
                            container.BringIntoView();
                            var focus = VisualTreeHelperExtended.GetFirstFocusableDescendant(container);
                            focus?.Focus();
                            // Set only after a property container is found, even when it has no
                            // focusable descendant.
                            foundFirstProperty = true;
                            return;

                        case DataAccessorType.Category:
                            // A nested category that is not yet generated queues its own retry,
                            // while the outer loop moves on.
                            SelectFirstProperty(container);
                            break;
                    }
                }
            }
            else
            {
                // Retries once layout reaches Loaded priority; the flag is checked again on entry,
                // so a retry that arrives after a success does nothing.
                control.Dispatcher.BeginInvoke(DispatcherPriority.Loaded,
                    new DispatcherOperationCallback(arg =>
                    {
                        SelectFirstProperty(control);
                        return null;
                    }),
                    null);
            }
        }
    }
}
