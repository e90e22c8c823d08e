namespace GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.ViewModels
{
    using System.Linq;
    using System.Windows;
    using OBBEBEX.Sigma.ApplicationCore;
    using GALDALOR.Commons.Plugin.Interfaces;
    using GALDALOR.Commons.Plugin.Service;
    using GALDALOR.Nauticus.FrameTable.Plugin.Model;
    using GALDALOR.Nauticus.Hull.CommonModels;
    using GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.Model;
    using GALDALOR.Nauticus.Hull.CrossSection;
    using GALDALOR.Nauticus.Hull.CsisModel;
    using GALDALOR.Nauticus.ShipData.Plugin.Model;

    /// <summary>
    /// ViewModel for CompAndLoads MainView
    /// </summary>
    public class NEOTankPlanAndCompAndLoadsViewModel
    {
        #region Private Fields

        private MakeCompAndLoadsModel _makeCompModel;
        #endregion

        #region Public Constructors
        public NEOTankPlanAndCompAndLoadsViewModel()
        {
            _makeCompModel = new MakeCompAndLoadsModel();
        }


        #endregion Public Constructors

        #region Public Methods

        /// <summary>
        /// Builds the cross-section component model from the compartments and loads of the current workspace
        /// </summary>
        /// <returns>non-null result if everything is fine</returns>
        public CrossSectionComponent BuildNEOCompModel()
        {
            // Returns null when no CompAndLoads exists, which CanBuildModel reports as false.
            CompAndLoads compAndLoadsEntity = CompAndLoads.CurrentInstance();
            if (compAndLoadsEntity == null)
            {
                return null;
            }

            compAndLoadsEntity.UpdateCsis();
            compAndLoadsEntity.SetSpecialVesselFolder();
            _makeCompModel.CsisShip = compAndLoadsEntity.CsisShip;
            // Builds synchronously on the calling thread, unlike the background worker path.
            return _makeCompModel.MakeModel(false);
        }

        /// <summary>
        /// Helper method to see if the BuildModel returned a model or not
        /// </summary>
        /// <returns>true if it can build the model</returns>
        public bool CanBuildModel()
        {
            // Runs a full model build just to test it, so every call costs as much as a build and
            // the result is thrown away.
            CrossSectionComponent model = BuildNEOCompModel();
            return model != null;
        }

        #endregion
    }
}
