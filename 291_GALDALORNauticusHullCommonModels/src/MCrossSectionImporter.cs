/*
 * Builds a cross-section model from a 2DLX section object. It returns null when no section is
 * given; otherwise it creates an MCrossSection tagged with the script id and lets Converter2DLX
 * fill it from the section and ship. Each conversion message goes into the caller's list as a
 * warning. Any exception is rethrown wrapped, with the original as the inner exception.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Nauticus.Hull.CsisModel;
using GALDALOR.Nauticus.Hull.ExportImportHMX;

namespace GALDALOR.Nauticus.Hull.CommonModels
{
    internal static class MCrossSectionImporter
    {
        internal static CrossSection.MCrossSection Import2dlx(CsisShip ship, Section2DLX xCrossSection, string scriptId, string from, string to, BindingList<GALDALOR.Common.Message>messagesBindingList)
        {
            try
            {
                if (xCrossSection == null)
                    return null;
                var imprtedCs = new CrossSection.MCrossSection
                {
                    ScriptId = scriptId
                };
                var messages = GALDALOR.Nauticus.Hull.ExportImportHMX.Converter2DLX.ConvertFrom2dlxObject(xCrossSection, imprtedCs, ship);
                foreach (var item in messages)
                {
                    messagesBindingList.Add(GALDALOR.Common.Message.NewWarning(item, "", null));
                }
                // An extent is added only when both bounds hold text; if either is blank, the
                // section is returned without this extent.
                if (!string.IsNullOrWhiteSpace(from) && !string.IsNullOrWhiteSpace(to))
                {
                    imprtedCs.AddExtent(from, to, 0);
                }

                return imprtedCs;

            }
            catch (Exception exp)
            {
                throw new Exception("Failed to import 2dlx.", exp);
            }
        }
    }
}
