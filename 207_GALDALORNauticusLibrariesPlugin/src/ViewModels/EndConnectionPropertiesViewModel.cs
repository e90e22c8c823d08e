/*
 * Supplies fixed, read-only help text for a property grid: one group lists mouse gestures and what
 * each does, and the other describes each field of an end connection. Each property is a
 * getter-only string with Category, DisplayName, ReadOnly and Description attributes from
 * System.ComponentModel. A grid that honours these attributes uses them to group, label, lock and
 * annotate each row. No value depends on instance state, so every instance shows the same text
 * whatever end connection is selected.
 */
using System.ComponentModel;

namespace GALDALOR.Nauticus.Libraries.Plugin.ViewModels
{
    /// <summary>
    /// Has no fields and no change notification, and needs none, since every getter returns a
    /// literal.
    /// </summary>
    public class EndConnectionPropertiesViewModel
    {
        #region Mouse Options
        /// <summary>
        /// These rows only document gestures and no click is handled here, so editing the text
        /// changes no behaviour; each getter repeats its Description.
        /// </summary>
        [Category("Mouse Options"), DisplayName("Left Click"), ReadOnly(true), Description("Zoom in to point")]
        public string LeftClick { get { return "Zoom in to point"; } }

        [Category("Mouse Options"), DisplayName("Ctrl+Left Click"), ReadOnly(true), Description("Zoom out from point")]
        public string CtrlLeftClick { get { return "Zoom out from point"; } }

        [Category("Mouse Options"), DisplayName("Shift+Left Click"), ReadOnly(true), Description("Drag")]
        public string ShiftLeftClick { get { return "Drag"; } }
        [Category("Mouse Options"), DisplayName("Ctrl+Shift+Left Click"), ReadOnly(true), Description("Zoom to region")]
        public string CtrlShiftLeftClick { get { return "Zoom to region"; } }

        [Category("Mouse Options"), DisplayName("Alt+Left Click"), ReadOnly(true), Description("Center to point")]
        public string AltLeftClick { get { return "Center to point"; } }

        [Category("Mouse Options"), DisplayName("Ctrl+Alt+Left Click"), ReadOnly(true), Description("Center & zoom in to point")]
        public string CtrlAltLeftClick { get { return "Center & zoom in to point"; } }

        [Category("Mouse Options"), DisplayName("Ctrl+Shift+Alt+Left Click"), ReadOnly(true), Description("Center & zoom out from point")]
        public string CtrlShiftAltLeftClick { get { return "Center & zoom out from point"; } }
        #endregion

        #region End Connections Information
        /// <summary>
        /// Category strings embed a backslash, so "End Connections Information\\General" is the
        /// single text End Connections Information\General; whether a grid shows it nested is up to
        /// the grid.
        /// </summary>
        [Category("End Connections Information\\General"), DisplayName("ID No."), ReadOnly(true), Description("ID No. of the End Connection")]
        public string IdNo
        {
            // Returns a description of the field, not an actual ID; every getter in this region
            // likewise returns a label, never data from an end connection.
            get { return "ID No. of the End Connection"; }
        }

        #region Bracket Types
        /// <summary>
        /// DisplayNames Aft and Fwd recur under Bracket Type, Length and Radius, so only the
        /// Category tells these rows apart.
        /// </summary>
        [Category("End Connections Information\\Bracket Type"), DisplayName("Aft"), ReadOnly(true), Description("Aft Bracket Type")]
        public string AftBracketType
        {
            get { return "Aft Bracket Type"; }
        }

        [Category("End Connections Information\\Bracket Type"), DisplayName("Fwd"), ReadOnly(true), Description("Fwd Bracket Type")]
        public string FwdBracketType
        {
            get { return "Fwd Bracket Type"; }
        }
        #endregion

        #region Bracket Lengths
        /// <summary>
        /// The unit is a literal [mm] suffix in the text, with no number or conversion behind it.
        /// </summary>
        [Category("End Connections Information\\Bracket Length"), DisplayName("Aft"), ReadOnly(true), Description("Aft Bracket Length [mm]")]
        public string AftBracketLength
        {
            get { return "Aft Bracket Length [mm]"; }
        }

        [Category("End Connections Information\\Bracket Length"), DisplayName("Fwd"), ReadOnly(true), Description("Fwd Bracket Length [mm]")]
        public string FwdBracketLength
        {
            get { return "Fwd Bracket Length [mm]"; }
        }
        #endregion

        #region Bracket Radii

        [Category("End Connections Information\\Bracket Radius"), DisplayName("Aft"), ReadOnly(true), Description("Aft Bracket Radius [mm]")]
        public string AftBracketRadius
        {
            get { return "Aft Bracket Radius [mm]"; }
        }

        [Category("End Connections Information\\Bracket Radius"), DisplayName("Fwd"), ReadOnly(true), Description("Fwd Bracket Radius [mm]")]
        public string FwdBracketRadius
        {
            get { return "Fwd Bracket Radius [mm]"; }
        }
        #endregion

        #region Soft Toe
        [Category("End Connections Information\\Soft Toe"), DisplayName("Radius"), ReadOnly(true), Description("Soft Toe Radius [mm]")]
        public string SoftToeRadius
        {
            get { return "Soft Toe Radius [mm]"; }
        }
        [Category("End Connections Information\\Soft Toe"), DisplayName("Length"), ReadOnly(true), Description("Soft Toe Length [mm]")]
        public string SoftToeLength
        {
            get { return "Soft Toe Length [mm]"; }
        }
        #endregion

        #region Tri Bracket
        [Category("End Connections Information\\Tri Bracket"), DisplayName("Bottom"), ReadOnly(true), Description("Bottom of the Tri Bracket [mm]")]
        public string TriBracketBottom
        {
            get { return "Bottom of the Tri Bracket [mm]"; }
        }
        [Category("End Connections Information\\Tri Bracket"), DisplayName("Height"), ReadOnly(true), Description("Height of the Tri Bracket [mm]")]
        public string TriBracketHeight
        {
            get { return "Height of the Tri Bracket [mm]"; }
        }
        [Category("End Connections Information\\Tri Bracket"), DisplayName("Top"), ReadOnly(true), Description("Top of the Tri Bracket [mm]")]
        public string TriBracketTop
        {
            get { return "Top of the Tri Bracket [mm]"; }
        }
        [Category("End Connections Information\\Tri Bracket"), DisplayName("Toe Scallop"), ReadOnly(true), Description("Toe Scallop of the Tri Bracket")]
        public string TriBracketToeScallop
        {
            get { return "Toe Scallop of the Tri Bracket"; }
        }
        #endregion

        #region Support Stiffeners
        /// <summary>
        /// Grouping follows the Category attribute, not the #region: this row sits in the Support
        /// Stiffeners region yet appears under its own Distance category.
        /// </summary>
        [Category("End Connections Information\\Distance"), DisplayName("Distance Stiff. Edge & Face End"), ReadOnly(true), Description("Distance to the Stiffener Edge & Face End")]
        public string Distance
        {
            get { return "Distance to the Stiffener Edge & Face End"; }
        }
        [Category("End Connections Information\\Support Stiffener"), DisplayName("Stiffener"), ReadOnly(true), Description("Stiffener type")]
        public string Stiffener
        {
            // Unlike the rows above, the returned text starts with "The" and so differs from the
            // Description; StiffenerHeight and HeelType do the same.
            get { return "The Stiffener type"; }
        }
        [Category("End Connections Information\\Support Stiffener"), DisplayName("Height"), ReadOnly(true), Description("Stiffener height [mm]")]
        public string StiffenerHeight
        {
            get { return "The Stiffener height [mm]"; }
        }
        #endregion

        #region Heel Type
        [Category("End Connections Information\\Heel Type"), DisplayName("Heel type"), ReadOnly(true), Description("Heel type")]
        public string HeelType
        {
            get { return "The Heel type"; }
        }
        #endregion

        #endregion
    }
}
