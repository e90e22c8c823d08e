/*
 * View model that prepares the current compartments and loads entity and runs compartment making
 * on the inherited background worker. DoEnter refreshes the entity's CSIS data, sets the special
 * vessel folder and hands its CSIS ship to the make-compartment model before starting it. DoLeave
 * does nothing.
 */
namespace GALDALOR.Nauticus.Hull.CompAndLoadsPlugin.ViewModels
{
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

    public class CompAndLoadsViewModel : ObservableBackgroundWorker
    {
        #region Private Fields

        /// <summary>
        /// One model instance is reused across DoEnter calls; each call only replaces its CsisShip.
        /// </summary>
        private MakeCompartmentModel _makeCompModel;

        #endregion

        #region Public Constructors

        public CompAndLoadsViewModel()
        {
            _makeCompModel = new MakeCompartmentModel();
        }

        #endregion

        #region Public Methods

        public void DoLeave(CrossSectionComponent csc)
        {
        }

        /// <summary>
        /// Returns false only when there is no current entity. True means the run was requested,
        /// not that it started, since StartProcess ignores a request while the worker is busy.
        /// </summary>
        public bool DoEnter()
        {
            CompAndLoads compAndLoadsEntity = CompAndLoads.CurrentInstance();
            if (compAndLoadsEntity == null)
            {
                return false;
            }

            compAndLoadsEntity.UpdateCsis();
            compAndLoadsEntity.SetSpecialVesselFolder();
            _makeCompModel.CsisShip = compAndLoadsEntity.CsisShip;
            this.StartProcess(_makeCompModel);
            return true;
        }

        #endregion
    }
}
