/*
 * Covers the plugin model helpers. CopyMapping records original-to-copy links, merges and inverts
 * them. ExportOptions formats progress from static counters. ModelView stores and restores cut
 * planes as copies. It also covers relative path building, flipping material sides and picking the
 * maximum item from a list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Interfaces.Projection2D;
using GALDALOR.Commons.Plugin.Model;
using OBBEBEX.One.Geometry;
using OBBEBEX.One.Graphics;
using Xunit;

namespace GALDALORCommonsPlugin.Tests
{
    public class PluginModelTests
    {
        /// <summary>
        /// Returns null for every implementor, so CutPlanes can be created without any graphics
        /// back end.
        /// </summary>
        private class NullFactory : IGraphicsFactory
        {
            public IImplementor Create(Type implementorType) => null;
        }

        [Fact]
        public void CopyMapping_KeepsFirstCopyAndInverts()
        {
            var map = new CopyMapping();
            var original = "a";
            map.AddNewMapping<object>(original, "copy1");
            // A second copy of the same original is ignored, and the first one stays.
            map.AddNewMapping<object>(original, "copy2");
            map.AddNewOneToManyMapping<object>("b", new List<object> { "x", "y" });
            // One-to-many copies for the same original are merged without repeating "y".
            map.AddNewOneToManyMapping<object>("b", new List<object> { "y", "z" });

            Assert.Equal("copy1", map.GetCopy<object>(original));
            Assert.Equal(new object[] { "x", "y", "z" }, map.GetCopies<object>("b"));
            // An original with no mapping gives null.
            Assert.Null(map.GetCopy<object>("unknown"));
            // The inverted mapping leads from a copy back to its original.
            Assert.Equal(original, map.GetCopyToOriginalMapping().GetCopy<object>("copy1"));
            // All copies are listed, single ones first, in the order they were added.
            Assert.Equal(new object[] { "copy1", "x", "y", "z" }, map.GetValues<object>());
        }

        [Fact]
        public void CopyMapping_MergeKeepsExistingKeys()
        {
            var first = new CopyMapping();
            first.AddNewMapping<object>("a", "1");
            var second = new CopyMapping();
            second.AddNewMapping<object>("a", "2");
            second.AddNewMapping<object>("b", "3");

            first.Add(second);

            // During a merge, a key already present keeps its own copy, and only new keys are
            // taken over.
            Assert.Equal("1", first.GetCopy<object>("a"));
            Assert.Equal("3", first.GetCopy<object>("b"));
        }

        [Fact]
        public void ExportOptions_UpdateProgressReportsTotalOverCount()
        {
            string portion = null;
            // These settings are static and shared by every user of ExportOptions.
            ExportOptions.ProgressTotalCount = 40;
            ExportOptions.ProgressCurrentCount = 2;
            ExportOptions.StartTime = DateTime.Now;
            ExportOptions.ProgressFunc = (total, current, a, type, detail, p, elapsed) => portion = p;

            ExportOptions.UpdateProgress("Plate", "P1");

            // The current count is raised from 2 to 3 before the report, which is formatted as
            // total/current.
            Assert.Equal("40/3", portion);
        }

        [Fact]
        public void ModelView_StoresAndRestoresCutPlanesAsCopies()
        {
            var view = ModelView.CreateDefaultModelView();
            // The plane 0x + 0y + 1z - 5 = 0 is z = 5.
            var live = new CutPlanes(new NullFactory()) { IsEnabled = true, Planes = new List<Plane> { new Plane(0, 0, 1, -5) } };

            view.StoreCutPlanes(live);
            // Changing the live object after storing must not reach what the view stored.
            live.IsEnabled = false;
            live.Planes = new List<Plane>();
            view.RestoreCutPlanes(live);

            Assert.True(view.CutPlanesHaveBeenStored);
            Assert.True(live.IsEnabled);
            var plane = live.Planes.Single();
            // The restored plane still lies at z = 5 with D = -5, so the original values came
            // back.
            Assert.Equal(5, plane.Position.Z, 12);
            Assert.Equal(-5, plane.D, 12);
        }

        [Fact]
        public void FileHelper_RelativePathBelowRootOrError()
        {
            var root = Path.Combine(Path.GetTempPath(), "root");
            var file = Path.Combine(root, "Vessels", "V1", "Hull", "Hull.nhx");

            // With true the file name is kept; without it, only the folder part is returned,
            // relative to the root.
            Assert.Equal(Path.Combine("Vessels", "V1", "Hull", "Hull.nhx"), FileHelper.GetRelativePath(file, root, true));
            Assert.Equal(Path.Combine("Vessels", "V1", "Hull"), FileHelper.GetRelativePath(file, root));
            // A file outside the root gives the literal "Error".
            Assert.Equal("Error", FileHelper.GetRelativePath(Path.Combine(Path.GetTempPath(), "other", "a.nhx"), root, true));
        }

        [Fact]
        public void MaterialSideFlipSwapsMouldedSides()
        {
            Assert.Equal(EnumMaterialSides2D.MouldedRight, EnumMaterialSides2D.MouldedLeft.Flip());
            // Centre is its own flip.
            Assert.Equal(EnumMaterialSides2D.Centre, EnumMaterialSides2D.Centre.Flip());
            // An undefined value throws instead of passing through.
            Assert.Throws<ArgumentOutOfRangeException>(() => ((EnumMaterialSides2D)7).Flip());
        }

        [Fact]
        public void ListExtension_MaxKeepsFirstOfEqualValues()
        {
            var items = new[] { "a", "bbb", "ccc" };

            // "bbb" and "ccc" tie at length 3, and the earlier one is returned.
            Assert.Equal("bbb", items.GetObjectWithMaxValue(s => s.Length));
            // A null source gives null instead of throwing.
            Assert.Null(((string[])null).GetObjectWithMaxValue(s => s.Length));
        }
    }
}
