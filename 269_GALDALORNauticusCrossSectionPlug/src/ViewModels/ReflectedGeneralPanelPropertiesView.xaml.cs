/*
 * Extends the general panel editor for transformed panels. On each selection message it stores a
 * selected GeneralPanel3DTransformed or GeneralLimitPanel3DTransformed in one shared field and
 * raises a change for EnableNodesEdit. That property is the inverse of the panel's
 * UseReferenceSurface flag, so turning node editing on turns reference-surface use off. The two
 * typed properties are casts of the same field.
 */
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using GALDALOR.Nauticus.CrossSection.Plugin.Parameters;
using System.ComponentModel;

namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    /// <summary>
    /// Properties of a reflected general panel
    /// </summary>
    public class ReflectedGeneralPanelPropertiesViewModel : GeneralPanelPropertiesView
    {
        /// <summary>
        /// Holds the transformed panel selected last; GeneralPanel3D and GeneralLimitPanel each
        /// read it through a cast.
        /// </summary>
        private GeneralPanel3DBase _generalPanel3D = null;

        #region Constructor
        public ReflectedGeneralPanelPropertiesViewModel()
        {
            var eventAggregator = ServiceContainer.Current.Resolve<GALDALOR.Sesam.Commons.ApplicationCore.IEventAggregator>();
            if (eventAggregator == null) return;

            eventAggregator.Subscribe<GALDALOR.Commons.Plugin.Messages.SelectionChanged>(SelectionChanged);
        }
        #endregion

        #region Properties

        [BrowsableAttribute(false)]
        public GeneralPanel3DTransformed GeneralPanel3D
        {
            get
            {
                // Null when the stored panel is not a GeneralPanel3DTransformed.
                return _generalPanel3D as GeneralPanel3DTransformed;
            }
            set
            {
                _generalPanel3D = value;
            }
        }
        public GeneralLimitPanel3DTransformed GeneralLimitPanel
        {
            get
            {
                // Null when the stored panel is not a GeneralLimitPanel3DTransformed.
                return _generalPanel3D as GeneralLimitPanel3DTransformed;
            }
            set
            {
                _generalPanel3D = value;
            }
        }

        [System.ComponentModel.Category("General Panel\\General")]
        [System.ComponentModel.Description("Open for edit")]
        [System.ComponentModel.DisplayName("Enable node editing")]
        public bool EnableNodesEdit
        {
            get
            {
                if (GeneralPanel != null)
                {
                    return !GeneralPanel3D.UseReferenceSurface.Value;
                }
                else if (GeneralLimitPanel != null)
                {
                    return !GeneralLimitPanel.UseReferenceSurface.Value;
                }
                // False when neither kind of panel is available.
                return false;
            }
            // Stores the inverse value: setting true makes UseReferenceSurface false.
            set
            {
                if (GeneralPanel != null)
                {
                    GeneralPanel3D.UseReferenceSurface.Value = !value;
                }
                if (GeneralLimitPanel != null)
                {
                    GeneralLimitPanel.UseReferenceSurface.Value = !value;
                }
            }
        }
        #endregion
        #region Event Handlers

        public override void SelectionChanged(SelectionChanged selMessage)
        {
            // A selection of another type leaves the stored panel unchanged, so the last
            // transformed panel stays in place.
            var generalPanelTransformed = selMessage.Selected as GeneralPanel3DTransformed;
            if (generalPanelTransformed != null)
            {
                this.GeneralPanel3D = generalPanelTransformed;
            }
            var generalLimitPanel = selMessage.Selected as GeneralLimitPanel3DTransformed;
            if (generalLimitPanel != null)
            {
                this.GeneralLimitPanel = generalLimitPanel;
            }
            // No notification is raised until a panel is available.
            if (GeneralPanel == null && GeneralLimitPanel == null) return;
            RaisePropertyChanged("EnableNodesEdit");
        }
        #endregion
    }
}
