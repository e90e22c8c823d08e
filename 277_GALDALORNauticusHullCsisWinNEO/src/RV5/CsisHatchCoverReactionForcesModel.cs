/*
 * Adapts a typed CompAndLoadsDS data set to the hatch cover reaction force model, where reaction
 * rows are children of one bound load condition row. BindLoadingCondition must be called before
 * reactions can be created or listed; until then creation does nothing and the list is empty. Each
 * returned force wraps a data row, so edits and deletions act directly on the data set.
 */
namespace GALDALOR.Nauticus.Hull.CsisWinNEO.RV5
{
    using GALDALOR.Nauticus.Hull.CsisModel;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using static GALDALOR.Nauticus.Hull.CsisModel.CompAndLoadsDS;

    public class CsisHatchCoverReactionForcesModel : HatchCoverReactionForcesModel
    {
        private CompAndLoadsDS DataSet { get; set; }

        private CLoadCondition LoadingCondition { get; set; }

        /// <summary>
        /// Rejects a null data set at once; the loading condition stays unbound until
        /// BindLoadingCondition is called.
        /// </summary>
        public CsisHatchCoverReactionForcesModel(CompAndLoadsDS dataSet)
        {
            if (dataSet == null)
            {
                throw new NullReferenceException("Data set is null.");
            }
            this.reactions = new List<DesignLoads.IHatchCoverReactionForce>();
            this.LoadingCondition = null;
            this.DataSet = dataSet;
        }

        /// <summary>
        /// Passing null unbinds, which makes creation a no-op and listing return an empty array.
        /// </summary>
        public void BindLoadingCondition(CLoadCondition loadingCondition)
        {
            this.LoadingCondition = loadingCondition;
        }

        public override void CreateNewHatchCoverReaction()
        {
            if(LoadingCondition == null)
            {
                return;
            }
            // A deleted or detached condition row must not get new child rows, so creation is
            // skipped.
            if(LoadingCondition.RowState == System.Data.DataRowState.Deleted || LoadingCondition.RowState == System.Data.DataRowState.Detached)
            {
                return;
            }
            // The new row is linked to the bound condition as its parent, with its six values
            // starting at zero.
            CHatchCoverReactionForceRow reactionForceRow = DataSet.CHatchCoverReactionForce.AddCHatchCoverReactionForceRow(LoadingCondition, 0, 0, 0, 0, 0, 0);
            reactions.Add(new DesignLoads.CsisHatchCoverReactionForce(reactionForceRow));
        }

        /// <summary>
        /// Delete on a row that was only added detaches it, while a committed row becomes Deleted;
        /// GetReactionForces filters out both states.
        /// </summary>
        public override void DeleteHatchCoverReaction(DesignLoads.IHatchCoverReactionForce reaction)
        {
            ((DesignLoads.CsisHatchCoverReactionForce)reaction).CsisRow.Delete();
        }

        public override IEnumerable<DesignLoads.IHatchCoverReactionForce> GetReactionForces()
        {
            if (LoadingCondition == null)
            {
                return new DesignLoads.IHatchCoverReactionForce[0];
            }

            // New wrappers are built on each call from the condition's child rows, leaving out
            // Deleted or Detached ones; the query runs lazily when enumerated.
            return from CHatchCoverReactionForceRow row in LoadingCondition.GetCHatchCoverReactionForceRows()
                   where row.RowState != System.Data.DataRowState.Deleted && row.RowState != System.Data.DataRowState.Detached
                   select new DesignLoads.CsisHatchCoverReactionForce(row);
        }
    }
}
