/*
 * Declares an import diagnosis with a category that yields warning records. Each record is paired
 * with a Guid-referencable object, two strings and a level-2 category.
 */
using System;
using System.Collections.Generic;
using GALDALOR.Commons.ModelCore;

namespace GALDALOR.Commons.Plugin.Interfaces
{
    public interface IImportDiagnosisItem
    {
        List<Tuple<IImportWarningRecord, Tuple<IReferencable<Guid>, string, string, EnumImportWarningCategoryLevel2>>> CreateWarningRecordsWithConceptInfo();
        EnumImportWarningCategory Category { get; }
    }
}
