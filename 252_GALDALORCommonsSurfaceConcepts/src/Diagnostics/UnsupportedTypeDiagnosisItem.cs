/*
 * Reports an unsupported type found during import as a single warning record. The constructor
 * stores the warning's Message as the text and Message2 as the type name in an
 * UnsupportedTypeRecord. CreateWarningRecordsWithConceptInfo returns one entry with no referenced
 * object, empty IDs and level-2 category None. UnsupportedTypeRecord answers false to both
 * comparison methods.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using System;
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.SurfaceConcepts.Diagnostics
{
    public class UnsupportedTypeDiagnosisItem : IImportDiagnosisItem
    {
        public EnumImportWarningCategory Category { get; }

        public string Message { get; }

        public string TypeName { get; }

        private UnsupportedTypeRecord WarningRecord { get; }

        public UnsupportedTypeDiagnosisItem(GeneralWarningTwoStrings unsupportedTypeWarning)
        {
            Message = unsupportedTypeWarning.Message;
            TypeName = unsupportedTypeWarning.Message2;
            Category = unsupportedTypeWarning.Category;
            WarningRecord = new UnsupportedTypeRecord()
            {
                WarningMessage = Message,
                Type_Name = TypeName
            };
        }

        public List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>> CreateWarningRecordsWithConceptInfo()
        {
            // Builds a new list on each call but always wraps the same record instance created in
            // the constructor.
            return new List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, 
                EnumImportWarningCategoryLevel2>>>() {
                new Tuple<IImportWarningRecord,
                    Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(WarningRecord, 
                    new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(null, "", "",
                    EnumImportWarningCategoryLevel2.None)) };
        }
    }

    /// <summary>
    /// Warning row holding only a message and a type name.
    /// </summary>
    public class UnsupportedTypeRecord : IImportWarningRecord
    {
        private string _warningMessage;
        private string _Type_Name;

        public string WarningMessage
        {
            get
            {
                return _warningMessage;
            }
            set
            {
                _warningMessage = value;
            }
        }

        public string Type_Name
        {
            get
            {
                return _Type_Name;
            }
            set
            {
                _Type_Name = value;
            }
        }

        /// <summary>
        /// Always false, whatever the argument.
        /// </summary>
        public bool IsEqualTo(IImportWarningRecord other)
        {
            return false;
        }

        /// <summary>
        /// This record has no panel script ID, so it never matches another record.
        /// </summary>
        public bool HasSamePanelScriptID(IImportWarningRecord other)
        {
            return false;
        }
    }
}
