/*
 * Holds the relative-displacement results data set in the static MCrossSection.RelDeflFeaResults
 * and saves it as an XML file inside the workspace attachments. The first read of FeaResultsDS
 * replaces that static with a fresh AnalysisModelDS filled from the attachment's input stream.
 * Save writes the data set back and accepts its pending changes.
 */
using System;
using System.Data;
using System.IO;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.CrossSection;
using GALDALOR.Nauticus.Hull.CrossSection.OM;

namespace GALDALOR.Nauticus.RuleInprocService.Model.RelativeDisplacements
{
    public class FeaResultsAttachment : AttachmentBase
    {
        private bool _isLoaded;

        public override string FileName { get; set; } = @"CrossSectionParts\RelDef FeaResults.xml";

        public FeaResultsAttachment()
        {
            // Goes through the setter, so creating an attachment clears any data set left in the
            // static. The next read of FeaResultsDS then loads from this attachment.
            FeaResultsDS = null;
        }

        public override string TypeName
        {
            get { return GetType().FullName; }
        }

        /// <summary>
        /// Writes and accepts changes whenever the static data set exists. It returns true only if
        /// that data set holds at least one position row, and false otherwise.
        /// </summary>
        public override bool Save(Stream stream)
        {
            if (MCrossSection.RelDeflFeaResults != null)
            {
                FeaResultsDS.WriteXml(stream);
                FeaResultsDS.AcceptChanges();
                if(MCrossSection.RelDeflFeaResults.CrossSectionPosition.Select().Length > 0)
                    return true;
            }

            return false;
        }

        internal AnalysisModelDS FeaResultsDS
        {
            get
            {
                if (!_isLoaded)
                    LoadAttachment();

                return MCrossSection.RelDeflFeaResults;
            }
            set { MCrossSection.RelDeflFeaResults = value; }
        }

        private void LoadAttachment()
        {
            // The flag is set before reading, so a failed read is not retried; the data set is
            // then left empty after the error has been logged.
            _isLoaded = true;
            MCrossSection.RelDeflFeaResults = new AnalysisModelDS();

            try
            {
                using (Stream stream = GetInputStream())
                {
                    // A missing or empty stream leaves the new data set empty.
                    if (stream != null && stream.Length > 0L)
                        MCrossSection.RelDeflFeaResults.ReadXml(stream);
                }
            }
            catch (Exception exception)
            {
                GALDALOR.Commons.Plugin.Service.LogService.Error("Can't read attachment '" + FileName + "'.", System.Reflection.MethodBase.GetCurrentMethod(), exception, true, false);
            }
        }
    }
}
