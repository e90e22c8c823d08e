/*
 * Holds one radial section's values, filled by GeneratePropellerPoints, plus 13 chordwise
 * SectionData entries. CalculateSections derives those entries from C, T, F and the static
 * chordwise tables.
 */
namespace GALDALOR.NMCP.Common.Graphics.Utilities
{
    public class PropellerData
    {
        public readonly SectionData[] Sections = new SectionData[13];
        private double _F;

        public PropellerData()
        {
            for (int i = 0; i < 13; i++)
            {
                Sections[i] = new SectionData();
            }
        }

        public double rR { get; set; }
        public double R { get; set; }
        public double C { get; set; }
        public double T { get; set; }

        public double F { get => _F; set => _F = value; }

        public double P { get; set; }
        /// <summary>
        /// Reads the same backing field as F, so it always equals F.
        /// </summary>
        public double Rake { get => _F; }

        public double DLE { get; set; }
        public double DTE { get; set; }

        public double e { get; set; }

        /// <summary>
        /// F, C and T must be set first, and ssd needs at least 13 entries. Each station gets t =
        /// T/2 - Curl * F and s = T - t, so t + s = T; T = 10, Curl 1 and F = 2 give t = 3 and s =
        /// 7.
        /// </summary>
        public void CalculateSections(SectionStaticData[] ssd)
        {
            double[] Thickness = new[]
            {
                0.05, 0.41817, 0.57617, 0.77733, 0.90283, 0.97583, 1,
                0.9725, 0.87817, 0.69983, 0.4195, 0.23585, 0.05
            };

            for (int i = 0; i < 13; i++)
            {
                Sections[i].X = this.C * ssd[i].c;
                Sections[i].T = this.T * Thickness[i];
                Sections[i].t = (Sections[i].T / 2) - (ssd[i].Curl * F);
                Sections[i].s = Sections[i].T - Sections[i].t;
            }
        }
    }
}
