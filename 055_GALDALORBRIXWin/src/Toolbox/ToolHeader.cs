/*
 * Draws a header strip with a title label and an optional image, coloured from skin configuration.
 * Colour overrides are looked up per skin prefix and cached in a static dictionary shared by all
 * instances. The BackColorChanged and ForeColorChanged handlers force any non-empty override and
 * copy the colour to the child controls. CreateToolHeaderLabel builds title text from a format
 * string in a tool context.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Summary description for ToolHeader.
	/// </summary>
	public class ToolHeader : System.Windows.Forms.UserControl
	{
        // Color matching Dark Blue color from Activity Explorer
        public static Color DarkBlue = Color.FromArgb(49,106,197);

        /// <summary>
        /// Keyed by skin prefix plus colour name and filled lazily on first use. The cache is
        /// shared by every header and never cleared.
        /// </summary>
        private static Dictionary<string, Color> _colorTable = null;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Label titleLabel;
		private System.Windows.Forms.PictureBox image;
        /// <summary>
        /// Color.Empty means no override, and then the assigned colour is used as is.
        /// </summary>
        private Color _bgOverride = Color.Empty;
        private Color _fgOverride = Color.Empty;
        private string _skinPrefix = null;

		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public ToolHeader() : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

            // Must follow InitializeComponent, because the colour handlers it triggers write to
            // titleLabel and image.
            this.UpdateCustomColors();
		}


        public const string ToolHeaderFormatKey = "ToolHeaderFormat";

        protected override void Dispose(bool disposing)
        {
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
        }

		#region Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.panel1 = new System.Windows.Forms.Panel();
			this.titleLabel = new System.Windows.Forms.Label();
			this.image = new System.Windows.Forms.PictureBox();
			this.SuspendLayout();
			// 
			// panel1
			// 
			this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
			this.panel1.Location = new System.Drawing.Point(0, 0);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(8, 34);
			this.panel1.TabIndex = 4;
			// 
			// titleLabel
			// 
			this.titleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.titleLabel.Font = new System.Drawing.Font("Verdana", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.titleLabel.Location = new System.Drawing.Point(56, 0);
			this.titleLabel.Name = "titleLabel";
			this.titleLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.titleLabel.Size = new System.Drawing.Size(416, 34);
			this.titleLabel.TabIndex = 3;
			this.titleLabel.Text = "Activity";
			this.titleLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// image
			// 
			this.image.Dock = System.Windows.Forms.DockStyle.Left;
			this.image.Location = new System.Drawing.Point(8, 0);
			this.image.Name = "image";
			this.image.Size = new System.Drawing.Size(48, 34);
			this.image.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
			this.image.TabIndex = 2;
			this.image.TabStop = false;
			// 
			// ToolHeader
			// 
			this.Controls.Add(this.titleLabel);
			this.Controls.Add(this.image);
			this.Controls.Add(this.panel1);
			this.Name = "ToolHeader";
			this.Size = new System.Drawing.Size(472, 34);
			this.ForeColorChanged += new System.EventHandler(this.ToolHeader_ForeColorChanged);
			this.BackColorChanged += new System.EventHandler(this.ToolHeader_BackColorChanged);
			this.ResumeLayout(false);

		}
		#endregion

		private void ToolHeader_BackColorChanged(object sender, System.EventArgs e)
		{
            // Assigning the override raises this event again. On that second pass the colours
            // match, so the recursion stops after one step.
            if (_bgOverride != Color.Empty && this.BackColor != _bgOverride)
                this.BackColor = _bgOverride;

			titleLabel.BackColor = BackColor;
			image.BackColor = BackColor;
		}

		private void ToolHeader_ForeColorChanged(object sender, System.EventArgs e)
		{
            if (_fgOverride != Color.Empty && this.ForeColor != _fgOverride)
                this.ForeColor = _fgOverride;

			titleLabel.ForeColor = ForeColor;
		}

		public string Title
		{
			get {return titleLabel.Text;}
			set
			{
				titleLabel.Text = value;
				// Setting the title can only hide the image, never show it; Image controls
				// visibility otherwise.
				if (Image == null) image.Visible = false;
				Refresh();
			}
		}

		public Image Image
		{
			get {return image.Image;}
			set
			{
				image.Image = value;
				if (value == null) image.Visible = false;
				else image.Visible = true;
				Refresh();
			}
		}

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string SkinPrefix
        {
            get { return _skinPrefix; }
            set 
            {
                _skinPrefix = value;
                this.UpdateCustomColors();
            }
        }

		/// <summary>
		/// Replaces the $toolname$ and $username$ placeholders, then lets the context expand the
		/// rest. For example, "$ToolName$ - $UserName$" with "Orders" and "user1" becomes "Orders -
		/// user1". A null context uses the plain "$toolname$" format and skips expansion.
		/// </summary>
		public static string CreateToolHeaderLabel(string toolName, 
			string userName,
			ContextPropertyCollection toolContext)
		{
			string retVal = "$toolname$";
			if (toolContext != null)
				retVal = BxContext.GetStringValueFromContext(ToolHeaderFormatKey, toolContext, "$toolname$");
			
			string lower = retVal.ToLower();
			int indexOfToolName = lower.IndexOf("$toolname$");
			if (indexOfToolName >= 0)
				retVal = retVal.Replace(retVal.Substring(indexOfToolName,"$toolname$".Length), toolName);
			
			lower = retVal.ToLower();
			int indexOfUserName = lower.IndexOf("$username$");
			if (indexOfUserName >= 0)
				retVal = retVal.Replace(retVal.Substring(indexOfUserName,"$username$".Length), userName);

			if (toolContext != null)
				retVal = toolContext.Expand(retVal, false);

			return retVal;
		}

        private void UpdateCustomColors()
        {
            if (_colorTable == null)
                _colorTable = new Dictionary<string, Color>();

            // A null prefix becomes empty for the cache keys, but the raw _skinPrefix is what gets
            // passed to configuration.
            string prefix = (_skinPrefix != null) ? _skinPrefix : string.Empty;
            Color color;

            if (!_colorTable.ContainsKey(prefix + "ColorToolHeaderBG"))
            {
                color = PLACommon.GetColorFromRGB(
                    ExplorerConfiguration.GetCustomColor("ColorToolHeaderBG", _skinPrefix, string.Empty));

                _colorTable.Add(prefix + "ColorToolHeaderBG", color);
            }

            _bgOverride = _colorTable[prefix + "ColorToolHeaderBG"];

            if (!_colorTable.ContainsKey(prefix + "ColorToolHeaderFG"))
            {
                color = PLACommon.GetColorFromRGB(
                    ExplorerConfiguration.GetCustomColor("ColorToolHeaderFG", _skinPrefix, string.Empty));

                _colorTable.Add(prefix + "ColorToolHeaderFG", color);
            }

            _fgOverride = _colorTable[prefix + "ColorToolHeaderFG"];

            // These assignments fire the changed handlers, which swap in an override when one is
            // cached for this prefix.
            this.BackColor = DarkBlue;
            this.ForeColor = Color.White;
        }
	}
}
