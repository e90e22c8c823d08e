/*
 * Wraps one plate limit warning for the import diagnosis and turns it into exactly one table row
 * plus its concept info. Category passes straight through from the warning. The record is filled
 * with empty strings wherever the warning lacks a value, then paired with the warning's panel
 * concept, the plate name, the panel script id and a level-two category of None.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    /// <summary>
    /// Turns a plate limit warning into its table row, mapped to the panel concept by the panel's script id.
    /// </summary>
    public class PlateLimitDiagnosisItem : IImportDiagnosisItem
    {
        private readonly PlateLimitWarning _warning;

        public EnumImportWarningCategory Category => _warning.Category;

        /// <summary>
        /// No null check is made here. A null warning fails on the first read of Category or on
        /// record creation.
        /// </summary>
        public PlateLimitDiagnosisItem(PlateLimitWarning plateLimitWarning)
        {
            _warning = plateLimitWarning;
        }

        public List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>> CreateWarningRecordsWithConceptInfo()
        {
            // A limit reference of any other type gives null here, so LimitID and LimitGuidID both
            // become empty strings.
            var limit = _warning.LimitReference as ExternalReference;
            var record = new PlateLimitWarningRecord
            {
                WarningMessage = _warning.Message,
                Panel_Name = _warning.PanelConcept?.ScriptableName ?? string.Empty,
                PanelScriptID = _warning.PanelConcept?.ScriptableName ?? string.Empty,
                PlateName = _warning.PlateName ?? string.Empty,
                IsRootCause = _warning.IsRootCause ? "Yes" : "No",
                LimitID = limit?.ID ?? string.Empty,
                LimitGuidID = limit?.GuidID?.ToString() ?? string.Empty,
            };
            // The list always holds one entry. Its concept tuple reuses the already defaulted
            // plate name and script id, so neither is null.
            return new List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>>
            {
                Tuple.Create<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(record,
                    Tuple.Create<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(_warning.PanelConcept, record.PlateName,
                        record.PanelScriptID, EnumImportWarningCategoryLevel2.None))
            };
        }
    }
}
