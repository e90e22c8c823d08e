/*
 * These tests convert cross sections between the 2DLX exchange classes and MCrossSection. They
 * check geometry, plates, stiffeners and weldings in both directions, the 2DLX file round trip,
 * and the refusal to import over a defined section. Bottom supplies a fixed section that the hull
 * model file tests also use. The last test checks the material and side code maps and the centre
 * line test on node lists.
 */
using System;
using System.IO;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using Xunit;

namespace GALDALORNauticusHull.Tests
{
    public class Section2dlxTests
    {
        // A bottom panel from the centre line out to Y 10 m and a bilge arc up to the side.
        internal static Section2DLX Bottom()
        {
            return new Section2DLX
            {
                IDDATA = new Section2DLXIDDATA { NAME = "Midship", SIGNATURE = "T", COMMENTS = "", DATE = "2026" },
                POSITION = new Section2DLXPOSITION { MIDSHIP = true, DISTAP = 100.0, FromFrame = "80", ToFrame = "90" },
                MATERIAL = new Section2DLXMATERIAL { YIELDBOTT = 355, YIELDDECK = 355, YIELDBETW = 235 },
                GlobalData = new GlobalElements { Weldings = new[] { new Welding { mId = 1, mIdSpecified = true, mF = 0.5, mFSpecified = true, L_leg_act_Shear = 6, L_leg_act_ShearSpecified = true } } },
                MISC = new Section2DLXMISC { STRUCTTYPE = Section2DLXMISCSTRUCTTYPE.SECTION, HSIDE = 20000, STDSPAN = 3000, STDSPACE = 800 },
                PANEL = new[]
                {
                    new Section2DLXPANEL
                    {
                        Name = "Bottom", BENDEFF = 1, SHEAREFF = 1,
                        SHAPE = new Section2DLXPANELSHAPE
                        {
                            NODE = new Section2DLXPANELSHAPENODE { Y = 0, Z = 0 },
                            SEGMENT = new[]
                            {
                                new Section2DLXPANELSHAPESEGMENT { Y = 10000, Z = 0, Position = Level1Position.GBOTTOM },
                                new Section2DLXPANELSHAPESEGMENT { Y = 12000, Z = 2000, Radius = 2000, Position = Level1Position.BILGE },
                            }
                        },
                        PLATES = new[]
                        {
                            new Section2DLXPANELPLATE { RefCode = PosRefCodeTypes.ABS_Y, Width = 6000, Thickness = 18, Yield = 355, Material = Materials.STDSTEEL },
                            new Section2DLXPANELPLATE { RefCode = PosRefCodeTypes.ABS_Y, Width = 10000, Thickness = 16, Yield = 355, Material = Materials.STAINLESS },
                        },
                        LONGS = new[]
                        {
                            new Section2DLXPANELLSTIFF
                            {
                                Name = "1", Position = 800, RefCode = PosRefCodeTypes.CURVE, Type = 1, RusCode = "", H = 250, T = 12, WebAngle = 90, FlAngle = 270, Span = 3000, Yield = 355, K = 1,
                                AftFrame = new StiffenerFrameData { WeldingId = 1, WeldingIdSpecified = true },
                                FwdFrame = new StiffenerFrameData { WeldingId = 1, WeldingIdSpecified = true },
                            },
                        },
                    }
                }
            };
        }

        [Fact]
        public void ImportBuildsPanelGeometryAndExportWritesItBack()
        {
            var cs = new MCrossSection();

            Converter2DLX.ConvertFrom2dlxObject(Bottom(), cs);

            Assert.Equal("Midship", cs.Name);
            // 100.0 m × 1000 = 100000 mm.
            Assert.Equal(100000.0, cs.XPos, 6);
            Assert.Equal(3, cs.Nodes.Count);
            MPanel panel = Assert.Single(cs.Panels);
            Assert.Equal(2, panel.Segments.Count);
            Assert.Equal(MEnumLevel1.GBOTTOM, panel.Segments[0].Level1Position);
            // The segment has a Radius, so it is imported as a circular arc.
            Assert.Equal(MEnumForm.Circular, panel.Segments[1].Form);
            Assert.Equal(2, panel.Plates.Count);
            // With ABS_Y the first plate runs 6000 wide from Y 0, so it ends at Y 6000.
            Assert.Equal(6000.0, panel.Plates[0].EndPoint.Y, 3);
            Assert.Equal(MEnumSteelType.STAINLESS, panel.Plates[1].SteelType);
            // The stiffener at 800 along the curve lies on the flat bottom, so its Y is 800.
            Assert.Equal(800.0, Assert.Single(panel.Stiffeners).Position.Y, 3);

            Section2DLX back = Converter2DLX.ConvertTo2dlxObject(cs);

            Section2DLXPANEL xPanel = Assert.Single(back.PANEL);
            Assert.Equal("Bottom", xPanel.Name);
            Assert.Equal(2, xPanel.SHAPE.SEGMENT.Length);
            Assert.Equal(Level1Position.BILGE, xPanel.SHAPE.SEGMENT[1].Position);
            Assert.Equal(2000.0, xPanel.SHAPE.SEGMENT[1].Radius, 6);
            Assert.Equal(10000.0, xPanel.PLATES[1].Width, 6);
            Assert.Equal(Materials.STAINLESS, xPanel.PLATES[1].Material);
            Assert.Equal(800.0, xPanel.LONGS[0].Position, 3);
            Welding weld = Assert.Single(back.GlobalData.Weldings);
            Assert.Equal(6.0, weld.L_leg_act_Shear);
            // L_leg_act_Direct was never given, so export must leave its flag false and not write
            // 0.
            Assert.False(weld.L_leg_act_DirectSpecified);
            // Export must keep the welding id the stiffener refers to and the id in GlobalData the
            // same.
            Assert.Equal(weld.mId, xPanel.LONGS[0].FwdFrame.WeldingId);
            Assert.Equal(Section2DLXMISCSTRUCTTYPE.SECTION, back.MISC.STRUCTTYPE);
            Assert.Equal(100.0, back.POSITION.DISTAP, 6);
        }

        [Fact]
        public void FileRoundTripReadsTheSavedSectionAndVerifiesIt()
        {
            var cs = new MCrossSection();
            Converter2DLX.ConvertFrom2dlxObject(Bottom(), cs);
            // The unique temp name keeps parallel runs apart, and finally deletes the file.
            string file = Path.Combine(Path.GetTempPath(), "hmx165_" + Guid.NewGuid().ToString("N") + ".2dlx");
            try
            {
                cs.Save2DLX(file);
                var read = new MCrossSection();
                read.Read2DLX(file);

                MPanel panel = Assert.Single(read.Panels);
                Assert.Equal("Bottom", panel.Name);
                Assert.Equal(2, panel.Segments.Count);
                Assert.Equal(16.0, panel.Plates[1].Thickness, 6);
                // The saved file holds a CROSS_SECTION element.
                Assert.Contains("<CROSS_SECTION", File.ReadAllText(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ImportRefusesADefinedSectionAndReturnsTheFailureAsLog()
        {
            var cs = new MCrossSection();
            Converter2DLX.ConvertFrom2dlxObject(Bottom(), cs);

            // A second import does not throw: it returns the failure as a one-line log and leaves
            // the section with its single panel.
            string[] log = Converter2DLX.ConvertFrom2dlxObject(Bottom(), cs);

            Assert.Contains("Cross section is already defined.", Assert.Single(log));
            Assert.Single(cs.Panels);
        }

        [Fact]
        public void CodeConversionsAreInverseAndUnmappedValuesFallBack()
        {
            foreach (Materials m in Enum.GetValues(typeof(Materials)))
                Assert.Equal(m, Converter2DLX.ConvertMaterial(Converter2DLX.ConvertMaterial(m)));
            // AH36 has no Materials counterpart, so the reverse conversion throws.
            Assert.Throws<ApplicationException>(() => Converter2DLX.ConvertMaterial(MEnumSteelType.AH36));
            Assert.Equal(Section2DLXPANELPLATESide.CENTER, Converter2DLX.ConvertMaterialside(MEnumMaterialSide.Center));
            Assert.Equal(MEnumMaterialSide.Right, Converter2DLX.ConvertMaterialside(Section2DLXPANELPLATESide.RIGHT));

            // Nodes at Y -1 and 1 lie on both sides. A node at Y 0 lies on the line and does not
            // count, so (0, 0) and (1, 0) give false.
            Assert.True(ConvertHMX.HasStructureOnBothSidesOfTheCentreLine(new MList<MNode> { new MNode(-1, 0), new MNode(1, 0) }));
            Assert.False(ConvertHMX.HasStructureOnBothSidesOfTheCentreLine(new MList<MNode> { new MNode(0, 0), new MNode(1, 0) }));
        }
    }
}
