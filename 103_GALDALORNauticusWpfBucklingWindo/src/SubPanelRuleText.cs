using System;
using GALDALOR.Nauticus.Hull.CsisModel;

namespace GALDALOR.Nauticus.WpfBucklingWindows
{
    // Is used to modify sub panel sizes used as input in buckling checks.
    internal class SubPanelRuleText
    {
        /// <summary>
        /// Shrinks the sub-panel edge used for buckling on a curved panel and shifts its linearly
        /// varying edge stresses to the reduced length. The subPanel object is changed in place.
        /// </summary>
        internal static void GetReducedSubPanelSizeForRendaFen(
            IPlanePlateBuckling parentPanel,
            double radiusR,
            ref IPlanePlateBuckling subPanel)
        {
            // reduced sub panel edge lengths for MelveNix

            //Re - calculate the Sub - panel size if it is bounded by curved panel
            //          per 3.2.4 of MELVENIX standard(OBBEBEX - ST - 0033)
            //
            //          For the pressure IACS UR S33:
            //            Calculate the sub - panel size 'ts' for curved panel bounded by sub - panel with ‘ts’ size
            //            This ‘ts’ size shall not be greater than 6000mm and shall not be shorter than the sub - panel of ‘as’ size.

            // local variables
            // parent panel dimension used in the MelveNix rule formula
            double panel_a = parentPanel.d_b;

            // thickness of subpanel
            double subpanel_t = subPanel.t_p;

            // edge lengths and the output
            double subpanel_a = subPanel.a;
            double subpanel_b = subPanel.b;
            // Locations 1 and 2 are rotated, so the rule's "a" edge is the panel's b edge. The
            // same test later picks which edge and which stresses are written back.
            if (subPanel.SubPanelLocation == 1 || subPanel.SubPanelLocation == 2)
            {
                // rotate sub panel
                subpanel_a = subPanel.b;
                subpanel_b = subPanel.a;
            }

            // formulars set by MelveNix
            double factor_1 = 1;
            // Thickness weight: 1 up to 10, 0 from 20, linear between. For example, t = 15 gives
            // (20 - 15) / 10 = 0.5.
            if (subpanel_t >= 20)
            {
                factor_1 = 0;
            }
            else if (subpanel_t > 10)
            {
                factor_1 = (20 - subpanel_t) / 10;
            }

            // The aspect ratio uses the rotated edges. A zero b edge gives an infinite or NaN
            // ratio.
            double ratio_panel = subpanel_a / subpanel_b;
            double factor_2 = 0;
            // Aspect weight: 0 up to 0.7, 1 from 1.7, linear between. For example, a ratio of 1.2
            // gives 0.5.
            if (ratio_panel >= 1.7)
            {
                factor_2 = 1;
            }
            else if (ratio_panel > 0.7)
            {
                factor_2 = ratio_panel - 0.7;
            }

            // fater_3 andl factor_4 use in reduction forumular for a panel

            double factor_3 = System.Math.Pow(radiusR / (100 * subpanel_t), 2) * System.Math.Pow(subpanel_a / panel_a, 2) * System.Math.Sqrt(subpanel_a / subpanel_b);
            // factor_3 is never negative, so factor_4 stays in [0, 1). The reduced size therefore
            // stays positive and never exceeds the rule edge.
            double factor_4 = factor_3 / (factor_3 + 1);

            // calculated/reduced sub panel size 
            double reduced_a = subpanel_a * (1 - 0.45 * factor_1 * factor_2) * (1 - factor_4);


            // factor_5 is used in shear reduction
            double factor_5 = 1;
            // Shear weight: 1 up to 7, 0 from 11, linear between. The shear size shrinks by at
            // most 25%.
            if (subpanel_t >= 11)
            {
                factor_5 = 0;
            }
            else if (subpanel_t > 7)
            {
                factor_5 = (11 - subpanel_t) / 4;
            }

            // modified the size used for sheer calculation
            double reduced_shear = subpanel_a * (1 - 0.25 * factor_5);



            // if the size changed
            //	do a proportional transform for linear distributed load on edges
            //	e.g. sigma_x1 => sigma_x1+(sigma_x2-sigma_x1)/size_a*size_change;

            // save the panel orientation and its sizes
            double size_save_a = subPanel.a;
            double size_save_b = subPanel.b;

            double sigma1;
            double sigma2;

            if (subPanel.SubPanelLocation == 1 || subPanel.SubPanelLocation == 2)
            {
                // for Transverse effective sub panel
                subPanel.b = reduced_a;
                subPanel.shear_b = reduced_shear;

                // Modify output stress if size has changed
                sigma1 = subPanel.sigma_x1;
                sigma2 = subPanel.sigma_x2;
                // Stresses equal within 1e-6 are uniform and are kept as they are.
                if (System.Math.Abs(sigma1 - sigma2) >= 0.000001)
                {
                    // The reduced length is centred on the old edge. For example, 1000 reduced to
                    // 800 gives change1 = 100 and change2 = 900, so the new ends take the
                    // interpolated stresses at 10% and 90% of the old edge.
                    double size_change1 = 0.5 * (size_save_b - reduced_a);
                    double size_change2 = size_save_b - size_change1;

                    subPanel.sigma_x1 = sigma1 + size_change1 / size_save_b * (sigma2 - sigma1);
                    subPanel.sigma_x2 = sigma1 + size_change2 / size_save_b * (sigma2 - sigma1);
                }
            }
            else
            {
                // for Longituditnally oriented effective sub panel
                subPanel.a = reduced_a;
                subPanel.shear_a = reduced_shear;

                // Modify output stress if size has changed
                sigma1 = subPanel.sigma_y1;
                sigma2 = subPanel.sigma_y2;
                if (System.Math.Abs(sigma1 - sigma2) >= 0.000001)
                {
                    double size_change1 = 0.5 * (size_save_a - reduced_a);
                    double size_change2 = size_save_a - size_change1;

                    subPanel.sigma_y1 = sigma1 + size_change1 / size_save_a * (sigma2 - sigma1);
                    subPanel.sigma_y2 = sigma1 + size_change2 / size_save_a * (sigma2 - sigma1);
                }
            }
        }
    }
}
