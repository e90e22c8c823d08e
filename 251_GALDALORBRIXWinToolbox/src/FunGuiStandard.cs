/*
 * Enforces one visual style on a Windows Forms control tree: the control passed to Format gets a
 * white background, black text and the standard Verdana font, and FormatSubControls then walks its
 * children recursively, restyling each one by its concrete type. Data grid colours live in static
 * fields that start at built-in defaults. The first constructor that runs overwrites them once per
 * process from app settings, and it also loads a comma-separated list of full type names to leave
 * alone. Assigning the Control property formats that control at once and, if it is a form, formats
 * its children again when the form's Load event fires, because grid table styles may only be
 * filled in after that first pass.
 */
using System;
using System.ComponentModel;
using GALDALOR.BRIX.Basis;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;
using GALDALOR.BRIX.Win;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Applies the standard look to a control and its subcontrols.
	/// </summary>
	public class FunGuiStandard : GuiStandardBase
	{
		#region eigenschaften

        /// <summary>
        /// Fixed RGB colours shared by the link label, splitter and data grid styling below. Being
        /// public static fields rather than constants, they can be reassigned from outside, which
        /// changes what later formatting passes apply.
        /// </summary>
        public static Color OurGreyColor = Color.FromArgb(212, 208, 200);
        public static Color OurBlueColor = Color.FromArgb(17, 85, 147);
        public static Color OurHighlightedBlueColor = Color.FromArgb(130, 188, 240);
        public static Color LightBlue = System.Drawing.Color.FromArgb(233, 245, 255);

        /// <summary>
        /// Guards ReadColorsFromConfig so the app settings are read only by the first instance
        /// constructed; later instances reuse the static values already loaded.
        /// </summary>
        private static bool _colorsAreReadFromConfig = false;
        /// <summary>
        /// Data grid defaults, used for any colour whose app settings key is missing or empty. The
        /// fields that copy OurBlueColor, OurHighlightedBlueColor or LightBlue take the value those
        /// fields hold at type initialisation, which works because C# runs static initialisers in
        /// text order and the colour fields are declared above; reassigning the public colours
        /// later does not change these copies.
        /// </summary>
        private static Color _dgBGColor = Color.White;
        private static Color _dgLineColor = Color.Gainsboro;
        private static Color _dgHeaderColorBG = Color.Gainsboro;
        private static Color _dgHeaderColorFG = OurBlueColor;
        private static Color _dgRowColorBG = Color.White;
        private static Color _dgRowColorFG = Color.Black;
        private static Color _dgAlternatingRowColorBG = LightBlue;
        private static Color _dgSelectedRowColorBG = OurBlueColor;
        private static Color _dgSelectedRowColorFG = Color.White;
        private static Color _dgLinkColor = OurBlueColor;
        private static Color _dgLinkColorHover = OurHighlightedBlueColor;

        /// <summary>
        /// Full type names, as Type.FullName gives them, whose instances and whole subtree Format
        /// and FormatSubControls leave untouched. The list stays null until the first constructor
        /// runs, and matching is exact, so a subclass of a listed type is still formatted.
        /// </summary>
        private static List<string> _controlTypesNotToFormat;
        private static bool _controlsTypesNotToFormatAreReadFromConfig = false;

		private System.ComponentModel.Container components = null;

		#region sonstige eigenschaften

		/// <summary>
		/// Dem StyleCOmponent wird hiermit die zu dekorierende Control bekannt gegeben.
		/// </summary>
		[
			Description("The Control this component shall provide style for."),
			RefreshProperties(RefreshProperties.Repaint),
			Category("FUN-dation")
		]
		public Control Control
		{
			// Order: the new control is formatted first, then the Load handler is detached from
			// the previous control if it was a form and attached to the new one if it is a form,
			// so only the currently assigned form triggers DoFormLoad for this component.
			set 
			{
				Format(value);
				if ( mControl != null )
				{
					Form f = mControl as Form;
					if ( f != null ) f.Load -= new EventHandler(DoFormLoad);
				}
				Form ff = value as Form;
				if ( ff != null ) ff.Load += new EventHandler(DoFormLoad);
				mControl = value; 
			}
			get { return mControl; }
		}

		#endregion

        /// <summary>
        /// Each access builds a new Font object, so every caller gets its own instance; 8.25 is in
        /// points, the default unit of this Font constructor.
        /// </summary>
        public static Font Font { get { return new Font("Verdana", 8.25f); } }
        public static Font HyperLinkFont { get { return new Font("Verdana", 8.25f, FontStyle.Underline); } }
        public static Font HeaderFont1 { get { return new Font("Verdana", 16, FontStyle.Regular); } }
        public static Font HeaderFont2 { get { return new Font("Verdana", 12, FontStyle.Regular); } }
        public static Font StrongFont { get { return new Font("Verdana", 8.25f, FontStyle.Bold); } }
        /// <summary>
        /// Height in pixels given to buttons that show no image.
        /// </summary>
        public static int ButtonHeight { get { return 20; } }
        private Hashtable controlSizes = new Hashtable();
        private Control mControl = null;

		#endregion
		#region Konstruktoren

		public FunGuiStandard(IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
			InitializeComponent();

            // Both readers are one-shot static loads: whichever constructor runs first fills the
            // shared fields, and the flags stop later instances from reading the configuration
            // again.
            if ( ! _colorsAreReadFromConfig ) ReadColorsFromConfig();
            if ( ! _controlsTypesNotToFormatAreReadFromConfig ) ReadControlsNotToFormatFromConfig();
		}

		/// <summary>
		/// Same initialisation as the container constructor, without registering the component in a
		/// container.
		/// </summary>
		public FunGuiStandard()
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			InitializeComponent();

            if (!_colorsAreReadFromConfig) ReadColorsFromConfig();
            if (!_controlsTypesNotToFormatAreReadFromConfig) ReadControlsNotToFormatFromConfig();
		}

        private static void ReadControlsNotToFormatFromConfig()
        {
            // The setting is split on commas only, with no trimming, so each entry must be written
            // exactly as Type.FullName; for example "System.Windows.Forms.Label,
            // System.Windows.Forms.Button" yields a second entry with a leading space that matches
            // no type.
            string s = BxContext.GetStringValueFromAppSettings("ControlTypesNotToApplyGuiStandard", "");
            if (s.Length > 0)
            {
                string[] split = s.Split(',');
                _controlTypesNotToFormat = new List<string>(split);
            }
            else
            {
                // An empty list rather than null, so the Contains checks in Format and
                // FormatSubControls can run without a null test.
                _controlTypesNotToFormat = new List<string>(0);
            }
            _controlsTypesNotToFormatAreReadFromConfig = true;
        }

        private static void ReadColorsFromConfig()
        {
            // Each key overrides one grid colour only when its value is non-empty;
            // PLACommon.GetColorFromRGB turns the string into a Color, and a missing key leaves
            // the field's built-in default.
            string s = BxContext.GetStringValueFromAppSettings("DataGridBG", "");
            if ( s.Length > 0 ) _dgBGColor = PLACommon.GetColorFromRGB(s);
            s = BxContext.GetStringValueFromAppSettings("DataGridLineColor", "");
            if (s.Length > 0) _dgLineColor = PLACommon.GetColorFromRGB(s);
            s = BxContext.GetStringValueFromAppSettings("DataGridRowBG", "");
            if (s.Length > 0) _dgRowColorBG = PLACommon.GetColorFromRGB(s);
            s = BxContext.GetStringValueFromAppSettings("DataGridRowFG", "");
            if (s.Length > 0) _dgRowColorFG = PLACommon.GetColorFromRGB(s);
            s = BxContext.GetStringValueFromAppSettings("DataGridAlternatingRowBG", "");
            if (s.Length > 0) _dgAlternatingRowColorBG = PLACommon.GetColorFromRGB(s);
            s = BxContext.GetStringValueFromAppSettings("DataGridHeaderBG", "");
            if (s.Length > 0) _dgHeaderColorBG = PLACommon.GetColorFromRGB(s);
            s = BxContext.GetStringValueFromAppSettings("DataGridHeaderFG", "");
            if (s.Length > 0) _dgHeaderColorFG = PLACommon.GetColorFromRGB(s);
            s = BxContext.GetStringValueFromAppSettings("DataGridSelectedRowBG", "");
            if (s.Length > 0) _dgSelectedRowColorBG = PLACommon.GetColorFromRGB(s);
            s = BxContext.GetStringValueFromAppSettings("DataGridSelectedRowFG", "");
            if (s.Length > 0) _dgSelectedRowColorFG = PLACommon.GetColorFromRGB(s);
            s = BxContext.GetStringValueFromAppSettings("DataGridLinkColor", "");
            if (s.Length > 0) _dgLinkColor = PLACommon.GetColorFromRGB(s);
            s = BxContext.GetStringValueFromAppSettings("DataGridLinkColorHover", "");
            if (s.Length > 0) _dgLinkColorHover = PLACommon.GetColorFromRGB(s);
            _colorsAreReadFromConfig = true;
        }

		#endregion

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

		#region Gui-Standard wird durchgesetzt
		/// <summary>
		/// Methode sorgt dafür das die Control im Design des GUI-Standards daherkommt.
		/// </summary>
		public override void Format(Control ctrl)
		{
            // Only the control passed in gets the white background, standard font and black text;
            // FormatSubControls does not set these three on children. An excluded root type skips
            // its whole subtree as well.
            if ( ! _controlTypesNotToFormat.Contains(ctrl.GetType().FullName) )
            {
                if (ctrl.BackColor != Color.White) ctrl.BackColor = Color.White;
                if (ctrl.Font != FunGuiStandard.Font) ctrl.Font = FunGuiStandard.Font;
                if (ctrl.ForeColor != Color.Black) ctrl.ForeColor = Color.Black;

                FormatSubControls(ctrl);
            }
		}

		/// <summary>
		/// When formatting at form load we need also to format all subcontrols. That's 
		/// due to a timing issue because the dadasource of columns in a datagrid is set 
		/// at some point after format was called.
		/// </summary>
		private void DoFormLoad(object sender, EventArgs e)
		{
			// Uses mControl, which is the form whose Load raised this handler, because the Control
			// setter moves the subscription along with the assignment.
			FormatSubControls(mControl);
		}

		/// <summary>
		/// Visits only the direct children of ctrl and picks one branch per child by its concrete
		/// type. List boxes, labels, buttons, text boxes, check boxes, splitters and
		/// FunDateTimePicker are not descended into. FunDataGrid recurses once per table style, and
		/// every unmatched type, such as a panel or tab control, is formatted recursively through
		/// its own children.
		/// </summary>
		public override void FormatSubControls(Control ctrl)
		{
			foreach ( Control c in ctrl.Controls )
			{
                // An excluded type is skipped together with everything below it.
                if (!_controlTypesNotToFormat.Contains(c.GetType().FullName))
                {
                    // Spezielle Controls
                    ListBox lb = c as ListBox;
                    if (lb != null)
                    {
                        if (lb.BorderStyle != BorderStyle.Fixed3D) lb.BorderStyle = BorderStyle.Fixed3D;
                    }
                    else
                    {
                        // LinkLabel derives from Label, so it has to be tested before the Label
                        // branch; otherwise link labels would only get the heading check and keep
                        // their link colours.
                        LinkLabel ll = c as LinkLabel;
                        if (ll != null)
                        {
                            if (ll.LinkColor != OurBlueColor) ll.LinkColor = OurBlueColor;
                            if (ll.VisitedLinkColor != OurBlueColor) ll.VisitedLinkColor = OurBlueColor;
                            if (ll.ActiveLinkColor != OurHighlightedBlueColor) ll.ActiveLinkColor = OurHighlightedBlueColor;
                        }
                        else
                        {
                            Label l = c as Label;
                            if (l != null)
                            {
                                // A Tag of "H1" or "H2", in any letter case, marks a label as a
                                // heading; a Tag that is not a string is ignored.
                                string s = l.Tag as string;
                                if (s != null)
                                {
                                    // A Tag string other than H1 or H2 leaves the label's font as
                                    // it was.
                                    if (s.ToUpper().Equals("H1") && l.Font != FunGuiStandard.HeaderFont1) l.Font = FunGuiStandard.HeaderFont1;
                                    else if (s.ToUpper().Equals("H2") && l.Font != FunGuiStandard.HeaderFont2) l.Font = FunGuiStandard.HeaderFont2;
                                }
                            }
                            else
                            {
                                Button b = c as Button;
                                if (b != null)
                                {
                                    // Buttons that show an image keep their own flat style and
                                    // height; only text buttons get the system style and the 20
                                    // pixel height.
                                    if (b.Image == null)
                                    {
                                        if (b.FlatStyle != FlatStyle.System) b.FlatStyle = FlatStyle.System;
                                        if (b.Height != FunGuiStandard.ButtonHeight) b.Height = FunGuiStandard.ButtonHeight;

                                    }
                                }
                                else
                                {
                                    TextBoxBase t = c as TextBoxBase;
                                    if (t != null)
                                    {
                                        if (t.BorderStyle != BorderStyle.Fixed3D) t.BorderStyle = BorderStyle.Fixed3D;
                                    }
                                    else
                                    {
                                        lb = c as ListBox;
                                        if (lb != null)
                                        {
                                            if (lb.BorderStyle != BorderStyle.None) lb.BorderStyle = BorderStyle.None;
                                        }
                                        else
                                        {
                                            CheckBox cb = c as CheckBox;
                                            if (cb != null)
                                            {
                                                if (cb.FlatStyle != FlatStyle.Standard) cb.FlatStyle = FlatStyle.Standard;
                                                // A check box whose text is empty or only spaces
                                                // gets two spaces as text; text such as " x " is
                                                // kept, because TrimEnd removes trailing spaces only
                                                // and leaves " x" with length 2.
                                                if (cb.Text.TrimEnd(' ').Length == 0)
                                                {
                                                    cb.Text = "  ";
                                                }
                                            }
                                            else
                                            {
                                                Splitter sp = c as Splitter;
                                                if (sp != null)
                                                {
                                                    // Unlike the other branches, these values are
                                                    // assigned without a change check. Both width and
                                                    // height are set to 5, so the splitter is 5 pixels
                                                    // thick whichever way it is oriented.
                                                    sp.BorderStyle = BorderStyle.FixedSingle;
                                                    sp.BackColor = Color.White;
                                                    sp.Width = 5;
                                                    sp.Height = 5;
                                                }
                                                else
                                                {
                                                    FunDateTimePicker dtp = c as FunDateTimePicker;
                                                    if (dtp != null)
                                                    {
                                                        // continue leaves the picker and all of its child
                                                        // controls exactly as they are.
                                                        continue;
                                                    }
                                                    else
                                                    {
                                                        FunDataGrid dg = c as FunDataGrid;
                                                        if (dg != null)
                                                        {
                                                            // The grid itself gets flat, caption-less,
                                                            // non-navigating styling with the configured
                                                            // colours; row headers show only when multi-select
                                                            // is allowed, and then 5 pixels wide.
                                                            dg.BorderStyle = BorderStyle.Fixed3D;
                                                            dg.AllowNavigation = false;
                                                            dg.CaptionVisible = false;
                                                            dg.FlatMode = true;
                                                            dg.ParentRowsVisible = false;
                                                            dg.BackgroundColor = _dgBGColor;
                                                            dg.AlternatingBackColor = _dgAlternatingRowColorBG;
                                                            dg.GridLineStyle = DataGridLineStyle.None;
                                                            dg.GridLineColor = _dgLineColor;

                                                            dg.BackColor = _dgRowColorBG;
                                                            dg.ForeColor = _dgRowColorFG;

                                                            dg.HeaderForeColor = _dgHeaderColorFG;
                                                            dg.HeaderBackColor = _dgHeaderColorBG;

                                                            dg.LinkColor = _dgLinkColor;
                                                            dg.LinkHoverColor = _dgLinkColorHover;
                                                            dg.SelectionBackColor = _dgSelectedRowColorBG;
                                                            dg.SelectionForeColor = _dgSelectedRowColorFG;
                                                            dg.RowHeadersVisible = dg.AllowMultiSelect;
                                                            dg.RowHeaderWidth = 5;

                                                            // Each table style repeats the grid colours, because
                                                            // a DataGridTableStyle carries its own colour
                                                            // settings, and those apply to the tables it maps
                                                            // instead of the grid's.
                                                            foreach (DataGridTableStyle cs in dg.TableStyles)
                                                            {
                                                                cs.GridLineStyle = DataGridLineStyle.None;
                                                                cs.GridLineColor = _dgLineColor;
                                                                cs.AlternatingBackColor = _dgAlternatingRowColorBG;

                                                                cs.BackColor = _dgRowColorBG;
                                                                cs.ForeColor = _dgRowColorFG;

                                                                cs.HeaderForeColor = _dgHeaderColorFG;
                                                                cs.HeaderBackColor = _dgHeaderColorBG;

                                                                cs.LinkColor = _dgLinkColor;
                                                                cs.LinkHoverColor = _dgLinkColorHover;
                                                                cs.SelectionBackColor = _dgSelectedRowColorBG;
                                                                cs.SelectionForeColor = _dgSelectedRowColorFG;
                                                                cs.RowHeadersVisible = dg.AllowMultiSelect;
                                                                cs.RowHeaderWidth = 5;

                                                                // Formats the grid's own child controls. It sits
                                                                // inside the loop, so it runs once for each table
                                                                // style, and not at all for a grid that has no table
                                                                // styles.
                                                                FormatSubControls(c);

                                                                // The three casts are independent ifs, not an else
                                                                // chain, so a column style that is of more than one
                                                                // of these types receives each matching block in
                                                                // turn.
                                                                foreach (DataGridColumnStyle dc in cs.GridColumnStyles)
                                                                {
                                                                    Assetta.ColumnStyles.LinkLabelColumn llCol = dc as Assetta.ColumnStyles.LinkLabelColumn;
                                                                    if (llCol != null)
                                                                    {
                                                                        llCol.LinkColor = _dgLinkColor;
                                                                        llCol.ActiveLinkColor = _dgLinkColorHover;
                                                                        llCol.TextAlign = ContentAlignment.TopLeft;
                                                                        // Link and label columns both draw on one line and
                                                                        // cut text that does not fit with an ellipsis.
                                                                        llCol.WordWrap = false;
                                                                        llCol.StringTrimming = StringTrimming.EllipsisCharacter;
                                                                    }
                                                                    Assetta.ColumnStyles.LabelColumn lbCol = dc as Assetta.ColumnStyles.LabelColumn;
                                                                    if (lbCol != null)
                                                                    {
                                                                        lbCol.ForeColor = _dgRowColorFG;
                                                                        lbCol.TextAlign = ContentAlignment.TopLeft;
                                                                        lbCol.WordWrap = false;
                                                                        lbCol.StringTrimming = StringTrimming.EllipsisCharacter;
                                                                        lbCol.ReadOnly = false;
                                                                    }
                                                                    Assetta.ColumnStyles.TextBoxColumn tbCol = dc as Assetta.ColumnStyles.TextBoxColumn;
                                                                    if (tbCol != null)
                                                                    {
                                                                        tbCol.Multiline = false;
                                                                        tbCol.ShowBorder = true;
                                                                    }
                                                                }
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // A tab control gets hot tracking and white pages,
                                                            // then reaches the same recursive call as every
                                                            // unmatched container, so its pages and their
                                                            // children are formatted too.
                                                            FunTabControl hc = c as FunTabControl;
                                                            if (hc != null)
                                                            {
                                                                hc.HotTrack = true;
                                                                foreach (TabPage p in hc.TabPages)
                                                                {
                                                                    p.BackColor = Color.White;
                                                                }
                                                            }
                                                            FormatSubControls(c);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
		}

		#endregion
	}
}
