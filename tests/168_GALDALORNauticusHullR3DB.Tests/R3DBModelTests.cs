/*
 * Tests for the R3DB model, which reads a structure protocol XML into beams, joints, sections,
 * materials and response cases, then answers lookups on them. Beam and Joint build XML fragments,
 * and Xml puts them into one fixed model. Read writes that model to a temporary file, reads it and
 * deletes the file, passing an optional message log to collect warnings raised while reading. The
 * tests cover grouping by description, section properties, beam chains, interpolated responses and
 * writing a new file.
 */
using System;
using System.IO;
using System.Linq;
using GALDALOR.Common;
using GALDALOR.Nauticus.Hull.Basis.Trigonometry;
using GALDALOR.Nauticus.Hull.R3DB;
using Xunit;

namespace GALDALORNauticusHullR3DB.Tests
{
    public class R3DBModelTests
    {
        /// <summary>
        /// The direction vector (lx, ly) is the beam's local x axis, and (x1, y1) to (x2, y2) is
        /// its line. Every beam uses section T1 and material S235.
        /// </summary>
        private static string Beam(string name, string descr, double x1, double y1, double x2, double y2, double lx, double ly) =>
            $"<structure><straight_beam name='{name}'><description text='{descr}'/>" +
            "<local_system>" +
            $"<vector dir='x' x='{lx}' y='{ly}' z='0'/>" +
            "</local_system><segments><straight_segment section_ref='T1' material_ref='S235'><geometry><wire><line>" +
            $"<position end='1' x='{x1}' y='{y1}' z='0'/><position end='2' x='{x2}' y='{y2}' z='0'/>" +
            "</line></wire></geometry></straight_segment></segments></straight_beam></structure>";

        /// <summary>
        /// A joint needs only a name and an x position, with y and z always 0.
        /// </summary>
        private static string Joint(string name, double x) =>
            $"<structure><frame_joint name='{name}'><geometry><position x='{x}' y='0' z='0'/></geometry></frame_joint></structure>";

        /// <summary>
        /// Beam2 comes before Beam1, so sorting is tested. Beam3 runs along y. Joint2 and Joint4
        /// share x = 1, so reading must deal with a duplicate position. The response for Beam1
        /// lists par 1 before par 0.
        /// </summary>
        private static readonly string Xml =
            "<MELVENIX_structure_concept_protocol><model orientStiff='Longitudinal'><structure_domain><structures>" +
            Beam("Beam2", "Deck", 1, 0, 2, 0, 1, 0) + Beam("Beam1", "Deck", 0, 0, 1, 0, 1, 0) + Beam("Beam3", "Web", 1, 0, 1, 3, 0, 1) +
            Joint("Joint1", 0) + Joint("Joint2", 1) + Joint("Joint4", 1) +
            "</structures><properties><sections><section name='T1'><p3db_section type='92' dimensions='200/10/400/12/200/15'/></section></sections>" +
            "<materials><material name='S235'><isotropic_linear_material yield_stress='235000000'/></material></materials></properties></structure_domain>" +
            "<loadcases/>" +
            "<responsecases><responsecase loadcase_description_ref='LC1'><beam_response beam_ref='Beam1'><responses>" +
            "<response par='1' axial='4000000' NRel='0.8'/><response par='0' axial='2000000' NRel='0.4'/>" +
            "</responses></beam_response></responsecase></responsecases></model></MELVENIX_structure_concept_protocol>";

        /// <summary>
        /// Each call uses a new GUID file name, so parallel tests never share a file.
        /// </summary>
        private static R3DBModel Read(MessageLog log = null)
        {
            var file = Path.Combine(Path.GetTempPath(), "r3db_" + Guid.NewGuid().ToString("N") + ".xml");
            File.WriteAllText(file, Xml);
            var model = new R3DBModel(file);
            // The model must load, because the file was just written.
            Assert.True(model.ReadXML(log));
            File.Delete(file);
            return model;
        }

        [Fact]
        public void ReadsBeamsSectionsAndMaterials()
        {
            var model = Read();
            Assert.Equal("Longitudinal", model.OrientationStiffeners);
            Assert.Equal(3, model.GetBeams().Count);
            Assert.Equal(2, model.GetBeams("Deck").Count);
            var beam = model.GetBeam("Beam1");
            // Beam1 is second in the file yet has element number 1, so the number does not follow
            // the order in the file.
            Assert.Equal(1, beam.ElementNo);
            // The yield stress of 235000000 in the XML reads back as 235, a factor of 1e-6.
            Assert.Equal(235, beam.Material.YieldStress, 6);
            // type 92: 200/10/400/12/200/15 mm, height = 400 + 10 + 15
            Assert.Equal(0.425, beam.Section.HeightIncludingFlanges, 9);
            // The dimensions are given in mm and read back in m: flanges 0.2 by 0.01 and 0.2 by
            // 0.015, and a web 0.4 by 0.012.
            Assert.Equal(0.2 * 0.01 + 0.2 * 0.015 + 0.4 * 0.012, beam.CrossSectionArea, 9);
        }

        [Fact]
        public void PositionCodeFollowsTheDescriptionWhenNoneIsGiven()
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml("<straight_beam name='Beam7'><description text='ForLoad_LBhd'/></straight_beam>");
            // With no position code given, the code is derived from the description text. A null
            // second argument is accepted here.
            Assert.Equal(108, new R3DBBeam(doc.DocumentElement, null).PositionCode);
        }

        [Fact]
        public void LongitudinalChainsJoinConnectedBeamsSortedByX()
        {
            var model = Read();
            var chains = model.GetLongitudinalBeamChains(model.GetBeams());
            Assert.Single(chains);
            // Beam1 (x 0 to 1) and Beam2 (x 1 to 2) meet at x = 1 and form one chain ordered by x.
            // Beam3, whose local axis is y, is left out.
            Assert.Equal(new[] { "Beam1", "Beam2" }, chains[0].Select(b => b.Name).ToArray());
        }

        [Fact]
        public void BeamResponseInterpolatesAndScalesForces()
        {
            var response = Read().GetResponseCase("LC1").GetBeamResponse("Beam1");
            // The axial value at par 0.5 lies halfway between 2000000 and 4000000, which is
            // 3000000, and comes back scaled by 1e-6 to 3.0.
            Assert.Equal(3.0, response.GetResponse(ResponseComponentEnum.axial, 0.5), 9);
            // NRel is interpolated the same way, halfway between 0.4 and 0.8 gives 0.6, with no
            // scaling.
            Assert.Equal(0.6, response.GetResponse(ResponseComponentEnum.NRel, 0.5), 9);
            // A par outside the given 0 to 1 range gives 0 instead of being extrapolated.
            Assert.Equal(0.0, response.GetResponse(ResponseComponentEnum.NRel, 2.0));
            // A component not present in the XML gives 0.
            Assert.Equal(0.0, response.GetResponse(ResponseComponentEnum.TauRelYZ, 0.5));
        }

        [Fact]
        public void DuplicateJointPositionIsLoggedAndFirstJointKept()
        {
            var log = new MessageLog();
            var model = Read(log);
            // The duplicate position at x = 1 produces exactly one log message.
            Assert.Single(log);
            // At the shared position the joint read first, Joint2, is kept.
            Assert.Equal("Joint2", model.GetJoint(new Vector(1, 0, 0)).Name);
        }

        [Fact]
        public void AddedJointAndLoadCaseAreWrittenToNewFile()
        {
            var model = Read();
            // Adding a joint at a position already taken returns the existing joint instead of
            // making a new one.
            Assert.Same(model.GetJoint("Joint1"), model.AddJoint(new Vector(0, 0, 0)));
            var joint = model.AddJoint(new Vector(2, 0, 0));
            // The new name follows the highest existing number, Joint4, giving Joint5, and does
            // not come from the count of joints.
            Assert.Equal("Joint5", joint.Name);
            model.AddLoadCase("LC1", true);
            var file = Path.Combine(Path.GetTempPath(), "r3db_" + Guid.NewGuid().ToString("N") + ".xml");
            Assert.True(model.WriteNewXml(file));
            var copy = new R3DBModel(file);
            copy.ReadXML(null);
            File.Delete(file);
            // The added joint and the load case's active flag survive writing to a new file and
            // reading it back.
            Assert.Equal(2.0, copy.GetJoint("Joint5").Position.x);
            Assert.True(copy.GetLoadCase("LC1").IsActive);
        }

        [Fact]
        public void ReadXmlFailsWithoutFile()
        {
            // An empty path and a missing file both make ReadXML return false rather than throw.
            Assert.False(new R3DBModel("").ReadXML(null));
            Assert.False(new R3DBModel(Path.Combine(Path.GetTempPath(), "none.r3db.xml")).ReadXML(null));
        }
    }
}
