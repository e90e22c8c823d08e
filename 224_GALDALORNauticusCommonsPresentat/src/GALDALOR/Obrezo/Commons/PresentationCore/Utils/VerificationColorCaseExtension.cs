/*
 * Describe each VerificationColorCase as text and rules: its title, legend group, unit, number of
 * decimals and format string, and whether it is enabled and visible for the current view.
 * GetDescription builds on GetDisplayTitle and GetUnit, and GetPlottedPropertyName on
 * GetDescription, while the other methods are plain switches or comparisons over the enum.
 * IsVisible alone weighs view state, and its checks run in a fixed order in which the first return
 * wins. Cases a switch does not list fall back to an empty string, one decimal or false.
 */
using System;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Commons.PresentationCore.Utils;

namespace GALDALOR.Obrezo.Commons.PresentationCore.Utils
{
    /// <summary>
    /// Every method is an extension on VerificationColorCase and keeps no state.
    /// </summary>
    public static class VerificationColorCaseExtension
    {
        public static string GetDisplayTitle(this VerificationColorCase selectedCase)
        {
            // Watertight and PlateWatertight share one title, as do SpacingForCrossSection and
            // Spacing, so a title alone cannot tell those pairs apart. Default has no entry and,
            // like any unlisted value, gets an empty title.
            switch (selectedCase)
            {
                case VerificationColorCase.RestoreDefault:
                    return "Reset colours and labels";
                case VerificationColorCase.PositionCode:
                    return "Position code";
                case VerificationColorCase.BendingEffectiveness:
                    return "Bending effectiveness";
                case VerificationColorCase.ShearEffectiveness:
                    return "Shear effectiveness";
                case VerificationColorCase.PanelName:
                    return "Panel name";
                case VerificationColorCase.Watertight:
                case VerificationColorCase.PlateWatertight:
                    return "Watertight";
                case VerificationColorCase.Continuity:
                    return "Continuity";
                case VerificationColorCase.Material:
                    return "Material";
                case VerificationColorCase.Lock:
                    return "Calculation lock";
                case VerificationColorCase.PlateName:
                    return "Plate name";
                case VerificationColorCase.Thickness:
                    return "Plate thickness";
                case VerificationColorCase.ThicknessAndMaterial:
                    return "Plate thickness, material";
                case VerificationColorCase.SteelType:
                    return "Steel type";
                case VerificationColorCase.GeometrySide:
                    return "Side of geometry";
                case VerificationColorCase.PlateBendingEffectiveness:
                    return "Plate bending effectiveness";
                case VerificationColorCase.PlateShearEffectiveness:
                    return "Plate shear effectiveness";
                case VerificationColorCase.Profile:
                    return "Stiffener profile";
                case VerificationColorCase.ProfileAndMaterial:
                    return "Stiffener profile, material";
                case VerificationColorCase.WebAngle:
                    return "Stiffener web angle";
                case VerificationColorCase.EndConnections:
                    return "Stiffener end connections";
                case VerificationColorCase.ShearConnections:
                    return "Stiffener shear connections";
                case VerificationColorCase.PSMWebAngle:
                    return "PSM web angle";
                case VerificationColorCase.StiffenerPenetrationSlotAndLug:
                    return "Stiffener penetration, slot and lug";
                case VerificationColorCase.StiffenerConnectionDetail:
                    return "Stiffener connection detail";
                case VerificationColorCase.StiffenerConnectionBackingBracket:
                    return "Stiffener connection backing bracket";
                case VerificationColorCase.SpacingForCrossSection:
                case VerificationColorCase.Spacing:
                    return "Stiffener spacing";
                case VerificationColorCase.Span:
                    return "Stiffener span";
                case VerificationColorCase.BendingSpan:
                    return "Stiffener bending span";
                case VerificationColorCase.ShearSpan:
                    return "Stiffener shear span";
                case VerificationColorCase.EndFixity:
                    return "Stiffener end fixity";
                case VerificationColorCase.ConstructionType:
                    return "Construction type";
                case VerificationColorCase.WeldTgap:
                    return "Welding, modified tgap";
                case VerificationColorCase.WeldLengthEndConnections:
                    return "Weld leg length, end connection";
                case VerificationColorCase.WeldLengthBrktAndAttachment:
                    return "Weld leg length, brkt and attachment";
                case VerificationColorCase.WeldLengthShearConnections:
                    return "Weld leg length, shear connection";
                case VerificationColorCase.WeldLengthPenetration:
                    return "Weld leg length, penetration";
                default:
                    return string.Empty;
            }
        }

        public static bool IsEnabled(this VerificationColorCase selectedCase)
        {
            // PositionCode has a title and a legend header but is absent from this list, so it
            // reports as not enabled.
            return selectedCase == VerificationColorCase.Default ||
                   selectedCase == VerificationColorCase.BendingEffectiveness ||
                   selectedCase == VerificationColorCase.ShearEffectiveness ||
                   selectedCase == VerificationColorCase.PanelName ||
                   selectedCase == VerificationColorCase.Watertight ||
                   selectedCase == VerificationColorCase.Continuity ||
                   selectedCase == VerificationColorCase.Material ||
                   selectedCase == VerificationColorCase.Lock ||
                   selectedCase == VerificationColorCase.PlateName ||
                   selectedCase == VerificationColorCase.Thickness ||
                   selectedCase == VerificationColorCase.ThicknessAndMaterial ||
                   selectedCase == VerificationColorCase.SteelType ||
                   selectedCase == VerificationColorCase.GeometrySide ||
                   selectedCase == VerificationColorCase.PlateWatertight ||
                   selectedCase == VerificationColorCase.PlateBendingEffectiveness ||
                   selectedCase == VerificationColorCase.PlateShearEffectiveness ||
                   selectedCase == VerificationColorCase.Profile ||
                   selectedCase == VerificationColorCase.ProfileAndMaterial ||
                   selectedCase == VerificationColorCase.WebAngle ||
                   selectedCase == VerificationColorCase.EndConnections ||
                   selectedCase == VerificationColorCase.ShearConnections ||
                   selectedCase == VerificationColorCase.PSMWebAngle ||
                   selectedCase == VerificationColorCase.StiffenerPenetrationSlotAndLug ||
                   selectedCase == VerificationColorCase.StiffenerConnectionDetail ||
                   selectedCase == VerificationColorCase.StiffenerConnectionBackingBracket ||
                   selectedCase == VerificationColorCase.SpacingForCrossSection ||
                   selectedCase == VerificationColorCase.Spacing ||
                   selectedCase == VerificationColorCase.Span ||
                   selectedCase == VerificationColorCase.BendingSpan ||
                   selectedCase == VerificationColorCase.ShearSpan ||
                   selectedCase == VerificationColorCase.EndFixity ||
                   selectedCase == VerificationColorCase.ConstructionType ||
                   selectedCase == VerificationColorCase.WeldTgap ||
                   selectedCase == VerificationColorCase.WeldLengthEndConnections ||
                   selectedCase == VerificationColorCase.WeldLengthBrktAndAttachment ||
                   selectedCase == VerificationColorCase.WeldLengthShearConnections ||
                   selectedCase == VerificationColorCase.WeldLengthPenetration ||
                   selectedCase == VerificationColorCase.RestoreDefault;
        }

        public static bool IsVisible(this VerificationColorCase selectedCase, PanelViewModeEnum panelViewMode, bool isHSLC, bool isCsrh, bool isInPlaneView, bool isSpanSelectionMode, bool isGlobalModel, bool useGen2ConnectionsOnLongitudinalStiffeners, bool is3DView)
        {
            // Individual mode runs through blocks in order: exclusions under isHSLC and isCsrh,
            // the global-model block, the in-plane block, the connection-generation rules, then a
            // final list of shown cases. An earlier return decides, so a case shown by the global
            // block never reaches the connection-generation rules, and a case that matches nothing
            // ends hidden.
            if (panelViewMode == PanelViewModeEnum.Individual)
            {
                if (isHSLC)
                {
                    // Under isHSLC the connection, weld, construction type and PSM web angle cases
                    // are hidden whatever the other flags say.
                    if (selectedCase == VerificationColorCase.EndConnections ||
                        selectedCase == VerificationColorCase.ShearConnections ||
                        selectedCase == VerificationColorCase.PSMWebAngle ||
                        selectedCase == VerificationColorCase.ConstructionType ||
                        selectedCase == VerificationColorCase.WeldTgap ||
                        selectedCase == VerificationColorCase.WeldLengthEndConnections ||
                        selectedCase == VerificationColorCase.WeldLengthBrktAndAttachment ||
                        selectedCase == VerificationColorCase.WeldLengthShearConnections ||
                        selectedCase == VerificationColorCase.WeldLengthPenetration)
                    {
                        return false;
                    }
                }

                if (isCsrh)
                {
                    // Under isCsrh only these two are removed; other cases continue to the later
                    // checks.
                    if (selectedCase == VerificationColorCase.ConstructionType ||
                        selectedCase == VerificationColorCase.WeldTgap)
                    {
                        return false;
                    }
                }

                if (isGlobalModel)
                {
                    // In a global model these cases are hidden in every view; the switch has no
                    // default, so other cases carry on.
                    switch (selectedCase)
                    {
                        case VerificationColorCase.Lock:
                        case VerificationColorCase.EndConnections:
                        case VerificationColorCase.ShearConnections:
                        case VerificationColorCase.SpacingForCrossSection:
                        case VerificationColorCase.WeldTgap:
                        case VerificationColorCase.WeldLengthEndConnections:
                        case VerificationColorCase.WeldLengthShearConnections:
                            return false;
                    }

                    if (is3DView)
                    {
                        // In a global 3D view the spacing and span cases, PSMWebAngle,
                        // ConstructionType and two weld cases are hidden.
                        if (selectedCase == VerificationColorCase.Spacing ||
                            selectedCase == VerificationColorCase.Span ||
                            selectedCase == VerificationColorCase.BendingSpan ||
                            selectedCase == VerificationColorCase.ShearSpan ||
                            selectedCase == VerificationColorCase.PSMWebAngle ||
                            selectedCase == VerificationColorCase.ConstructionType ||
                            selectedCase == VerificationColorCase.WeldLengthBrktAndAttachment ||
                            selectedCase == VerificationColorCase.WeldLengthPenetration)
                        {
                            return false;
                        }

                        // These three are shown in a global 3D view without consulting
                        // useGen2ConnectionsOnLongitudinalStiffeners, which decides them only
                        // further down; StiffenerConnectionDetail with the flag false is still
                        // visible here.
                        if (selectedCase == VerificationColorCase.StiffenerPenetrationSlotAndLug ||
                            selectedCase == VerificationColorCase.StiffenerConnectionDetail ||
                            selectedCase == VerificationColorCase.StiffenerConnectionBackingBracket)
                        {
                            return true;
                        }
                    }
                    else if (!isInPlaneView)
                    {
                        // Global model, neither 3D nor in-plane: these are shown outright, again
                        // ahead of the connection-generation rules, so WeldLengthPenetration is
                        // visible even with the flag false unless isHSLC hid it. Outside span
                        // selection, this is the only place Spacing becomes visible.
                        switch (selectedCase)
                        {
                            case VerificationColorCase.PSMWebAngle:
                            case VerificationColorCase.Spacing:
                            case VerificationColorCase.Span:
                            case VerificationColorCase.BendingSpan:
                            case VerificationColorCase.ShearSpan:
                            case VerificationColorCase.ConstructionType:
                            case VerificationColorCase.WeldLengthBrktAndAttachment:
                            case VerificationColorCase.WeldLengthPenetration:
                            case VerificationColorCase.StiffenerPenetrationSlotAndLug:
                            case VerificationColorCase.StiffenerConnectionDetail:
                            case VerificationColorCase.StiffenerConnectionBackingBracket:
                                return true;
                        }
                    }
                }

                // Reached by global and non-global models alike when the global block did not
                // return.
                if (isInPlaneView)
                {
                    if (selectedCase == VerificationColorCase.SpacingForCrossSection ||
                        selectedCase == VerificationColorCase.PlateBendingEffectiveness ||
                        selectedCase == VerificationColorCase.PlateShearEffectiveness)
                    {
                        return false;
                    }

                    // EndFixity is visible nowhere else in Individual mode.
                    if (selectedCase == VerificationColorCase.Spacing ||
                        selectedCase == VerificationColorCase.Span ||
                        selectedCase == VerificationColorCase.BendingSpan ||
                        selectedCase == VerificationColorCase.ShearSpan ||
                        selectedCase == VerificationColorCase.EndFixity)
                    {
                        return isSpanSelectionMode;
                    }

                    // Outside an in-plane view these two reach no true return, so they are hidden
                    // there.
                    if (selectedCase == VerificationColorCase.PlateName ||
                        selectedCase == VerificationColorCase.PlateWatertight)
                    {
                        return !isSpanSelectionMode;
                    }

                    if (isSpanSelectionMode)
                    {
                        // In span selection mode the material, lock, thickness, steel type and
                        // profile cases are hidden.
                        if (selectedCase == VerificationColorCase.Material ||
                            selectedCase == VerificationColorCase.Lock ||
                            selectedCase == VerificationColorCase.Thickness ||
                            selectedCase == VerificationColorCase.ThicknessAndMaterial ||
                            selectedCase == VerificationColorCase.SteelType ||
                            selectedCase == VerificationColorCase.Profile ||
                            selectedCase == VerificationColorCase.ProfileAndMaterial)
                        {
                            return false;
                        }
                    }

                    // Isolatd stiffeners should never have any connections
                    switch (selectedCase)
                    {
                        case VerificationColorCase.GeometrySide:
                        case VerificationColorCase.EndConnections:
                        case VerificationColorCase.ShearConnections:
                        case VerificationColorCase.ConstructionType:
                        case VerificationColorCase.WebAngle:
                        case VerificationColorCase.PSMWebAngle:
                        case VerificationColorCase.WeldTgap:
                        case VerificationColorCase.WeldLengthEndConnections:
                        case VerificationColorCase.WeldLengthBrktAndAttachment:
                        case VerificationColorCase.WeldLengthShearConnections:
                        case VerificationColorCase.WeldLengthPenetration:
                            return false;
                    }

                    // In an in-plane 3D view these three fall through to the flag check below.
                    if (selectedCase == VerificationColorCase.StiffenerPenetrationSlotAndLug ||
                        selectedCase == VerificationColorCase.StiffenerConnectionDetail ||
                        selectedCase == VerificationColorCase.StiffenerConnectionBackingBracket)
                    {
                        if (!is3DView)
                        {
                            return true;
                        }
                    }
                }

                // The connection cases split by generation: the three detail cases and the bracket
                // and penetration weld lengths follow useGen2ConnectionsOnLongitudinalStiffeners,
                // and the end, shear, tgap and remaining weld length cases follow its negation. In
                // a non-global view that is not in-plane, with the flag true,
                // WeldLengthPenetration is shown and WeldTgap hidden.
                if (selectedCase == VerificationColorCase.StiffenerPenetrationSlotAndLug ||
                    selectedCase == VerificationColorCase.StiffenerConnectionDetail ||
                    selectedCase == VerificationColorCase.StiffenerConnectionBackingBracket)
                {
                    return useGen2ConnectionsOnLongitudinalStiffeners;
                }

                if (selectedCase == VerificationColorCase.WeldLengthBrktAndAttachment ||
                    selectedCase == VerificationColorCase.WeldLengthPenetration)
                {
                    return useGen2ConnectionsOnLongitudinalStiffeners;
                }

                if (selectedCase == VerificationColorCase.EndConnections ||
                    selectedCase == VerificationColorCase.ShearConnections ||
                    selectedCase == VerificationColorCase.WeldTgap ||
                    selectedCase == VerificationColorCase.WeldLengthEndConnections ||
                    selectedCase == VerificationColorCase.WeldLengthShearConnections)
                {
                    return !useGen2ConnectionsOnLongitudinalStiffeners;
                }

                // Cases that survived every earlier check are shown only if listed here. Spacing,
                // EndFixity, PlateName, PlateWatertight, Default, PanelName, Watertight,
                // Continuity and the two panel effectiveness cases are not, so here they end
                // hidden.
                if (selectedCase == VerificationColorCase.RestoreDefault ||
                    selectedCase == VerificationColorCase.Material ||
                    selectedCase == VerificationColorCase.Lock ||
                    selectedCase == VerificationColorCase.Thickness ||
                    selectedCase == VerificationColorCase.ThicknessAndMaterial ||
                    selectedCase == VerificationColorCase.SteelType ||
                    selectedCase == VerificationColorCase.GeometrySide ||
                    selectedCase == VerificationColorCase.PlateBendingEffectiveness ||
                    selectedCase == VerificationColorCase.PlateShearEffectiveness ||
                    selectedCase == VerificationColorCase.Profile ||
                    selectedCase == VerificationColorCase.ProfileAndMaterial ||
                    selectedCase == VerificationColorCase.WebAngle ||
                    selectedCase == VerificationColorCase.PSMWebAngle ||
                    selectedCase == VerificationColorCase.ConstructionType ||
                    selectedCase == VerificationColorCase.SpacingForCrossSection ||
                    selectedCase == VerificationColorCase.Span ||
                    selectedCase == VerificationColorCase.BendingSpan ||
                    selectedCase == VerificationColorCase.ShearSpan)
                {
                    return true;
                }
            }
            else if (panelViewMode == PanelViewModeEnum.Family)
            {
                // Family mode reads only isGlobalModel and isInPlaneView; the other flags have no
                // effect.
                if (isGlobalModel)
                {
                    if (selectedCase == VerificationColorCase.PanelName)
                    {
                        return false;
                    }
                }

                if (isInPlaneView)
                {
                    if (selectedCase == VerificationColorCase.BendingEffectiveness ||
                        selectedCase == VerificationColorCase.ShearEffectiveness)
                    {
                        return false;
                    }

                    // Continuity is not in the list below, so it is shown only in an in-plane
                    // view.
                    if (selectedCase == VerificationColorCase.Continuity)
                    {
                        return true;
                    }
                }

                // Other Family cases are shown only if listed here, so plate and stiffener cases
                // are hidden in this mode.
                if (selectedCase == VerificationColorCase.RestoreDefault ||
                    selectedCase == VerificationColorCase.Default ||
                    selectedCase == VerificationColorCase.BendingEffectiveness ||
                    selectedCase == VerificationColorCase.ShearEffectiveness ||
                    selectedCase == VerificationColorCase.PanelName ||
                    selectedCase == VerificationColorCase.Watertight)
                {
                    return true;
                }
            }

            // Any other PanelViewModeEnum value, and any unmatched case, ends here as hidden.
            return false;
        }

        public static string GetLegendHeader(this VerificationColorCase selectedCase)
        {
            // Default and RestoreDefault belong to no group and get an empty header, like any
            // unlisted value.
            switch (selectedCase)
            {
                case VerificationColorCase.PositionCode:
                case VerificationColorCase.BendingEffectiveness:
                case VerificationColorCase.ShearEffectiveness:
                case VerificationColorCase.PanelName:
                case VerificationColorCase.Watertight:
                case VerificationColorCase.Continuity:
                    return "Geometry";
                case VerificationColorCase.Material:
                case VerificationColorCase.Lock:
                    return "Scantlings";
                case VerificationColorCase.PlateName:
                case VerificationColorCase.Thickness:
                case VerificationColorCase.ThicknessAndMaterial:
                case VerificationColorCase.SteelType:
                case VerificationColorCase.PlateWatertight:
                case VerificationColorCase.GeometrySide:
                case VerificationColorCase.PlateBendingEffectiveness:
                case VerificationColorCase.PlateShearEffectiveness:
                    return "Plates";
                case VerificationColorCase.Profile:
                case VerificationColorCase.ProfileAndMaterial:
                case VerificationColorCase.WebAngle:
                case VerificationColorCase.EndConnections:
                case VerificationColorCase.ShearConnections:
                case VerificationColorCase.PSMWebAngle:
                case VerificationColorCase.SpacingForCrossSection:
                case VerificationColorCase.Spacing:
                case VerificationColorCase.Span:
                case VerificationColorCase.BendingSpan:
                case VerificationColorCase.ShearSpan:
                case VerificationColorCase.EndFixity:
                case VerificationColorCase.ConstructionType:
                case VerificationColorCase.WeldTgap:
                case VerificationColorCase.WeldLengthEndConnections:
                case VerificationColorCase.WeldLengthShearConnections:
                case VerificationColorCase.WeldLengthBrktAndAttachment:
                case VerificationColorCase.WeldLengthPenetration:
                case VerificationColorCase.StiffenerPenetrationSlotAndLug:
                case VerificationColorCase.StiffenerConnectionDetail:
                case VerificationColorCase.StiffenerConnectionBackingBracket:
                    return "Stiffeners";
                default:
                    return string.Empty;
            }
        }

        public static string GetUnit(this VerificationColorCase selectedCase)
        {
            // An empty result means no unit, which GetDescription checks for before adding
            // brackets.
            switch (selectedCase)
            {
                case VerificationColorCase.Thickness:
                case VerificationColorCase.SpacingForCrossSection:
                case VerificationColorCase.Spacing:
                case VerificationColorCase.Span:
                case VerificationColorCase.BendingSpan:
                case VerificationColorCase.ShearSpan:
                case VerificationColorCase.WeldTgap:
                case VerificationColorCase.WeldLengthEndConnections:
                case VerificationColorCase.WeldLengthShearConnections:
                case VerificationColorCase.WeldLengthBrktAndAttachment:
                case VerificationColorCase.WeldLengthPenetration:
                    return "mm";
                case VerificationColorCase.BendingEffectiveness:
                case VerificationColorCase.ShearEffectiveness:
                case VerificationColorCase.PlateBendingEffectiveness:
                case VerificationColorCase.PlateShearEffectiveness:
                    return "%";
                case VerificationColorCase.WebAngle:
                case VerificationColorCase.PSMWebAngle:
                    return "deg";
                default:
                    return string.Empty;
            }
        }

        public static string GetDescription(this VerificationColorCase selectedCase, string displayTitle)
        {
            // ThicknessAndMaterial has no unit of its own, so it ignores displayTitle and borrows
            // the thickness text: GetDescription(Thickness, "Plate thickness") gives "Plate
            // thickness [mm]", and this returns "Plate thickness [mm], material".
            if (selectedCase == VerificationColorCase.ThicknessAndMaterial)
            {
                return GetDescription(VerificationColorCase.Thickness, GetDisplayTitle(VerificationColorCase.Thickness)) + ", material";
            }

            string unit = GetUnit(selectedCase);
            if (!string.IsNullOrEmpty(unit))
            {
                // For example, Span with the title "Stiffener span" becomes "Stiffener span [mm]".
                return displayTitle + " [" + unit + "]";
            }

            return displayTitle;
        }

        public static string GetPlottedPropertyName(this VerificationColorCase selectedCase, string displayTitle)
        {
            // Takes the same "Plate thickness [mm], material" text as GetDescription; the empty
            // title passed is unused on that path. Other cases return displayTitle as given, with
            // no unit added.
            if (selectedCase == VerificationColorCase.ThicknessAndMaterial)
            {
                return GetDescription(selectedCase, string.Empty);
            }

            return displayTitle;
        }

        public static int GetNumberNumberOfDecimals(this VerificationColorCase selectedCase)
        {
            // Angles and effectiveness percentages are shown as whole numbers; every other case,
            // Default included, gets one decimal.
            switch (selectedCase)
            {
                case VerificationColorCase.WebAngle:
                case VerificationColorCase.BendingEffectiveness:
                case VerificationColorCase.ShearEffectiveness:
                case VerificationColorCase.PlateBendingEffectiveness:
                case VerificationColorCase.PlateShearEffectiveness:
                case VerificationColorCase.PSMWebAngle:
                    return 0;
                default:
                    return 1;
            }
        }

        public static string DisplayFormat(this VerificationColorCase selectedCase, int numberOfDecimals)
        {
            // "N" adds group separators and "F" does not, so with zero decimals the spacing and
            // span cases get "F0" and 1500 prints as "1500", while Thickness gets "N0" and prints
            // "1,500" in a culture that groups with commas.
            if (numberOfDecimals == 0)
            {
                if (selectedCase == VerificationColorCase.SpacingForCrossSection ||
                    selectedCase == VerificationColorCase.Spacing ||
                    selectedCase == VerificationColorCase.Span ||
                    selectedCase == VerificationColorCase.BendingSpan ||
                    selectedCase == VerificationColorCase.ShearSpan)
                {
                    return numberOfDecimals < 0 ? "E" + (-numberOfDecimals) : "F" + numberOfDecimals;
                }
            }

            // A negative count selects scientific notation with that many digits, so -3 gives
            // "E3"; a count of 1 gives "N1", the format ColorCodeHelper uses for weld lengths.
            return numberOfDecimals < 0 ? "E" + (-numberOfDecimals) : "N" + numberOfDecimals;
        }
    }
}
