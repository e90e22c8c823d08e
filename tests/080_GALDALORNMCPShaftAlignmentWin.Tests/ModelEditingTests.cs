/*
 * Tests the shaft alignment model's editing operations on one layout built by Model(): adding a
 * propeller through the controller, splitting a bearing into a group of reaction points and
 * merging it back, and copying part of a line into a part model that is inserted at the forward
 * end of another line. Each test builds its own model, so no state passes from one test to the
 * next. The controller test wraps the model in a stub manager whose refresh calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GALDALOR.NMCP.Common.Core.UndoRedo;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.ShaftAlignment.Model;
using GALDALOR.NMCP.ShaftAlignment.Win;
using GALDALOR.NMCP.ShaftAlignment.Win.Controller;
using Xunit;

namespace GALDALORNMCPShaftAlignmentWin.Tests
{
    public class ModelEditingTests
    {
        // A 6 m shaft line (two 3 m shafts) with a 0.4 m bearing centred at 2 m and one at 5 m.
        private static DataModel Model()
        {
            // Called on every build, so each test sets up the unit settings itself in whatever
            // order the tests run.
            UnitSettingMgr.Load();
            var model = new DataModel();
            model.AddOperatingCondition("Static");
            model.AddOperatingCondition("Hot");
            model.AddShaft(new Shaft(3.0, 0.5, 0.0));
            model.AddShaft(new Shaft(3.0, 0.5, 0.0));
            // The extra arguments make this bearing span 1.8 to 2.2 m, and the split tests below
            // rely on those ends; the forward bearing uses the shorter constructor.
            model.AddBearing(new Bearing(model, "Aft", 2.0, 0.0005, 0.4, 0.2));
            model.AddBearing(new Bearing(model, "Fwd", 5.0, 0.0005));
            return model;
        }

        /// <summary>
        /// Stands in for the view so the controller can be built without a window, since both
        /// refresh calls do nothing.
        /// </summary>
        private class Manager : IDataModelManager
        {
            public DataModel Data { get; set; }
            public void RefreshModel(bool fitInWindow) { }
            public void Refresh() { }
        }

        [Fact]
        public void AddPropeller_ReusedPropellerKeepsItsMass()
        {
            var model = Model();
            var controller = new SaController(new Manager { Data = model }, new UndoRedoService());
            var propeller = controller.AddPropellerToShaft(model.ElementsByPosition.First());
            // 14000 is the mass that a newly created propeller gets.
            Assert.Equal(14000, propeller.MassInAir.Amount, 9);

            propeller.MassInAir.Amount = 20000;
            // Adding to the last element hands back the same propeller object, so the edited 20000
            // stays and is not reset to 14000.
            Assert.Same(propeller, controller.AddPropellerToShaft(model.ElementsByPosition.Last()));
            Assert.Equal(20000, propeller.MassInAir.Amount, 9);
        }

        [Fact]
        public void SlopeBearing_DoubleSlopeSplitsTheBearingIntoAGroupOfReactionPoints()
        {
            var model = Model();
            var aft = model.Bearings[0];

            // As the slope bearing dialog gives it: 0.4 m from the aft end, change at 0.1 m, 2 + 3 points.
            model.SplitBearing(aft, 0.1, 0.4, 2, 3, out List<Bearing> group);

            // The 1.8 to 2.2 m span gives 2 points over 1.8 to 1.9 m and 3 points over 1.9 to 2.2
            // m. The two runs share the slope-change point at 1.9 m, so the group has 4 points,
            // not 5.
            Assert.Equal(new[] { 1.8, 1.9, 2.05, 2.2 }, group.Select(b => Math.Round(b.Position.Amount, 9)));
            // The original bearing is reused as the aft point instead of being replaced.
            Assert.Same(aft, group[0]);
            Assert.True(group[1].SlopeChange);
            // Only the shared point at 1.9 m is flagged, counted over every bearing in the model.
            Assert.Single(model.Bearings.Where(b => b.SlopeChange));
            var bearingGroup = model.FindBearingGroup(aft);
            Assert.Equal(4, bearingGroup.Bearings.Count);
            Assert.Equal(1.8, bearingGroup.Position.Amount, 9);
            // The group reports its aft end and full length, while each point's extension is only
            // its share, and the shares add back up to 0.4 m.
            Assert.Equal(0.4, bearingGroup.Extension.Amount, 9);
            Assert.Equal(0.4, group.Sum(b => b.Extension.Amount), 9);
            // Every reaction point is a node of the shaft line, and each copy has its own inputs.
            foreach (var b in group)
                Assert.Contains(model.Elements, e => Math.Abs(e.PositionFwd.Amount - b.Position.Amount) < 1e-9);
            // There are two inputs, one per operating condition, and they are owned by the copy
            // itself, not by the original bearing.
            Assert.Equal(2, group[3].ConditionalInput.Count);
            Assert.Same(group[3], group[3].ConditionalInput[0].Owner);
            Assert.Equal(group.Count, group.Select(b => b.Oid).Distinct().Count());
            // Indices are renumbered after the split: the 4 group points plus the forward bearing
            // give 1 to 5.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, model.Bearings.Select(b => b.Index));
        }

        [Fact]
        public void SlopeBearing_ChangedSettingsMergeTheGroupAndSplitItAgain()
        {
            var model = Model();
            // A zero change point with 3 and 0 points gives a single-slope group of 3 points.
            model.SplitBearing(model.Bearings[0], 0, 0.4, 3, 0, out List<Bearing> group);
            Assert.Equal(3, model.FindBearingGroup(group[0]).Bearings.Count);

            // The values fit a 0.5 m length with its aft end at 1.75 m, since 1.75 + 0.5/2 = 2.0
            // is the asserted centre.
            var merged = model.MergedBearing(group[1], 0.5, 1.75);
            Assert.Equal(2, model.Bearings.Count);
            // The 3 points collapse back into one bearing, which leaves 2 bearings in the model,
            // and the merged bearing has group number 0.
            Assert.Equal(0, merged.Group);
            Assert.Equal(2.0, merged.Position.Amount, 9);
            Assert.Equal(0.5, merged.Extension.Amount, 9);

            model.SplitBearing(merged, 0, 0.5, 2, 0, out group);
            // Splitting the 0.5 m bearing, which runs from 1.75 to 2.25 m, into 2 points puts one
            // point at each end.
            Assert.Equal(new[] { 1.75, 2.25 }, group.Select(b => Math.Round(b.Position.Amount, 9)));
            Assert.True(model.FindBearingGroup(group[0]).IsSingleSlope);
        }

        [Fact]
        public void Crankshaft_ExportedElementsAreInsertedAtTheForwardEnd()
        {
            var source = Model();
            // The forward 3 m of the line (the bearings split it into 3-5 m and 5-6 m).
            var selected = source.ElementsByPosition.Where(e => e.Position.Amount >= 3.0 - 1e-9).ToList();
            // The elements are passed by Oid, and the part is rebased to start at 0, so the
            // bearing at 5 m ends up at 2 m.
            var part = DlgCopyToEngineLibrary.CreatePartModel(source, selected.Select(e => (object)e.Oid));
            Assert.Equal(3.0, part.TotalLength, 9);
            Assert.Equal(2.0, part.Bearings.Single().Position.Amount, 9);

            var model = Model();
            model.OperatingConditions[1].Name = "Cold";
            // Renaming one condition is enough to make the two condition sets differ, even though
            // both still hold two conditions.
            Assert.True(model.HasDifferentCondition(part));
            // The part is inserted at the 6 m end. The 4 original elements (0–2, 2–3, 3–5 and 5–6
            // m) plus the part's 2 give 6, the length grows to 9 m, and the part's bearing at 2 m
            // lands at 8 m.
            model.InsertPartModel(part, model.TotalLength, true);

            Assert.Equal(6, model.Elements.Count);
            Assert.Equal(9.0, model.TotalLength, 9);
            Assert.Equal(8.0, model.Bearings.Last().Position.Amount, 9);
            // Matched by order: the part's "Hot" input now belongs to the model's "Cold".
            var inserted = model.ElementsByPosition.Last();
            Assert.Equal(new[] { "Static", "Cold" }, inserted.ConditionalInput.Select(c => c.OperatingCondition.Name));
            // Inserted elements get new Oids instead of keeping those of the source elements.
            Assert.DoesNotContain(selected, e => e.Oid == inserted.Oid);
        }
    }
}
