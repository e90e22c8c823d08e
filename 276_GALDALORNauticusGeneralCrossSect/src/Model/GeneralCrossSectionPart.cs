/*
 * A cross-section part for standalone general sections, outside any vessel. Both constructors mark
 * it as General, set the standard spacing and span to 1 m, and switch on the applied standard
 * span. It offers only the XZ and YZ views, turns off missing-ship-data warnings, returns empty
 * position and watertight text, and never reports a scantlings cross section. It can write itself
 * as XML to a .xSect file and remembers where, so a later save can reuse that location.
 */
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.Plugin.Service;
using GALDALOR.Nauticus.CrossSection.Plugin.Model;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using GALDALOR.Nauticus.CrossSection.Plugin.Utils;

namespace GALDALOR.Nauticus.GeneralCrossSection.Plugin.Model
{
    public class GeneralCrossSectionPart : CrossSectionPart
    {
        /// <summary>
        /// Not written to the XML; it is set by SaveStandalone and by the import path.
        /// </summary>
        [XmlIgnore]
        public string FullFileLocation { get; set; }

        public string GetSuggestedFileNameWithoutExtension()
        {
            // For example, with an empty Name and ScriptableName "cs", the result is "cs".
            return !string.IsNullOrEmpty(Name) ? Name : ScriptableName;
        }

        public void SaveStandalone(string fileNamePath)
        {
            // A null or empty path returns without touching Name or FullFileLocation.
            if (string.IsNullOrEmpty(fileNamePath))
            {
                return;
            }

            FullFileLocation = fileNamePath;

            var xSerializer = new XmlSerializer(typeof(GeneralCrossSectionPart));
            TextWriter writer = null;

            try
            {
                // Name is reset from the file name before serializing, so the written XML carries
                // it; "D:\\Mid.xSect" gives "Mid".
                Name = Path.GetFileName(fileNamePath).Replace(".xSect", "");
                // StreamWriter creates the file or overwrites it, and the finally block closes it
                // even if serialization throws.
                writer = new StreamWriter(fileNamePath);
                xSerializer.Serialize(writer, this);
            }
            finally
            {
                writer?.Close();
            }
        }

        public bool CanSaveStandaloneToExistingLocation()
        {
            // True only when a location was recorded and a file still exists there.
            return !string.IsNullOrEmpty(FullFileLocation) && File.Exists(FullFileLocation);
        }

        public override IEnumerable<PanelViewModeEnum> SupportedModes { get; } = new List<PanelViewModeEnum>
                                                                                     {
                                                                                         PanelViewModeEnum.XZView,
                                                                                         PanelViewModeEnum.YZView
                                                                                     };

        /// <summary>
        /// XmlSerializer needs a public parameterless constructor, so deserialized parts go through
        /// this one.
        /// </summary>
        public GeneralCrossSectionPart()
        {
            SetCrossSectionType(CrossSectionType.CrossSectionType_General);

            StdSpacingExpression = "1 m";
            StdSpanExpression = "1 m";
            IsStandardSpanAppliedParameter.Value = true;
        }

        public GeneralCrossSectionPart(CompositeConcept parent, string name)
            : base(parent, name)
        {
            SetCrossSectionType(CrossSectionType.CrossSectionType_General);

            StdSpacingExpression = "1 m";
            StdSpanExpression = "1 m";
            IsStandardSpanAppliedParameter.Value = true;
        }

        protected override bool ShouldWarnAboutMissingShipData => false;

        public override string GetPositionAndWatertightString(UVSegment segment)
        {
            // General sections have no position or watertight text for any segment.
            return "";
        }

        public override bool IsSectionScantlingsCrossSection(out ICrossSectionPart cs)
        {
            cs = null;
            return false;
        }
    }
}
