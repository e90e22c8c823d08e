/*
 * Tests the hatch cover reaction force presenter against two models: a list model that works on
 * copies, and a data set model that keeps each force as a row of the bound loading condition.
 * GridView stands in for the view and records what the presenter shows and what it reports as
 * selected.
 */
using System.Collections.Generic;
using System.Linq;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.CsisWinNEO.DesignLoads;
using GALDALOR.Nauticus.Hull.CsisWinNEO.RV5;
using Xunit;

namespace GALDALORNauticusHullCsisWinNEO277.Tests
{
    public class HatchCoverReactionForceTests
    {
        /// <summary>
        /// The fake view keeps the last list the presenter passed in, and returns whatever the test
        /// puts in Selected.
        /// </summary>
        private class GridView : IHatchCoverReactionForcesView
        {
            public List<IHatchCoverReactionForce> Shown;
            public List<IHatchCoverReactionForce> Selected = new List<IHatchCoverReactionForce>();
            public IEnumerable<IHatchCoverReactionForce> GetSelectedItems() => Selected;
            public void SetDataSource(List<IHatchCoverReactionForce> reactionForces) => Shown = reactionForces;
        }

        [Fact]
        public void PresenterAddsAndDeletesForcesOfAListModelWorkingOnCopies()
        {
            // The assertion further down shows that this force starts with xForce 4.
            var original = new HatchCoverReactionForce(1, 2, 3, 4, 5, 6);
            var model = new ListHatchCoverReactionForcesModel { Reactions = new[] { original } };
            var view = new GridView();
            var presenter = new HatchCoverReactionForcesPresenter(view) { Model = model };

            // Adding 2 forces to the one already there gives 3 rows.
            presenter.AddHatchCoverReactionForces(2);
            Assert.Equal(3, view.Shown.Count);
            // The view gets a copy, so editing it leaves the model's original at 4.
            Assert.NotSame(original, view.Shown[0]);
            view.Shown[0].xForce = 40;
            Assert.Equal(4, original.xForce);

            view.Selected.Add(view.Shown[1]);
            // The sender and arguments go unused. The handler reads the selection from the view.
            presenter.DeleteSelectedHatchCoverReactionForcesHandler(null, null);
            Assert.Equal(2, view.Shown.Count);
            // The edited copy of the first force survives the deletion of the second row.
            Assert.Equal(40, view.Shown[0].xForce);
        }

        [Fact]
        public void PresenterWithoutModelThrows()
        {
            var presenter = new HatchCoverReactionForcesPresenter(new GridView());
            // Both the handler and UpdateView need a model and throw InvalidOperationException
            // when none is set.
            Assert.Throws<System.InvalidOperationException>(() => presenter.NewHatchCoverReactionForceHandler(null, null));
            Assert.Throws<System.InvalidOperationException>(() => presenter.UpdateView());
        }

        [Fact]
        public void DataSetModelKeepsForcesAsRowsOfTheBoundLoadingCondition()
        {
            var ds = new CompAndLoadsDS();
            var condition = (CompAndLoadsDS.CLoadCondition)ds.CLoadConditionTable.NewRow();
            ds.CLoadConditionTable.Rows.Add(condition);
            var model = new CsisHatchCoverReactionForcesModel(ds);

            // With no loading condition bound, creating a force adds nothing, neither to the model
            // nor to the table.
            model.CreateNewHatchCoverReaction();
            Assert.Empty(model.GetReactionForces());
            Assert.Equal(0, ds.CHatchCoverReactionForce.Count);

            model.BindLoadingCondition(condition);
            model.CreateNewHatchCoverReaction();
            model.CreateNewHatchCoverReaction();
            var forces = model.GetReactionForces().ToList();
            Assert.Equal(2, forces.Count);
            forces[0].zForce = 120;
            // Each force is a view onto its row, so a change to it is written straight to mZForce.
            Assert.Equal(120, ds.CHatchCoverReactionForce[0].mZForce);

            model.DeleteHatchCoverReaction(forces[1]);
            Assert.Single(model.GetReactionForces());
            // Once its row is deleted, the force that was removed reads NaN.
            Assert.True(double.IsNaN(forces[1].zForce));
        }
    }
}
