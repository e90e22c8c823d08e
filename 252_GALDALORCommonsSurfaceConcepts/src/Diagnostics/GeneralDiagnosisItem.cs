/*
 * Wraps a GeneralWarning for the report by copying its message and category and building one
 * GeneralWarningRecord that holds only the message.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using System;
using System.Collections.Generic;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class GeneralDiagnosisItem: IImportDiagnosisItem
    {
        public string Message { get; }
        public EnumImportWarningCategory Category { get; }
        private GeneralWarningRecord WarningRecord { get; }
        public GeneralDiagnosisItem(GeneralWarning generalWarning)
        {
            Message = generalWarning.Message;
            Category = generalWarning.Category;
            WarningRecord = new GeneralWarningRecord() { WarningMessage = Message };
        }

        /// <summary>
        /// Returns one tuple with the record, a null referenced object, empty ID strings and a None
        /// level-2 category; Category stays on the item and is not written into the record.
        /// </summary>
        public List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>> CreateWarningRecordsWithConceptInfo()
        {
            return new List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>>() { new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(WarningRecord, new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(null, "", "", EnumImportWarningCategoryLevel2.None)) };
        }
    }
}
