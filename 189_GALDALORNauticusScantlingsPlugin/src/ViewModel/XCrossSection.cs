/*
 * Presents a cross-section to a property grid with three string properties in the Scantling
 * category: ScriptableName and Name are plain auto-properties, while NameX always reads the fixed
 * text "Heisa" and ignores assignments.
 */
using System.ComponentModel;
using GALDALOR.Commons.StructuralModel.Model;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Nauticus.Hull.ExportImportHMX;
using System.Windows;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceGeometry;
using OBBEBEX.One.Geometry;



namespace GALDALOR.Nauticus.Scantlings.Plugin.ViewModel
{
    public class XCrossSection
    {
        /// <summary>
        /// The Category, DefaultValue and Description attributes only shape how property grids
        /// group and describe these members; they do not set initial values.
        /// </summary>
        [Category("Scantling")]
        [DefaultValue("")]
        [Description("Scriptable Name")]
        public string ScriptableName
        {
            get;
            set;
        }

        [Category("Scantling")]
        [DefaultValue("")]
        [Description("Scantling property")]
        public string NameX
        {
            get 
            {
                return "Heisa";

            }
            set
            {

            }
        }

        [Category("Scantling")]
        [DefaultValue("")]
        [Description("Scantling property")]
        public string Name
        {
            get;
            set;
        }
    }

}
