/*
 * Adapts a converter warning into the import-diagnosis shape. The constructor copies the warning's
 * message, identifiers, name and category, then builds one warning record from them, which the
 * item hands out paired with concept information. The record class is a mutable holder of string
 * fields. Its panel comparison matches records only by panel script identifier, and only against
 * records of the same class.
 */
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.SurfaceConcepts.Diagnostics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.StructuralModel.Diagnostics
{
    public class OcxConverterDiagnosisItem : IImportDiagnosisItem
    {
        public OcxConverterDiagnosisItem(OcxConverterWarning ocxConverterWarning)
        {
            Message = ocxConverterWarning.Message;
            GuidRef = ocxConverterWarning.GuidRef;
            Name = ocxConverterWarning.Name;
            Id = ocxConverterWarning.Id;
            Category = ocxConverterWarning.Category;

            // The initializer reads the properties assigned just above, so those assignments must
            // stay first; PanelScriptID and ChildID are set to empty strings, FaceID stays null,
            // and the record is marked as a root cause with the text Yes.
            WarningRecord = new OcxConverterWarningRecord()
            {
                WarningMessage = Message,
                PanelScriptID = "",
                ChildID = "",
                OcxGuidID = GuidRef,
                Name = Name,
                OcxID = Id,
                IsRootCause = "Yes"
            };
        }

        public EnumImportWarningCategory Category { get; }
        public string Message { get; }
        public string GuidRef { get; }
        public string Name { get; }
        public string Id { get; }
        /// <summary>
        /// Built once in the constructor; each call of CreateWarningRecordsWithConceptInfo puts
        /// this same instance into a new list.
        /// </summary>
        private OcxConverterWarningRecord WarningRecord { get; set; }

        /// <summary>
        /// Returns a single-element list pairing the record with a tuple whose referencable part is
        /// null, whose two string parts both carry the record's OcxGuidID, and whose second-level
        /// category is None.
        /// </summary>
        public List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>> CreateWarningRecordsWithConceptInfo()
        {
            return new List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>>
            {
                new Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>(WarningRecord,
                    new Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>(null, WarningRecord.OcxGuidID, WarningRecord.OcxGuidID,
                        EnumImportWarningCategoryLevel2.None)),
            };
        }
    }

    public class OcxConverterWarningRecord : IImportWarningRecord
    {
        private string _warningMessage;
        private string _Name;
        private string _PanelScriptID;
        private string _ChildID;
        /// <summary>
        /// FaceID is the one field the diagnosis item's constructor never sets, so it stays null
        /// unless a caller assigns it.
        /// </summary>
        private string _FaceID;
        private string _IsRootCause;
        private string _OcxID;
        private string _OcxGuidID;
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
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                _Name = value;
            }
        }
        public string PanelScriptID
        {
            get
            {
                return _PanelScriptID;
            }
            set
            {
                _PanelScriptID = value;
            }
        }
        public string ChildID
        {
            get
            {
                return _ChildID;
            }
            set
            {
                _ChildID = value;
            }
        }
        public string FaceID
        {
            get
            {
                return _FaceID;
            }
            set
            {
                _FaceID = value;
            }
        }

        public string IsRootCause
        {
            get
            {
                return _IsRootCause;
            }
            set
            {
                _IsRootCause = value;
            }
        }

        public string OcxID
        {
            get
            {
                return _OcxID;
            }
            set
            {
                _OcxID = value;
            }
        }

        public string OcxGuidID
        {
            get
            {
                return _OcxGuidID;
            }
            set
            {
                _OcxGuidID = value;
            }
        }



        public bool IsEqualTo(IImportWarningRecord other)
        {

            return false;
        }

        /// <summary>
        /// Check if 2 Warning records are from the same panel
        /// </summary>
        public bool HasSamePanelScriptID(IImportWarningRecord other)
        {
            // A null argument or a record of another class yields null here and so false; two
            // records made by the diagnosis item both hold empty PanelScriptIDs, so they compare
            // equal and the method returns true.
            var otherOcxWarningRec = other as OcxConverterWarningRecord;
            if (otherOcxWarningRec != null && otherOcxWarningRec.PanelScriptID == PanelScriptID)
            {
                return true;
            }
            return false;
        }


    }
}
