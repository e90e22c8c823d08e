/*
 * Provides a Windows Forms panel whose top strip is a docked CollapsiblePanelHeader child that
 * this class paints itself. The header shows a gradient background, an optional icon, the title
 * and a chevron button. A left click or the Space or Enter key on the header toggles Collapsed.
 * OnCollapsedChanged then shrinks the panel to the header height or restores the remembered
 * expanded height, and raises CollapsedChanged. Colors are loaded from ExplorerConfiguration under
 * the skin prefix at construction, and the header height is recomputed whenever the font or icon
 * changes. Child NavigationItem controls can be listed, searched by ItemId or removed.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using GALDALOR.BRIX.Win.PLA;
namespace GALDALOR.BRIX.Win.Toolbox
{
	/// <summary>
	/// Implements a panel that supports collapsing and common user controls as child controls.
	/// </summary>
	[ToolboxBitmap(typeof(CollapsiblePanel)), ToolboxItem(true)]
	public class CollapsiblePanel : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Pixel paddings used both by RecalculateHeaderHeight to size the header and by DrawHeader
		/// to place the title, icon, chevrons and focus rectangle.
		/// </summary>
		const int TitleBorder = 4;
		const int IconBorder = 2;
		const int ChevronsBorder = 2;

		const int CornerCutOff = 2;
		const int BorderLineWidth = 1;

		const int ChevronsWidth = 18;
		const int ChevronsHeight = 18;

		/// <summary>
		/// Height restored on expand; captured in the constructor and again each time the panel
		/// collapses, so it reflects the last expanded size.
		/// </summary>
		private int _expandedPanelHeight;

		bool _collapsed = false;
		/// <summary>
		/// Set only by the header's MouseEnter and MouseLeave handlers; GetTitleColor reads it to
		/// pick the hover color for the title and chevrons.
		/// </summary>
		bool _hovering = false;

		/// <summary>
		/// Initial colors; the constructor overwrites the configurable ones through
		/// ReadColorsFromConfig, whose fallback strings repeat these RGB values.
		/// </summary>
		Color _headerStartColor = Color.White;
		Color _headerEndColor = Color.FromArgb(199, 212, 247);
		Color _titleColor = Color.FromArgb(33, 93, 198);
		Color _hoveringTitleColor = Color.FromArgb(66, 142, 255);
		Color _disabledTitleColor = SystemColors.GrayText;
		Color _chevronsBorderColor = Color.FromArgb(176, 182, 214);
		Color _paneColor = Color.FromArgb(214, 223, 247);
		Color _paneBorderColor = Color.White;

		Image _icon;
		/// <summary>
		/// Resource key of the current icon, or empty when the icon was assigned directly through
		/// Icon.
		/// </summary>
		string _iconKey;
		/// <summary>
		/// Child control created in InitializeComponent and docked to the top; its Paint, mouse,
		/// key and focus events are all handled by this class.
		/// </summary>
		CollapsiblePanelHeader header;
		/// <summary>
		/// Read only when an icon is assigned, so changing it does not resize an icon already set.
		/// </summary>
		private bool _smallIcons = true;

		/// <summary>
		/// Passed to every ExplorerConfiguration lookup; null when the parameterless constructor is
		/// used.
		/// </summary>
		private string _skinPrefix = null;
		/// <summary>
		/// Occurs when the collapsed state of the collapsible panel has changed.
		/// </summary>
		[
		Category("Collapsible Panel"),
		Description("Occurs when the collapsed state of the collapsible panel has changed."),
		Browsable(true)
		]
		public event EventHandler CollapsedChanged;

		/// <summary>
		/// Occurs when the panel header is right clicked.
		/// </summary>
		[
		Category("Collapsible Panel"),
		Description("Occurs when the panel header is right clicked."),
		Browsable(true)
		]
		public event MouseEventHandler HeaderRightClicked;

		/// <summary>
		/// Occurs when the panel header is left clicked.
		/// </summary>
		[
		Category("Collapsible Panel"),
		Description("Occurs when the panel header is left clicked."),
		Browsable(true)
		]
		public event CancelEventHandler BeforeSelect;



		/// <summary>
		/// Returns true of the mouse cursor is hovering over the panel header.
		/// </summary>
		[Bindable(false)]
		public bool Hovering
		{
			get{return _hovering;}
		}

		/// <summary>
		/// The title text of the collapsible panel.
		/// </summary>
		[
			Bindable(true),
			Category("Collapsible Panel"),
			Description("The title text of the collapsible panel."),
			Browsable(true),
			DefaultValue("")
		]
		public override string Text
		{
			// The title is stored on the header control, so the header repaints itself with the
			// new text.
			get{return header.Text;}
			set
			{
				header.Text = value;
				header.Invalidate();
			}
		}

		/// <summary>
		/// The height of the header of the collapsible panel.
		/// </summary>
		[
			Category("Collapsible Panel"),
			Description("The height of the header of the collapsible panel."),
			Browsable(true)
		]
		public int HeaderHeight
		{
			get{return header.Height;}
		}

		/// <summary>
		/// Whether to show small icons
		/// </summary>
		[
			Category("Collapsible Panel"),
			Description("Whether to show small icons"),
			Bindable(true),
			DefaultValue(true)
		]
		public bool SmallIcons
		{
			get
			{
				return _smallIcons;
			}
			set
			{
				_smallIcons = value;
			}
		}
		/// <summary>
		/// Icon of the collapsible panel.
		/// </summary>
		[
			Bindable(true),
			Category("Collapsible Panel"),
			Description("Icon of the collapsible panel."),
			DefaultValue(null)
		]
		public Image Icon
		{
			get{return _icon;}
			set
			{
				// The image goes through ConvertIcon and the key is blanked, because a directly
				// assigned image has no key. The header height is then recomputed, since a taller
				// icon can enlarge the header.
				_icon = ConvertIcon(value);
				_iconKey = "";
				RecalculateHeaderHeight();
				header.Invalidate();
			}
		}

		/// <summary>
		/// Icon key of the collapsible panel.
		/// </summary>
		[
			Bindable(true),
			Category("Collapsible Panel"),
			Description("Icon key of the collapsible panel."),
			DefaultValue("")
		]
		public string IconKey
		{
			get{return _iconKey;}
			set
			{
				// A null or empty key yields a null icon, which clears the current icon.
				string iconKey = value;
				Image icon = null;
				if ((iconKey != null) && (iconKey.Length > 0))
				{
					icon = BRIX.Win.PLA.ResourceUtility.GetImage(iconKey);
				}
				Icon = icon;
				// Must follow the Icon assignment, because the Icon setter resets _iconKey to
				// empty.
				_iconKey = iconKey;
			}
		}

		/// <summary>
		/// Collapsed state of the collapsible panel.
		/// </summary>
		[
			Bindable(true),
			Category("Collapsible Panel"),
			Description("Collapsed state of the collapsible panel."),
			DefaultValue(false)
		]
		public bool Collapsed
		{
			get{return _collapsed;}
			set
			{
				bool wasCollapsed = _collapsed;
				_collapsed = value;
				// OnCollapsedChanged runs only on a real change. Collapsing twice would otherwise
				// store the collapsed height as the expanded height, and expanding would no longer
				// restore the panel.
				if (_collapsed != wasCollapsed)
				{
					OnCollapsedChanged();
				}
			}
		}

		/// <summary>
		/// Header start color.
		/// </summary>
		[
			Bindable(true),
			Category("Collapsible Panel"),
			Description("Header start color."),
			DefaultValue(typeof(System.Drawing.Color), "White")
		]		
		public Color HeaderStartColor
		{
			get{return _headerStartColor;}
			set
			{
				_headerStartColor = value;
				header.Invalidate();
			}
		}

		/// <summary>
		/// Header end color.
		/// </summary>
		[
			Bindable(true),
			Category("Collapsible Panel"),
			Description("Header end color."),
			DefaultValue(typeof(System.Drawing.Color), "199, 212, 247")
		]
		public Color HeaderEndColor
		{
			get {return _headerEndColor;}
			set
			{
				_headerEndColor = value;
				header.Invalidate();
			}
		}

		/// <summary>
		/// Title color.
		/// </summary>
		[
			Bindable(true),
			Category("Collapsible Panel"),
			Description("Title color."),
			DefaultValue(typeof(System.Drawing.Color), "33, 93, 198")
		]
		public Color TitleColor
		{
			get{return _titleColor;}
			set
			{
				_titleColor = value;
				header.Invalidate();
			}
		}

		/// <summary>
		/// Hovering title color, when mouse is hovering.
		/// </summary>
		[
			Bindable(true),
			Category("Collapsible Panel"),
			Description("Hovering title color, when mouse is hovering."),
			DefaultValue(typeof(System.Drawing.Color), "66, 142, 255")
		]
		public Color HoveringTitleColor
		{
			get{return _hoveringTitleColor;}
			set
			{
				_hoveringTitleColor = value;
				header.Invalidate();
			}
		}

		/// <summary>
		/// Disabled title color.
		/// </summary>
		[
			Bindable(true),
			Category("Collapsible Panel"),
			Description("Disabled title color."),
			DefaultValue(typeof(System.Drawing.Color), "GrayText")
		]
		public Color DisabledTitleColor
		{
			get{return _disabledTitleColor;}
			set
			{
				_disabledTitleColor = value;
				header.Invalidate();
			}
		}
		/// <summary>
		/// Chevrons border color.
		/// </summary>
		[
			Bindable(true),
			Category("Collapsible Panel"),
			Description("Chevrons border color."),
			DefaultValue(typeof(System.Drawing.Color), "176, 182, 214")
		]
		public Color ChevronsBorderColor
		{
			get{return _chevronsBorderColor;}
			set
			{
				_chevronsBorderColor = value;
				header.Invalidate();
			}
		}

		/// <summary>
		/// Pane color.
		/// </summary>
		[
			Bindable(true),
			Category("Collapsible Panel"),
			Description("Pane color."),
			DefaultValue(typeof(System.Drawing.Color), "214, 223, 247")
		]
		public Color PaneColor
		{
			get{return _paneColor;}
			set
			{
				_paneColor = value;
				header.Invalidate();
			}
		}

		/// <summary>
		/// Pane border color.
		/// </summary>
		[
			Bindable(true),
			Category("Collapsible Panel"),
			Description("Pane border color."),
			DefaultValue(typeof(System.Drawing.Color), "White")
		]
		public Color PaneBorderColor
		{
			get{return _paneBorderColor;}
			set
			{
				_paneBorderColor = value;
				header.Invalidate();
			}
		}

		/// <summary>
		/// Title font.
		/// </summary>
		[
			Bindable(true),
			Category("Collapsible Panel"),
			Description("Title font.")
		]
		public Font TitleFont
		{
			get{return header.Font;}
			// Setting header.Font raises the header's FontChanged event, which reaches
			// header_FontChanged and resizes the header to fit the new font.
			set{header.Font = value;}
		}

		/// <summary>
		/// When _smallIcons is true (the default), the image is resized to 16x16 by
		/// ResourceUtility; otherwise it is returned unchanged.
		/// </summary>
		private Image ConvertIcon(Image img)
		{
			if(!_smallIcons)
			{
				return img;
			}
			return BRIX.Win.PLA.ResourceUtility.ResizeImage(img, 16, 16);
		}


		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Creates new instance of the collapsible panel.
		/// </summary>
		public CollapsiblePanel() : this(null)
		{
		}

		/// <summary>
		/// InitializeComponent must run before ReadColorsFromConfig, because every color setter
		/// calls header.Invalidate and the header is created there.
		/// </summary>
		public CollapsiblePanel(string skinPrefix) : base()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			_expandedPanelHeight = this.Height;
			
			// Makes resizing repaint the whole panel, so DrawPane redraws the pane border at the
			// new size.
			this.ResizeRedraw = true;


			_skinPrefix = skinPrefix;
			ReadColorsFromConfig();
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.header = new CollapsiblePanelHeader();
			this.SuspendLayout();
			// 
			// header
			// 
			this.header.Dock = System.Windows.Forms.DockStyle.Top;
			this.header.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.header.Location = new System.Drawing.Point(0, 0);
			this.header.Name = "header";
			this.header.Size = new System.Drawing.Size(200, 24);
			this.header.TabIndex = 1;
			this.header.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.header_KeyPress);
			this.header.FontChanged += new System.EventHandler(this.header_FontChanged);
			this.header.LostFocus += new System.EventHandler(this.header_LostFocus);
			this.header.MouseUp += new System.Windows.Forms.MouseEventHandler(this.header_MouseUp);
			this.header.Paint += new System.Windows.Forms.PaintEventHandler(this.header_Paint);
			this.header.MouseEnter += new System.EventHandler(this.header_MouseEnter);
			this.header.MouseLeave += new System.EventHandler(this.header_MouseLeave);
			this.header.GotFocus += new System.EventHandler(this.header_GotFocus);
			// 
			// CollapsiblePanel
			// 
			this.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(214)), ((System.Byte)(223)), ((System.Byte)(247)));
			this.Controls.Add(this.header);
			this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.ForeColor = System.Drawing.Color.FromArgb(((System.Byte)(33)), ((System.Byte)(93)), ((System.Byte)(198)));
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// DisabledTitleColor and PaneBorderColor are not read here and keep their field defaults.
		/// PaneColor and BackColor come from the same key, so the pane and the control background
		/// match.
		/// </summary>
		void ReadColorsFromConfig()
		{
			//Fill in colors from explorerconfiguration
			this.HeaderStartColor =
				PLACommon.GetColorFromRGB(
				ExplorerConfiguration.GetCustomColor("ColorNavBarHeaderStartBG", _skinPrefix, "255,255,255"));

			this.HeaderEndColor =
				PLACommon.GetColorFromRGB(
				ExplorerConfiguration.GetCustomColor("ColorNavBarHeaderEndBG", _skinPrefix, "199,212,247"));

			this.TitleColor =
				PLACommon.GetColorFromRGB(
				ExplorerConfiguration.GetCustomColor("ColorNavBarHeaderFG", _skinPrefix, "33,93,198"));

			this.HoveringTitleColor =
				PLACommon.GetColorFromRGB(
				ExplorerConfiguration.GetCustomColor("ColorNavBarHeaderHoverFG", _skinPrefix, "66,142,255"));

			this.PaneColor =
				PLACommon.GetColorFromRGB(
				ExplorerConfiguration.GetCustomColor("ColorNavBarPanelBG", _skinPrefix, "214,223,247"));

			this.BackColor =
				PLACommon.GetColorFromRGB(
				ExplorerConfiguration.GetCustomColor("ColorNavBarPanelBG", _skinPrefix, "214,223,247"));

			this.ForeColor =
				PLACommon.GetColorFromRGB(
				ExplorerConfiguration.GetCustomColor("ColorNavBarPanelFG", _skinPrefix, "33,93,198"));

			this.ChevronsBorderColor =
				PLACommon.GetColorFromRGB(
				ExplorerConfiguration.GetCustomColor("ColorNavBarChevronFG", _skinPrefix, "176,182,214"));

		}

		#region Overrides
		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			// The pane is everything below the header. When collapsed, the panel height equals the
			// header height, so this rectangle has zero height.
			Rectangle paneBounds = new Rectangle(0, header.Height, this.Width, (this.Height - header.Height));

			DrawPane(e.Graphics, paneBounds);
		}

		private void header_Paint(object sender, PaintEventArgs e)
		{
			DrawHeader(e.Graphics);
		}


		private void header_FontChanged(object sender, EventArgs e)
		{
			RecalculateHeaderHeight();
		}

		/// <summary>
		/// Handlers of BeforeSelect can set Cancel to stop a left click from toggling the panel. A
		/// right click skips BeforeSelect and raises HeaderRightClicked with the original mouse
		/// arguments.
		/// </summary>
		private void header_MouseUp(object sender, MouseEventArgs e)
		{
			if(e.Button == MouseButtons.Left && header.Bounds.Contains(e.X, e.Y))
			{
				CancelEventArgs cancelArgs = new CancelEventArgs();
				OnBeforeSelect(cancelArgs);
				if(!cancelArgs.Cancel)
					this.Collapsed = !this.Collapsed;
			}
			else if(e.Button == MouseButtons.Right)
				OnHeaderRightClicked(e);
		}

		private void header_KeyPress(object sender, KeyPressEventArgs e)
		{
			// The keyboard toggle does not raise BeforeSelect, so it cannot be cancelled the way a
			// click can.
			if(e.KeyChar == ' ' || e.KeyChar == '\r')
				Collapsed = !Collapsed;
		}

		private void header_MouseEnter(object sender, EventArgs e)
		{
			// Hover state changes the title and chevron colors and the cursor, so the header must
			// repaint.
			_hovering = true;
			header.Cursor = Cursors.Hand;
			header.Invalidate();
		}

		private void header_MouseLeave(object sender, EventArgs e)
		{
			_hovering = false;
			header.Cursor = Cursors.Default;
			header.Invalidate();
		}

		private void header_GotFocus(object sender, EventArgs e)
		{
			// Focus changes show or hide the dotted focus rectangle drawn by DrawHeader.
			header.Invalidate();
		}

		private void header_LostFocus(object sender, EventArgs e)
		{
			header.Invalidate();
		}

		protected virtual void OnCollapsedChanged()
		{
			if(_collapsed)
			{
				// Saves the current height before shrinking. For example, a 200-pixel panel with a
				// 24-pixel header stores 200, becomes 24 tall, and returns to 200 on expand.
				_expandedPanelHeight = this.Height;
				this.Height = this.header.Height;
			}
			else
			{
				this.Height = _expandedPanelHeight;
			}
			header.Invalidate();

			// Raised after the height has changed, so subscribers already see the new size.
			if(CollapsedChanged != null)
				CollapsedChanged(this, EventArgs.Empty);
		}

		protected virtual void OnHeaderRightClicked(MouseEventArgs e)
		{
			if(HeaderRightClicked != null)
				HeaderRightClicked(this, e);
		}

		protected virtual void OnBeforeSelect(CancelEventArgs e)
		{
			if(BeforeSelect != null)
				BeforeSelect(this, e);
		}
		#endregion

		/// <summary>
		/// The header height is the largest of three needs: text, icon and chevrons. For example, a
		/// font height of 13 gives 13 + 8 = 21, a 16-pixel icon gives 20 and the chevrons give 18 +
		/// 4 = 22, so the header becomes 22.
		/// </summary>
		private void RecalculateHeaderHeight()
		{
			int headerHeight = this.TitleFont.Height + TitleBorder * 2;

			// From the icon's point of view
			int iconHeight;
			if(this.Icon == null)
				iconHeight = 0;
			else
				iconHeight = this.Icon.Height + IconBorder * 2;
			if(headerHeight < iconHeight)
				headerHeight = iconHeight;

			// From the chevrons' point of view
			int chevronsHeight = ChevronsHeight  + ChevronsBorder * 2;
			if(headerHeight < chevronsHeight)
				headerHeight = chevronsHeight;

			// Assigning only on a real change avoids a needless resize and layout pass.
			if(header.Height != headerHeight)
				header.Height = headerHeight;
		}

		private Color GetTitleColor()
		{
			Color titleColor = TitleColor;
			// Disabled takes priority over hovering, so a disabled panel never shows the hover
			// color.
			if(!Enabled)
				titleColor = DisabledTitleColor;
			else if(Hovering)
				titleColor = HoveringTitleColor;
			return titleColor;
		}

		#region GDI+ paint methods
		private void DrawHeader(Graphics g)
		{
			Rectangle bounds = header.Bounds;
			Rectangle actualHeaderBounds = bounds;
			// When the icon or chevrons make the header taller than the text needs, the background
			// is shifted down so it covers only the bottom text-height band. For example, a header
			// height of 22 with a text need of 21 gives yOffset 1 and a band 21 pixels tall.
			int yOffset = actualHeaderBounds.Height - (TitleFont.Height + TitleBorder * 2);
			if(yOffset < 0)
				yOffset = 0;
			actualHeaderBounds.Offset(0, yOffset);
			actualHeaderBounds.Height -= yOffset;
			// Stops here for an empty area, before a gradient brush would be built over an empty
			// rectangle.
			if((actualHeaderBounds.Width == 0) || (actualHeaderBounds.Height == 0))
			{
				return;
			}

			Rectangle textBounds = actualHeaderBounds;
			textBounds.Inflate(-IconBorder, -TitleBorder);
			// Reserves room on the right for the chevron button plus its borders (18 + 2 * 2 = 22
			// pixels).
			textBounds.Width -= ChevronsWidth + ChevronsBorder * 2;

			// Cannot paint the background.  This is a problem with a Parent control and
			// the child control having different sizes.
			if(null != this.Parent)
			{
				bool bPaintNormal = false;
				try
				{
					g.Clear(this.Parent.BackColor);
					bPaintNormal = true;
				}
				catch
				{
				}
				if(!bPaintNormal)
					return;
			}

			DrawHeaderBackground(g, actualHeaderBounds);

			// The icon is placed from the full header bounds, not the shifted band. The text is
			// moved right and narrowed by the same amount, so its right edge stays fixed.
			if(this.Icon != null)
			{
				Rectangle iconBounds = new Rectangle(bounds.Left + IconBorder, bounds.Top + IconBorder,
					this.Icon.Width, this.Icon.Height);
				DrawHeaderIcon(g, iconBounds);

				textBounds.Offset(iconBounds.Width + IconBorder * 2, 0);
				textBounds.Width -= iconBounds.Width + IconBorder * 2;
			}

			DrawHeaderTitle(g, textBounds);

			// The chevrons start just right of the text. For a header W pixels wide, the text
			// right edge is W - 24, so the chevrons span W - 22 to W - 4, with or without an icon.
			Rectangle chevronsBounds = new Rectangle(textBounds.Right + ChevronsBorder,
				actualHeaderBounds.Top + ChevronsBorder,
				ChevronsWidth, ChevronsHeight);
			DrawHeaderChevrons(g, chevronsBounds);

			if(header.Focused)
			{
				// Spans from just left of the title to just past the chevrons, inset by one line
				// width inside the visible band; DrawHeaderFocusRectangle insets it once more.
				Rectangle focusBounds = Rectangle.FromLTRB(
					textBounds.Left - TitleBorder + BorderLineWidth, actualHeaderBounds.Top + BorderLineWidth,
					chevronsBounds.Right + ChevronsBorder - BorderLineWidth, actualHeaderBounds.Bottom - BorderLineWidth);
				DrawHeaderFocusRectangle(g, focusBounds);
			}
		}

		private void DrawHeaderBackground(Graphics g, Rectangle backgroundBounds)
		{
			// Get the border path
			// Path starts top left, going clockwise
			GraphicsPath path = new GraphicsPath();
			// Top
			path.AddLine(
				backgroundBounds.Left + CornerCutOff, backgroundBounds.Top,
				backgroundBounds.Right - CornerCutOff, backgroundBounds.Top);
			// Top right corner
			path.AddLine(
				backgroundBounds.Right - CornerCutOff, backgroundBounds.Top,
				backgroundBounds.Right, backgroundBounds.Top + CornerCutOff);
			// Right
			path.AddLine(
				backgroundBounds.Right, backgroundBounds.Top + CornerCutOff,
				backgroundBounds.Right, backgroundBounds.Bottom);
			// Bottom
			path.AddLine(
				backgroundBounds.Right, backgroundBounds.Bottom,
				backgroundBounds.Left - 1, backgroundBounds.Bottom);
			// Bottom left corner
			path.AddLine(
				backgroundBounds.Left, backgroundBounds.Bottom,
				backgroundBounds.Left, backgroundBounds.Top + CornerCutOff);
			// Left
			path.AddLine(
				backgroundBounds.Left, backgroundBounds.Top + CornerCutOff,
				backgroundBounds.Left + CornerCutOff, backgroundBounds.Top);

			g.SmoothingMode = SmoothingMode.None;
			LinearGradientBrush brush = new LinearGradientBrush(backgroundBounds,
				HeaderStartColor, HeaderEndColor,
				LinearGradientMode.Horizontal);

			// The horizontal gradient holds the start color across the left 45 percent of the
			// width, then blends to the end color at the right edge.
			Blend b = new Blend(3);
			b.Factors[0] = 0.0F;
			b.Positions[0] = 0.0F;
			b.Factors[1] = 0.0F;
			b.Positions[1] = 0.45F;
			b.Factors[2] = 1.0F;
			b.Positions[2] = 1.0F;
			brush.Blend = b;
			g.FillPath(brush, path);
		}

		private void DrawHeaderIcon(Graphics g, Rectangle iconBounds)
		{
			if(this.Icon != null)
			{
				// GetBounds gives the whole source image in its own units. DrawImage scales that
				// into iconBounds, which is the icon's own size.
				GraphicsUnit unit = GraphicsUnit.Display;
				RectangleF rect = Icon.GetBounds(ref unit);
				g.DrawImage(Icon, iconBounds, (int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height, unit);
			}
		}

		private void DrawHeaderTitle(Graphics g, Rectangle titleBounds)
		{
			RectangleF titleRectangle = RectangleF.FromLTRB(titleBounds.Left, titleBounds.Top, titleBounds.Right, titleBounds.Bottom);
			StringFormat format = new StringFormat();
			// A title too long for its rectangle is cut at a word boundary and ends with an
			// ellipsis.
			format.Trimming = StringTrimming.EllipsisWord;
			SolidBrush brush = new SolidBrush(GetTitleColor());
			g.DrawString(this.Text, TitleFont, brush, titleRectangle, format);
		}

		private Point[] CreatePoints(bool collapsed)
		{
			// A 13-point stepped polyline, 7 pixels wide and 4 tall, peaking at (3,0), so the
			// expanded state draws an upward caret.
			Point[] points = new Point[13];
			points[0] = new Point(0, 3);
			points[1] = new Point(1, 3);
			points[2] = new Point(1, 2);
			points[3] = new Point(2, 2);
			points[4] = new Point(2, 1);
			points[5] = new Point(3, 1);
			points[6] = new Point(3, 0);
			points[7] = new Point(3, 1);
			points[8] = new Point(4, 1);
			points[9] = new Point(4, 2);
			points[10] = new Point(5, 2);
			points[11] = new Point(5, 3);
			points[12] = new Point(6, 3);
			if(collapsed)
			{
				// Mirrors it vertically into a downward caret. For example, (3,0) becomes (3,4)
				// and (0,3) becomes (0,1).
				for(int i = 0; i < points.Length; i++)
					points[i].Y = 4 - points[i].Y;
			}
			return points;
		}

		private void OffsetPoints(Point[] points, int x, int y)
		{
			// The array elements themselves are offset in place, so repeated calls keep shifting
			// the same points.
			for(int i = 0; i < points.Length; i++)
				points[i].Offset(x, y);
		}

		private void DrawHeaderChevrons(Graphics g, Rectangle chevronsBounds)
		{
			// The circle is inset one pixel inside the 18x18 box; the fill is unsmoothed and the
			// 2-pixel border is antialiased.
			Rectangle ellipseBounds = new Rectangle(chevronsBounds.Left + 1, chevronsBounds.Top + 1, chevronsBounds.Width - 2,
				chevronsBounds.Height - 2);
			g.SmoothingMode = SmoothingMode.None;
			g.FillEllipse(new SolidBrush(HeaderStartColor), ellipseBounds);
			g.SmoothingMode = SmoothingMode.AntiAlias;
			g.DrawEllipse(new Pen(ChevronsBorderColor, BorderLineWidth * 2), ellipseBounds);
			g.SmoothingMode = SmoothingMode.None;

			Pen pen = new Pen(GetTitleColor());
			Point[] points = CreatePoints(this.Collapsed);

			// The first caret starts 6 pixels right and 5 down inside the box. The second call
			// moves the same array 4 more pixels down for the second caret. Expanded, the carets
			// occupy rows 5 to 8 and 9 to 12.
			OffsetPoints(points, chevronsBounds.Left + 6, chevronsBounds.Top + 5);
			g.DrawLines(pen, points);
			OffsetPoints(points, 0, 4);
			g.DrawLines(pen, points);
		}

		private void DrawHeaderFocusRectangle(Graphics g, Rectangle focusBounds)
		{
			// Checks focus again, so the method draws nothing when called for an unfocused header.
			if(header.Focused)
			{
				Pen pen = new Pen(Color.Black);
				pen.DashStyle = DashStyle.Dot;
				g.DrawRectangle(pen, Rectangle.Inflate(focusBounds, -BorderLineWidth, -BorderLineWidth));
			}
		}

		private void DrawPane(Graphics g, Rectangle bounds)
		{
			// Draws nothing while collapsed, leaving the area to the panel's own background.
			if(!this.Collapsed)
			{
				Brush brush = new SolidBrush(this.PaneColor);
				g.FillRectangle(brush, bounds);
				
				// The border runs down the left, along the bottom and up the right, leaving the
				// top open under the header. The -1 keeps the lines inside the bounds.
				Point[] points = new Point[4];
				points[0] = new Point(bounds.Left, bounds.Top);
				points[1] = new Point(bounds.Left, bounds.Bottom - 1);
				points[2] = new Point(bounds.Right - 1, bounds.Bottom - 1);
				points[3] = new Point(bounds.Right - 1, bounds.Top);
				Pen pen = new Pen(this.PaneBorderColor, BorderLineWidth);
				g.DrawLines(pen, points);
			}
		}
		#endregion



		/// <summary>
		/// Removes all instances of NavigationItem controls from the CollapsiblePanel.
		/// </summary>
		public void RemoveNavigationItems()
		{
			// Loops over the array returned by NavigationItems rather than over Controls, so
			// removing items does not disturb the enumeration.
			foreach(NavigationItem ni in NavigationItems)
				this.Controls.Remove(ni);
		}

		/// <summary>
		/// Returns all instances of NavigationItem controls the CollapsiblePanel holds.
		/// </summary>
		[Bindable(false)]
		public NavigationItem[] NavigationItems
		{
			get
			{
				// Only direct children are checked, in Controls order. When none match, the result
				// is an empty array rather than null.
				ArrayList list = new ArrayList();
				foreach(Control c in this.Controls)
				{
					NavigationItem ni = c as NavigationItem;
					if(ni != null)
						list.Add(ni);
				}
				return (NavigationItem[]) list.ToArray (typeof (NavigationItem));
			}
		}

		/// <summary>
		/// Finds the NavigationItem whose ItemId matches the given identifier.
		/// </summary>
		/// <param name="itemId">The Item Id of the itemId to find.</param>
		/// <returns>The NavigationItem with ItemId property matching the itemId argument.  Null if none is found.</returns>
		public NavigationItem FindNavigationItem(Guid itemId)
		{
			// Returns the first direct child whose ItemId matches, in Controls order; nested
			// controls are not searched.
			foreach(Control c in this.Controls)
			{
				NavigationItem ni = c as NavigationItem;
				if(ni != null && ni.ItemId == itemId)
					return ni;
			}
			return null;
		}
	}
}
