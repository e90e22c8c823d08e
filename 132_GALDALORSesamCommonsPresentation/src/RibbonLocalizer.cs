/*
 * Replaces Actipro Ribbon's built-in UI strings with texts from the application's localization
 * service. Localize walks a fixed list of pairs, each pairing an Actipro SRName with a member of
 * the nested LocalizationKeys enum, and hands each pair to SetLocalizedString. That helper turns
 * both enum values into their member names, fetches the localized text for the key name, and
 * registers it as a custom string under the SRName name. The only state is the service passed to
 * the constructor, so Localize can be called again to reapply the texts it returns.
 */
using GALDALOR.Sesam.Commons.ApplicationCore;

namespace GALDALOR.Sesam.Commons.PresentationCore.Actipro
{
    public class RibbonLocalizer
    {
        /// <summary>
        /// Resource keys looked up in the localization service; the member name itself is the key,
        /// so renaming a member changes which text is fetched. Each member is used by exactly one
        /// call in Localize, and a new ribbon string needs both a member here and a matching call
        /// there.
        /// </summary>
        public enum LocalizationKeys
        {
            ApplicationButtonLabelText,
            ApplicationButtonScreenTipHeaderText,
            ColorPickerGalleryItemShadeDarkerToolTip,
            ColorPickerGalleryItemShadeLighterToolTip,
            CustomizeMenuItemMinimizeRibbonText,
            CustomizeMenuItemCustomizeQatText,
            CustomizeMenuItemAddToQatText,
            CustomizeQatMenuHeaderText,
            CustomizeMenuItemMoreCommandsText,
            CustomizeMenuItemRemoveFromQatText,
            CustomizeMenuItemShowAboveRibbonText,
            CustomizeMenuItemShowBelowRibbonText,
            CustomizeMenuItemShowQatAboveRibbonText,
            CustomizeMenuItemShowQatBelowRibbonText,
            CustomizeQatApplicationMenuText,
            CustomizeQatSeparatorText,
            CustomizeQatTabText,
            PopupGalleryFilterAllText,
            QuickAccessToolBarCustomizeButtonToolTip,
            QuickAccessToolBarOverflowButtonToolTip,
            RecentDocumentListHeaderText,
            RecentDocumentPinButtonPinAutomationName,
            RecentDocumentPinButtonUnpinAutomationName,
            RecentDocumentPinButtonPinToolTip,
            RecentDocumentPinButtonUnpinToolTip,
            RibbonWindowTitleBarButtonCloseToolTip,
            RibbonWindowTitleBarButtonMaximizeToolTip,
            RibbonWindowTitleBarButtonMinimizeToolTip,
            RibbonWindowTitleBarButtonRestoreToolTip,
            ScreenTipPressF1ForMoreHelpText,
            ScreenTipToggleMinimizationDownDescription,
            ScreenTipToggleMinimizationDownHeader,
            ScreenTipToggleMinimizationUpDescription,
            ScreenTipToggleMinimizationUpHeader
        }

        /// <summary>
        /// Source of every translated text; it is not checked for null, so a null service surfaces
        /// only when Localize first calls GetString.
        /// </summary>
        private readonly ILocalizationService localizationService;

        /// <summary>
        /// Only stores the service; no Actipro string is changed until Localize is called.
        /// </summary>
        public RibbonLocalizer(ILocalizationService localizationService)
        {
            this.localizationService = localizationService;
        }

        /// <summary>
        /// Issues one SetLocalizedString call per LocalizationKeys member, 34 in all; an SRName not
        /// listed here is not overridden by this class.
        /// </summary>
        public void Localize()
        {
            // Key names do not always equal the SRName: SRName.ApplicationButtonLabel is stored
            // under the name ApplicationButtonLabel but fetched with the key
            // ApplicationButtonLabelText, and the next line adds the same Text suffix.
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.ApplicationButtonLabel, LocalizationKeys.ApplicationButtonLabelText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.ApplicationButtonScreenTipHeader, LocalizationKeys.ApplicationButtonScreenTipHeaderText);
            // From here on the key names match the SRName names one for one.
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.ColorPickerGalleryItemShadeDarkerToolTip, LocalizationKeys.ColorPickerGalleryItemShadeDarkerToolTip);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.ColorPickerGalleryItemShadeLighterToolTip, LocalizationKeys.ColorPickerGalleryItemShadeLighterToolTip);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.CustomizeMenuItemMinimizeRibbonText, LocalizationKeys.CustomizeMenuItemMinimizeRibbonText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.CustomizeMenuItemCustomizeQatText, LocalizationKeys.CustomizeMenuItemCustomizeQatText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.CustomizeMenuItemAddToQatText, LocalizationKeys.CustomizeMenuItemAddToQatText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.CustomizeQatMenuHeaderText, LocalizationKeys.CustomizeQatMenuHeaderText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.CustomizeMenuItemMoreCommandsText, LocalizationKeys.CustomizeMenuItemMoreCommandsText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.CustomizeMenuItemRemoveFromQatText, LocalizationKeys.CustomizeMenuItemRemoveFromQatText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.CustomizeMenuItemShowAboveRibbonText, LocalizationKeys.CustomizeMenuItemShowAboveRibbonText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.CustomizeMenuItemShowBelowRibbonText, LocalizationKeys.CustomizeMenuItemShowBelowRibbonText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.CustomizeMenuItemShowQatAboveRibbonText, LocalizationKeys.CustomizeMenuItemShowQatAboveRibbonText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.CustomizeMenuItemShowQatBelowRibbonText, LocalizationKeys.CustomizeMenuItemShowQatBelowRibbonText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.CustomizeQatApplicationMenuText, LocalizationKeys.CustomizeQatApplicationMenuText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.CustomizeQatSeparatorText, LocalizationKeys.CustomizeQatSeparatorText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.CustomizeQatTabText, LocalizationKeys.CustomizeQatTabText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.PopupGalleryFilterAllText, LocalizationKeys.PopupGalleryFilterAllText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.QuickAccessToolBarCustomizeButtonToolTip, LocalizationKeys.QuickAccessToolBarCustomizeButtonToolTip);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.QuickAccessToolBarOverflowButtonToolTip, LocalizationKeys.QuickAccessToolBarOverflowButtonToolTip);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.RecentDocumentListHeaderText, LocalizationKeys.RecentDocumentListHeaderText);
            // Automation names go through the same path as visible texts, so accessibility labels
            // are localized together with tooltips.
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.RecentDocumentPinButtonPinAutomationName, LocalizationKeys.RecentDocumentPinButtonPinAutomationName);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.RecentDocumentPinButtonUnpinAutomationName, LocalizationKeys.RecentDocumentPinButtonUnpinAutomationName);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.RecentDocumentPinButtonPinToolTip, LocalizationKeys.RecentDocumentPinButtonPinToolTip);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.RecentDocumentPinButtonUnpinToolTip, LocalizationKeys.RecentDocumentPinButtonUnpinToolTip);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.RibbonWindowTitleBarButtonCloseToolTip, LocalizationKeys.RibbonWindowTitleBarButtonCloseToolTip);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.RibbonWindowTitleBarButtonMaximizeToolTip, LocalizationKeys.RibbonWindowTitleBarButtonMaximizeToolTip);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.RibbonWindowTitleBarButtonMinimizeToolTip, LocalizationKeys.RibbonWindowTitleBarButtonMinimizeToolTip);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.RibbonWindowTitleBarButtonRestoreToolTip, LocalizationKeys.RibbonWindowTitleBarButtonRestoreToolTip);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.ScreenTipPressF1ForMoreHelpText, LocalizationKeys.ScreenTipPressF1ForMoreHelpText);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.ScreenTipToggleMinimizationDownDescription, LocalizationKeys.ScreenTipToggleMinimizationDownDescription);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.ScreenTipToggleMinimizationDownHeader, LocalizationKeys.ScreenTipToggleMinimizationDownHeader);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.ScreenTipToggleMinimizationUpDescription, LocalizationKeys.ScreenTipToggleMinimizationUpDescription);
            SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName.ScreenTipToggleMinimizationUpHeader, LocalizationKeys.ScreenTipToggleMinimizationUpHeader);
        }

        /// <summary>
        /// Worked example: for SRName.CustomizeQatTabText and LocalizationKeys.CustomizeQatTabText
        /// both ToString calls yield "CustomizeQatTabText"; GetString is asked for that key with
        /// this object's type, and the result is handed to SR.SetCustomString under the same name.
        /// </summary>
        private void SetLocalizedString(global::ActiproSoftware.Products.Ribbon.SRName name, LocalizationKeys localizationKey)
        {
            // GetType() returns the runtime type, so a subclass of RibbonLocalizer passes its own
            // type rather than RibbonLocalizer to GetString; whatever GetString returns, including
            // null, is passed on unchanged.
            global::ActiproSoftware.Products.Ribbon.SR.SetCustomString(name.ToString(), localizationService.GetString(localizationKey.ToString(), GetType()));
        }
    }
}
