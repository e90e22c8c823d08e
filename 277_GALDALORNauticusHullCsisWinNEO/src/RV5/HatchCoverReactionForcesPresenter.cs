/*
 * Keeps a hatch cover reaction force view in step with its model: each handler changes the model
 * and then calls UpdateView, which rebinds the view to a fresh list of forces. Model must be set
 * after construction, because the handlers and UpdateView throw InvalidOperationException while it
 * is null.
 */
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    public class HatchCoverReactionForcesPresenter
    {
        public IHatchCoverReactionForcesView View { get; private set; }

        public HatchCoverReactionForcesModel Model { get; set; }

        public HatchCoverReactionForcesPresenter(IHatchCoverReactionForcesView view)
        {
            View = view;
            this.Model = null;
        }

        public void NewHatchCoverReactionForceHandler(Object sender, EventArgs args)
        {
            if(this.Model == null)
            {
                throw new System.InvalidOperationException("Model is null.");
            }
            Model.CreateNewHatchCoverReaction();
            UpdateView();
        }

        /// <summary>
        /// Creates number reactions with a single refresh at the end; zero or a negative number
        /// creates none but still refreshes.
        /// </summary>
        public void AddHatchCoverReactionForces(int number)
        {
            for(int i=0; i<number; i++)
            {
                Model.CreateNewHatchCoverReaction();
            }
            UpdateView();
        }

        public void DeleteSelectedHatchCoverReactionForcesHandler(Object sender, EventArgs args)
        {
            if (this.Model == null)
            {
                throw new System.InvalidOperationException("Model is null.");
            }
            // The selection is copied to a list before any deletion changes the model's rows.
            List<IHatchCoverReactionForce> selectedList = View.GetSelectedItems().ToList();
            if (!selectedList.Any())
            {
                return;
            }
            // The view is unbound before rows are deleted, and UpdateView rebinds it to the
            // remaining forces afterwards.
            View.SetDataSource(null);
            foreach (IHatchCoverReactionForce m in selectedList)
            {
                Model.DeleteHatchCoverReaction(m);
            }
            UpdateView();

        }

        public void UpdateView()
        {
            if(this.Model == null)
            {
                throw new System.InvalidOperationException("Model is null.");
            }
            // ToList makes the model's query run now, so the view gets a snapshot rather than a
            // lazy sequence.
            View.SetDataSource(Model.GetReactionForces().ToList());
        }
    }
}
