/*
 * Bundles a web panel and a flange panel with flags saying whether each should be copied, and
 * derives whether each panel is split from the surface concepts on it. The flags and panels are
 * fixed at construction. The split checks are recomputed on every read from the first surface
 * concept on each panel.
 */
using GALDALOR.Commons.PluginInterfaces.StructuralModel;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Commons.StructuralModel.DockPanel;
using System.Windows;
using GALDALOR.Commons.StructuralModel.Include;
using System.Security.Principal;
using System.Windows.Media.Media3D;
using GALDALOR.Commons.StructuralModel.Model.CommonConstraints;
using GALDALOR.Commons.Core.Core;
using GALDALOR.Commons.Database;
using GALDALOR.Commons.DrawingService.Core;
using GALDALOR.Commons.DrawingService.Utilities;
using GALDALOR.Commons.PluginInterfaces.Ship;
using GALDALOR.Commons.StructuralModel.Helpers;
using GALDALOR.Commons.StructuralModel.Model.CommonConstraints.StructuralModelObjectConstraints;
using GALDALOR.Commons.StructuralModel.Model.Conventions;
using GALDALOR.Commons.StructuralModel.Task;
using GALDALOR.Commons.StructuralModel.Utilities;
using GALDALOR.Commons.StructuralModel.ViewModel;
using GALDALOR.Commons.StructuralModel.ViewModel.HeaderBar;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.Commons.PresentationCore.Controls;
using GALDALOR.Nauticus.Commons.PresentationCore.Controls.Listbox;
using GALDALOR.Nauticus.LibrariesPlugin.Services;
using GALDALOR.Nauticus.Hull.ProfileLibrary;
using GALDALOR.Nauticus.Commons.PresentationCore.Controls.MultiTextBox;
using GALDALOR.Commons.StructuralModel.Manufacturing;
using GALDALOR.Commons.StructuralModel.Model.Usage;
using GALDALOR.Commons.StructuralModel.Controls.Wizard.Controls;
using GALDALOR.Nauticus.GirdersAndBulkheadsPlugin.Tables;
using GALDALOR.Nauticus.GirdersAndBulkheadsPlugin.Wizard.UI.Trigger;
using GALDALOR.Nauticus.GirdersAndBulkheadsPlugin.Wizard.UI;
using GALDALOR.Commons.StructuralModel.Model.Commands;
using GALDALOR.Commons.StructuralModel.Model.History;
namespace GALDALOR.Commons.StructuralModel.Model
{
    internal class WebAndFlangeToCopy
    {
        public bool CopyWeb { get; }
        public bool CopyFlange { get; }
        /// <summary>
        /// True only when the web exists, has at least one surface concept and the first one
        /// reports being combined. A null web or an empty concept list gives false.
        /// </summary>
        public bool IsWebSplit => Web?.GetSurfaceConceptsOnPanel()
            .FirstOrDefault()?.IsCombined() == true;
        public bool IsFlangeSplit
        {
            get
            {
                SurfaceConceptBase concept = Flange?.GetSurfaceConceptsOnPanel().FirstOrDefault();
                if (concept == null)
                    return false;
                List<SurfaceConceptBase> origin;
                // A combined concept counts as its origin concepts, and a plain one counts as one
                // piece.
                List<SurfaceConceptBase> concepts = !concept.IsCombined(out origin)
                    ? new List<SurfaceConceptBase> { concept }
                    : origin;
                // Flanges whose wizard properties are not single-skin girder properties are never
                // treated as split.
                var properties = concept.WizardProperties.Value as SingleSkinGirderWizardProperties;
                if (properties == null)
                    return false;
                // A T-bar flange may have two pieces and any other flange one before it counts as
                // split. For example, a T-bar combined from three origins gives 3 > 2, which is
                // true, while a non-combined concept gives 1 and is never split.
                return concepts.Count > (properties.IsTBar ? 2 : 1);
            }
        }
        public Panel Web { get; }
        public Panel Flange { get; }
        /// <summary>
        /// Panels are stored unchecked and may be null. Both split checks then return false.
        /// </summary>
        public WebAndFlangeToCopy(Panel web, bool copyWeb, Panel flange, bool copyFlange)
        {
            CopyWeb = copyWeb;
            CopyFlange = copyFlange;
            Web = web;
            Flange = flange;
        }
    }
}
