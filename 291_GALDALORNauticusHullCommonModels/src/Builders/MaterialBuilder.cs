/*
 * Turns material ids into cross-section material data for the hull model. BuildMaterial makes a
 * standalone material record from one id. SetCrossSectionMaterials finds the single cross-section
 * part that spans a given x position. It then fills the section's yield stresses, rule-dependent
 * material factors and material ids for the bottom, between, deck and above-deck zones. The rule
 * set comes from the ship data in the current workspace. WarnAboutMissingMaterials runs last and
 * replaces the "Missing material" log category with warnings for ids the material table does not
 * know.
 */
using System.Collections.Generic;
using GALDALOR.Common;
using GALDALOR.Nauticus.ShipData.Plugin.Model;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.StructuralModel;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Model;
using System.Linq;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CsisModel.Enums;
using GALDALOR.Nauticus.Hull.CsisModel;
using MEnumSteelType = GALDALOR.Nauticus.Hull.CrossSection.MEnumSteelType;

namespace GALDALOR.Nauticus.Hull.CommonModels.Builders
{
    public class MaterialBuilder
    {
        /// <summary>
        /// Build a material from the given material id
        /// </summary>
        /// <param name="materialId"></param>
       
        public static GALDALOR.Nauticus.Hull.CrossSection.MMaterial BuildMaterial(int materialId)
        {
            // Yield, tensile strength, name and steel type are all looked up by the same id. The
            // material factor is fixed at 1.0 here rather than taken from a rule set.
            // RefIdToCMaterials keeps the id so the record can be traced back to the table.
            return new GALDALOR.Nauticus.Hull.CrossSection.MMaterial()
            {
                SigmaF = Materials.GetYieldFromId(materialId),
                TensileStrength = Materials.GetTensileStrengthFromId(materialId),
                MaterialFactor = 1.0,
                Name = Materials.GetNameFromId(materialId),
                MaterialTypeId = (MEnumSteelType)Materials.GetMaterialTypeIdFromId(materialId),
                RefIdToCMaterials = materialId
            };
        }


        public static void SetCrossSectionMaterials(double xPositionInm, MCrossSection mCrossSection,
            IEnumerable<IStructuralPart> structuralParts)
        {
            // The `as` cast gives null when the current workspace is not a PluginWorkspace.
            // Shipdata then stays null and the default rule set further down is used.
            var ws = ServiceContainer.Current.Resolve<IWorkspaceService>().CurrentWorkspace as PluginWorkspace;
            var shipdata = ws?.Children.OfType<GALDALOR.Nauticus.ShipData.Plugin.Model.ShipData>()
                .FirstOrDefault();
            var mtrls = shipdata?.Materials;

            // Both bounds are inclusive, so a position on a shared boundary matches both
            // neighbours. For example, parts spanning 10–20 m and 20–30 m both match at x = 20 m,
            // which takes the multiple-sections path.
            CrossSectionPart[] csParts = structuralParts.OfType<CrossSectionPart>()
                .Where(a => a.XStart.ValueInMeter <= xPositionInm && a.XEnd.ValueInMeter >= xPositionInm).ToArray();

            CrossSectionPart csPart = null;
            if (csParts.Any())
            {
                csPart = csParts[0];
            }

            // This is true only when some matched part differs from the first one. An empty match
            // leaves csPart null and multiple false, so nothing is set and nothing is logged.
            var multiple = csParts.Any(memb => memb != csPart);
            if (multiple)
            {
                LogService.WarningMessage(Constants.LogServiceCalculateCategory, "Multiple cross sections are intersected. Common material properties will not be defined on calculated model.");
            }

            // With no match, or with several matches, every section material field keeps whatever
            // value it had before.
            if (!multiple && csPart != null)
            {
                //Get the material properties and material factors for the cross section:
                mCrossSection.Sigfb = Materials.GetYieldFromId(csPart.Material_Bottom);
                mCrossSection.HsHeightBott = csPart.HSSteel_Bottom.ValueInMillimeter;

                mCrossSection.Sigfs = Materials.GetYieldFromId(csPart.Material_Between);

                mCrossSection.Sigfd = Materials.GetYieldFromId(csPart.Material_Deck);
                mCrossSection.HsHeightDeck = csPart.HSSteel_Deck.ValueInMillimeter;

                mCrossSection.Sigfabv = Materials.GetYieldFromId(csPart.Material_AbDeck);

                // These defaults apply only when no ship data was found in the workspace.
                RuleCategories ruleCategory = RuleCategories.MELVENIX_RV30;
                int ruleVersion = 201807;
                ShipData.Plugin.Model.ShipData indata = shipdata;
                if (indata != null)
                {
                    ruleCategory = (RuleCategories)indata.ApplicableRules.RuleCategory;
                    ruleVersion = indata.ApplicableRules.RuleVersion;
                }

                // Material factors depend on the rule category and version, unlike the yields
                // above. So the rule set must be settled before these calls.
                mCrossSection.kMatB = Materials.GetMaterialFactorFromId(csPart.Material_Bottom, ruleCategory, ruleVersion);
                mCrossSection.kMatS = Materials.GetMaterialFactorFromId(csPart.Material_Between, ruleCategory, ruleVersion);
                mCrossSection.kMatD = Materials.GetMaterialFactorFromId(csPart.Material_Deck, ruleCategory, ruleVersion);
                mCrossSection.kMatAbv = Materials.GetMaterialFactorFromId(csPart.Material_AbDeck, ruleCategory, ruleVersion);

                mCrossSection.IdMatB = csPart.Material_Bottom;
                mCrossSection.IdMatS = csPart.Material_Between;
                mCrossSection.IdMatD = csPart.Material_Deck;
                mCrossSection.IdMatAbv = csPart.Material_AbDeck;

                // Also check that all the mateials actually exists, if not VL-NS is used for that structure ...
                WarnAboutMissingMaterials(csPart);
            }

        }

        /// <summary>
        /// Check if we are using material that does not exist in material database, if so we generate a warning
        /// </summary>
        /// <param name="csPart"></param>
        private static void WarnAboutMissingMaterials(CrossSectionPart csPart)
        {
            // The returned list is pruned in place below until only the unknown ids remain.
            var materialIds = csPart.GetUsedMaterialIds();

            // Remove materials that exist
            for (int i = materialIds.Count-1; i >= 0; i--)
            {
                // The loop walks backwards so that RemoveAt never shifts an element the loop has
                // not visited yet.
                if (Materials.Exist(materialIds[i]))
                {
                    materialIds.RemoveAt(i);
                }
            }

            //Clear old warnings
            LogService.ClearMessageCategory("Missing material");

            //Generate warning if something is missing
            if (materialIds.Count > 0)
            {
                // The warning is attached to the structures that use the unknown ids. If no
                // structure name comes back, this warning is skipped.
                var structName = csPart.WhoIsUsingMaterialId(materialIds);
                if (!string.IsNullOrWhiteSpace(structName))
                {
                    LogService.AddMessage(MessageType.Warning, "Missing material",
                        $"Model contain structure with missing material, VL-NS will be used in analysis. Please update model ({csPart.Position.Expression}) {csPart.Name}.", null,
                        structName, true);
                }
            }

            //Check material
            List<string>  missing = new List<string>();
            // This is a separate check on the four zone-level ids only. A missing zone material
            // can therefore raise this warning as well as the one above. Both stay in the log
            // because the category was cleared once, before either was added.
            if (!Materials.Exist(csPart.Material_Bottom))
            {
                missing.Add("'At bottom'");
            }
            if (!Materials.Exist(csPart.Material_Between))
            {
                missing.Add("'Between'");
            }
            if (!Materials.Exist(csPart.Material_Deck))
            {
                missing.Add("'At deck'");
            }
            if (!Materials.Exist(csPart.Material_AbDeck))
            {
                missing.Add("'Above strength deck'");
            }

            if (missing.Count > 0)
            {
                // The zone labels are joined into one hint, for example "Check 'At bottom', 'At
                // deck'".
                LogService.AddMessage(MessageType.Warning, "Missing material", 
                    $"Some material are missing in cross section properties for ({csPart.Position.Expression}) {csPart.Name}.", null,
                    $"Check {string.Join(", ", missing)}", true);
            }
        }
    }
}
