using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Properties of the selected girder stringer, also when its web or flange panel is selected.
    /// </summary>
    public class GirderStringerPropertiesViewModel : CrossSectionPluginViewModelBase
    {
        /// <summary>
        /// The girder stringer the last matching selection lies in.
        /// </summary>
        [Browsable(false)]
        public GirderStringer3D GirderStringer3D { get; private set; }

        protected override CrossSectionPart Part => GirderStringer3D?.ParentPart as CrossSectionPart;

        /// <summary>
        /// Shows the given girder stringer; any other panel leaves the shown one in place.
        /// </summary>
        public void Set(GALDALOR.Commons.SurfaceConcepts.ICrossSectionPanel panel)
        {
            if (!(panel is GirderStringer3D girderStringer))
                return;
            GirderStringer3D = girderStringer;
            RaisePropertyChanged(string.Empty);
        }

        protected override bool IsMatchingSelection(ICollection<IRelationalObject> obj)
        {
            if (!AllObjectOrAncestorIsOfType<GirderStringer3D>(obj) || !obj.Any())
                return false;
            ObjectOrAncestorIsOfType(obj.First(), out GirderStringer3D girderStringer);
            GirderStringer3D = girderStringer;
            RaisePropertyChanged(string.Empty);
            return true;
        }
    }
}
