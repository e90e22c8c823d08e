/*
 * Produces the fixed-width text listing of the mass-elastic model. It returns two blocks: one for
 * masses (inertias) and dampers, and one for shaft (stiffness) elements, each with a three-line
 * header, a separator and one row per element. Column layout depends on whether any cylinder
 * belongs to a Vee engine, which adds a second firing-angle column. The first selected load case's
 * type decides, for certain propellers, which moment of inertia is printed. Damping cells show
 * either a damping value or a negatively signed dynamic magnifier. The result is shown only for
 * free analysis in text mode and needs no shaft or speed choice.
 */
using System;
using System.Text;
using System.Collections.Generic;
using GALDALOR.Brix.Units;
using System.Linq;
using GALDALOR.NMCP.Common.Unit;
using GALDALOR.NMCP.TorsionalVibration.Model.DataModel;
using GALDALOR.NMCP.TorsionalVibration.Model.Unit;

namespace GALDALOR.NMCP.TorsionalVibration.Model.Result
{
    public class InputDataMassElasticListOnlyResult : Result
    {
        public InputDataMassElasticListOnlyResult(string resultFolder, IResultContext context)
            : base(resultFolder, context)
        {

        }
        public override string GetResultName()
        {
            return "Input data (mass elastic list only)";
        }

        /// <summary>
        /// Get the text result information
        /// </summary>
        /// <returns></returns>
        public override IList<TextResultBlock> GetTextResult(IResultContext context)
        {
            var listResults = new List<TextResultBlock>();
            var unitBase = TvcDataModel.Current.UnitSystem;
            var selectedLoadCases = context.SelectedLoadCases.Values.ToList();
            // Only the first selected load case's value is used to pick an enabled load case from
            // the selected operating mode. Its Type is later compared for propeller rows.
            var selectedLcs = context.SelectedOperatingMode.EnabledLoadCaseList[selectedLoadCases[0]];

            var txtInertias = new TextResultBlock() { Title = "DATA FOR MASSES AND DAMPERS" + Environment.NewLine };
            var strbInertia = new StringBuilder();
            var containVee = false;
            var inertias = TvcDataModel.Current.GetElements<Inertia>();
            // One Vee-engine cylinder anywhere in the model switches the whole table to the wider
            // layout, even for rows of in-line engines.
            if (inertias.OfType<Cylinder>().Select(inertia => inertia)
                .Any(cylinder => Cylinder.ParentDiesel(cylinder).EngineType == DieselType.Vee))
                containVee = true;
            if (containVee)
            {
                // The Vee layout narrows the damping column from 17 to 15 characters and adds a
                // 10-character angle B column. This makes the columns before TYPE 84 characters
                // wide instead of 76, and the separator gets five extra dashes to match.
                strbInertia.AppendLine("Mass".PadRight(6) + "DESCRIPTION".PadRight(17) + "RPM".PadRight(9) + "MASS MOMENT".PadRight(17) + "DAMPING".PadRight(15) + "FIRING".PadRight(10) + "FIRING".PadRight(10) + "TYPE".PadRight(20));
                strbInertia.AppendLine("No".PadRight(6) + "".PadRight(17) + "RATIO".PadRight(9) + "OF INERTIA".PadRight(17) + "see note".PadRight(15) + "ANGLE A".PadRight(10) + "ANGLE B".PadRight(10));
                strbInertia.AppendLine("".PadRight(6) + "".PadRight(17) + "[-]".PadRight(9) + string.Format("[{0}]", unitBase.GetUnitName<MassMomentOfInertia>()).PadRight(17) + string.Format("[{0}]", unitBase.GetUnitName<TvcDamping>()).PadRight(15) + string.Format("[{0}]", unitBase.GetUnitName<Angle>()).PadRight(10) + string.Format("[{0}]", unitBase.GetUnitName<Angle>()).PadRight(10));
                strbInertia.AppendLine(GetSepratorLine() + "-----");
            }
            else
            {
                strbInertia.AppendLine("Mass".PadRight(6) + "DESCRIPTION".PadRight(17) + "RPM".PadRight(9) + "MASS MOMENT".PadRight(17) + "DAMPING".PadRight(17) + "FIRING".PadRight(10) + "TYPE".PadRight(20));
                strbInertia.AppendLine("No".PadRight(6) + "".PadRight(17) + "RATIO".PadRight(9) + "OF INERTIA".PadRight(17) + "see note".PadRight(17) + "ANGLE".PadRight(10));
                strbInertia.AppendLine("".PadRight(6) + "".PadRight(17) + "[-]".PadRight(9) + string.Format("[{0}]", unitBase.GetUnitName<MassMomentOfInertia>()).PadRight(17) + string.Format("[{0}]", unitBase.GetUnitName<TvcDamping>()).PadRight(17) + string.Format("[{0}]", unitBase.GetUnitName<Angle>()).PadRight(10));
                strbInertia.AppendLine(GetSepratorLine());
            }
            foreach (Inertia inertia in inertias)
            {
                var description = string.Empty;
                if (inertia.Description != null)
                {
                    description = inertia.Description;
                    // A description longer than 17 characters is cut to its first 16. For example,
                    // a 20-character text prints 16 characters, while a 17-character one is kept
                    // whole and fills the column.
                    if (description.Length > 17) description = description.Substring(0, 16);
                }
                // A zero dynamic magnifier prints the absolute damping in display units in E3
                // format. Any other value prints a minus sign and the magnifier, for example
                // magnifier 25 gives "-25.0", which the note under the table explains.
                var strTemp = inertia.DynamicMagnifier == 0 ? inertia.AbsDamping.GetDisplayUnitAmount().ToString("E3") : "-" + inertia.DynamicMagnifier.ToString("F1");
                var massDamping = strTemp;
                var strFiringAngleA = string.Empty;
                var strFiringAngleB = string.Empty;
                // Non-cylinder rows leave both angle cells blank. Angle A is filled for every
                // cylinder, while angle B only for cylinders of a Vee engine.
                if (inertia is Cylinder)
                {
                    var cylinder = inertia as Cylinder;
                    strFiringAngleA = cylinder.FiringAngleBankA.GetDisplayUnitAmount().ToString();
                    if (Cylinder.ParentDiesel(cylinder).EngineType == DieselType.Vee)
                        strFiringAngleB = cylinder.FiringAngleBankB.GetDisplayUnitAmount().ToString();
                }
                if (containVee)
                {
                    // When a propeller has the pitch type at index 1 and the chosen load case's
                    // type matches setting index 1, the row shows MomentOfInertia0Pitch instead of
                    // MomentOfInertia. The same test appears again in the non-Vee branch with the
                    // narrower columns.
                    if (inertia is Propeller && (inertia as Propeller).Type == Utility.PitchType[1] && selectedLcs.Type == Utility.LoadCaseSettings[1])
                    {
                        var propeller = inertia as Propeller;
                        strbInertia.AppendLine(propeller.Index.ToString().PadRight(6)
                                                + description.PadRight(17)
                                                + propeller.RpmRatio.ToString("F3").PadRight(9)
                                                + propeller.MomentOfInertia0Pitch.GetDisplayUnitAmount().ToString("E4").PadRight(17)
                                                + massDamping.PadRight(15)
                                                + strFiringAngleA.PadRight(10)
                                                + strFiringAngleB.PadRight(10)
                                                + propeller.GetAliasName());
                    }
                    else
                    {
                        strbInertia.AppendLine(inertia.Index.ToString().PadRight(6)
                                            + description.PadRight(17)
                                            + inertia.RpmRatio.ToString("F3").PadRight(9)
                                            + inertia.MomentOfInertia.GetDisplayUnitAmount().ToString("E4").PadRight(17)
                                            + massDamping.PadRight(15)
                                            + strFiringAngleA.PadRight(10)
                                            + strFiringAngleB.PadRight(10)
                                            + inertia.GetAliasName());
                    }
                }
                else if (inertia is Propeller && (inertia as Propeller).Type == Utility.PitchType[1] && selectedLcs.Type == Utility.LoadCaseSettings[1])
                {
                    var propeller = inertia as Propeller;
                    strbInertia.AppendLine(propeller.Index.ToString().PadRight(6)
                                                + description.PadRight(17)
                                                + propeller.RpmRatio.ToString("F3").PadRight(9)
                                                + propeller.MomentOfInertia0Pitch.GetDisplayUnitAmount().ToString("E4").PadRight(17)
                                                + massDamping.PadRight(17)
                                                + strFiringAngleA.PadRight(10)
                                                + propeller.GetAliasName());
                }
                else
                {
                    strbInertia.AppendLine(inertia.Index.ToString().PadRight(6)
                                            + description.PadRight(17)
                                            + inertia.RpmRatio.ToString("F3").PadRight(9)
                                            + inertia.MomentOfInertia.GetDisplayUnitAmount().ToString("E4").PadRight(17)
                                            + massDamping.PadRight(17)
                                            + strFiringAngleA.PadRight(10)
                                            + inertia.GetAliasName());
                }
            }
            // A blank line separates the rows from the note about the negative sign.
            strbInertia.AppendLine();
            strbInertia.AppendLine("Note: Negative sign on mass damping means dynamic magnifier");
            txtInertias.Content = strbInertia.ToString();
            listResults.Add(txtInertias);


            var txtStiffness = new TextResultBlock() { Title = "DATA FOR SHAFT ELEMENTS" };
            var strbStiffness = new StringBuilder();
            // The NODES column is 12 characters wide and holds two 6-character cells for the
            // origin and destination inertia indexes, which the data rows below fill.
            strbStiffness.AppendLine("SHAFT".PadRight(6) + "NODES".PadRight(12) + "RPM".PadRight(9) + "TORSIONAL".PadRight(17) + "DAMPING".PadRight(17) + "  DIAMETER".PadRight(16) + "TYPE".PadRight(20));
            strbStiffness.AppendLine("No".PadRight(6) + "".PadRight(12) + "RATIO".PadRight(9) + "STIFFNESS".PadRight(17) + "see note".PadRight(17) + "OUTER".PadRight(8) + "INNER".PadRight(8) + "".PadRight(20));
            strbStiffness.AppendLine(" ".PadRight(6) + "".PadRight(12) + "[-]".PadRight(9) + string.Format("[{0}]", unitBase.GetUnitName<RotationalStiffness>()).PadRight(17) + string.Format("[{0}]", unitBase.GetUnitName<TvcDamping>()).PadRight(17) + string.Format("[{0}]", unitBase.GetUnitName<Length>()).PadRight(8) + string.Format("[{0}]", unitBase.GetUnitName<Length>()).PadRight(8) + "".PadRight(20));
            strbStiffness.AppendLine(GetSepratorLine());
            foreach (Stiffness stiffness in TvcDataModel.Current.GetElements<Stiffness>())
            {
                // Shaft rows use relative damping, unlike the inertia rows, which use absolute
                // damping. They keep the same negative-sign convention for a nonzero dynamic
                // magnifier.
                var massDamping = stiffness.DynamicMagnifier == 0 ? stiffness.RelDamping.GetDisplayUnitAmount().ToString("E3") : "-" + stiffness.DynamicMagnifier.ToString("F1");

                // Stiffness is printed in E3 format and the outer and inner diameters in F1, all
                // in the unit system's display units named in the header.
                strbStiffness.AppendLine(stiffness.Index.ToString().PadRight(6)
                                        + stiffness.InertiaIndexOrg.ToString().PadRight(6)
                                        + stiffness.InertiaIndexDst.ToString().PadRight(6)
                                        + stiffness.RpmRatio.ToString("F3").PadRight(9)
                                        + stiffness.TorsionalStiffness.GetDisplayUnitAmount().ToString("E3").PadRight(17)
                                        + massDamping.PadRight(17)
                                        + stiffness.DiamOuter.GetDisplayUnitAmount().ToString("F1").PadRight(8)
                                        + stiffness.DiamInner.GetDisplayUnitAmount().ToString("F1").PadRight(8)
                                        + stiffness.GetAliasName());
            }
            strbStiffness.AppendLine();
            strbStiffness.AppendLine("Note: Negative sign on shaft damping means dynamic magnifier");
            txtStiffness.Content = strbStiffness.ToString();
            listResults.Add(txtStiffness);
            return listResults;
        }
        /// <summary>
        /// Shown only for free analysis in text mode, the opposite analysis condition from the
        /// results that require a non-free analysis.
        /// </summary>
        public override bool IsResultVisiable()
        {
            if (Context == null) return false;
            if (Context.IsFreeAnalysis && Context.IsTextResult) return true;
            return false;
        }

        /// <summary>
        /// The listing covers the whole model, so neither a shaft nor a speed has to be chosen.
        /// </summary>
        public override ResultNeedContextEnum NeedShaft
        {
            get
            {
                return ResultNeedContextEnum.No;
            }
        }

        public override ResultNeedContextEnum NeedSpeed
        {
            get
            {
                return ResultNeedContextEnum.No;
            }
        }
    }
}
