/*
 * A WinForms user control for one clickable entry in a navigation list. From left to right it
 * shows a status glyph, an icon and a link-style title, with thin spacer panels above and below.
 * Mouse-up, link clicks and PerformClick all lead to ActivateItem, which raises the cancelable
 * BeforeSelect event and then marks the item selected. Colors for the inactive, selected, hover
 * and disabled states come from configuration through a cache shared by every instance, optionally
 * keyed by a skin prefix. SetSelected, SetHover and SetDefaultItemColors repaint the item, and
 * selection takes precedence over hover.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace GALDALOR.BRIX.Win.PLA {
	public class NavigationItem : System.Windows.Forms.UserControl{

        #region HELPER_CLASS
        #endregion

        #region CONSTANTS
        #endregion

        #region MEMBER_VARIABLES
        string _originalTitle;
        /// <summary>
        /// Set by every sticky SetSelected call, so ActivateItem can tell whether a BeforeSelect
        /// handler already changed this item's selection.
        /// </summary>
        bool _ignoreBeforeSelectResult;
        bool _selected = false;
        bool _hover = false;
        bool _showDecoration = true;
        bool _showIcon = true;
        bool _stickySelection = true;
        bool _isSeparator = false;
        /// <summary>
        /// True only while BeforeSelect handlers run, so re-entrant activation requests during that
        /// time are ignored.
        /// </summary>
        bool _isFiring = false;
        /// <summary>
        /// Marks that Item_MouseUp already handled a click, so the title's LinkClicked does not
        /// activate a second time.
        /// </summary>
        bool _gotActivated;
        string _toolTipText = string.Empty;
        /// <summary>
        /// Static, so the first color resolved for each prefix and key is reused by all instances
        /// for the life of the process.
        /// </summary>
        static Dictionary<string, Color> _colorTable = null;
        Guid _itemId;
        ItemStatus _itemStatus = ItemStatus.Enabled;
        ItemDecoration _itemDecoration = ItemDecoration.None;
        Color _linkBlue;
        Color _inactiveColor;
        Color _inactiveBGColor;
        Color _selectedColor;
        Color _selectedBGColor;
        Color _highlightedBGColor;
        Color _highlightedFGColor;
        Color _disabledColor;
        Color _disabledBGColor;
        Font _textFont = new Font("Verdana", 8);
        /// <summary>
        /// Null means no skin prefix: cache keys are then the bare color keys.
        /// </summary>
        string _skinPrefix = null;
        #endregion

        #region EVENTS
        public event CancelEventHandler BeforeSelect;
        public event MouseEventHandler RightClicked;
        #endregion

        #region CONSTRUCTOR
        public NavigationItem() :
			base() {
			// Setting Font here raises OnFontChanged, which copies Verdana 8 onto the title label.
			InitializeComponent();
            _itemId = Guid.Empty;
            // Clears the designer's placeholder glyph so no status shows until a decoration is
            // set.
            lblStatus.Text = "";
            this.Font = _textFont;
            // WinForms only accepts Color.Transparent as BackColor once this style is enabled, so
            // the style must come first.
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
            ReadColorsFromConfig();
            SetDefaultItemColors();
		}
        /// <summary>
        /// Assigning the prefix after this() means the colors are read again and reapplied,
        /// replacing the unprefixed ones the base constructor loaded.
        /// </summary>
        public NavigationItem(string skinPrefix) : this() {
            _skinPrefix = skinPrefix;
            ReadColorsFromConfig();
            SetDefaultItemColors();
        }
        public NavigationItem(Guid itemId, string title, string iconKey) : this() {
            this.ItemId = itemId;
            this.Title = title;
            this.IconKey = iconKey;
        }
        /// <summary>
        /// Again the prefix must be set before ReadColorsFromConfig, since GetColor builds its
        /// cache keys from it.
        /// </summary>
        public NavigationItem(Guid itemId, string title, string iconKey, string skinPrefix) : this(itemId, title, iconKey) {
            _skinPrefix = skinPrefix;
            ReadColorsFromConfig();
            SetDefaultItemColors();
        }
        #endregion

        #region DISPOSE
        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Forms Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(NavigationItem));
            this.lblStatus = new System.Windows.Forms.Label();
            this.pictureBox1 = new GALDALOR.BRIX.Win.PLA.PictureBoxEx();
            this.title = new System.Windows.Forms.LinkLabel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelTop = new System.Windows.Forms.Panel();
            this.panelBottom = new System.Windows.Forms.Panel();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.CausesValidation = false;
            this.lblStatus.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lblStatus.Dock = System.Windows.Forms.DockStyle.Left;
            this.lblStatus.Font = new System.Drawing.Font("Wingdings", 6.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(2)));
            this.lblStatus.Location = new System.Drawing.Point(0, 2);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(12, 16);
            this.lblStatus.TabIndex = 0;
            this.lblStatus.Text = "a";
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.TopRight;
            this.lblStatus.MouseEnter += new System.EventHandler(this.Item_MouseEnter);
            this.lblStatus.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Item_MouseUp);
            this.lblStatus.MouseLeave += new System.EventHandler(this.Item_MouseLeave);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Left;
            this.pictureBox1.IconKey = null;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(12, 2);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(16, 16);
            this.pictureBox1.TabIndex = 4;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Item_MouseUp);
            this.pictureBox1.MouseEnter += new System.EventHandler(this.Item_MouseEnter);
            this.pictureBox1.MouseLeave += new System.EventHandler(this.Item_MouseLeave);
            // 
            // title
            // 
            this.title.ActiveLinkColor = System.Drawing.Color.Blue;
            this.title.Cursor = System.Windows.Forms.Cursors.Hand;
            this.title.Dock = System.Windows.Forms.DockStyle.Fill;
            this.title.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.title.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.title.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.title.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.title.Location = new System.Drawing.Point(28, 2);
            this.title.Name = "title";
            this.title.Size = new System.Drawing.Size(132, 16);
            this.title.TabIndex = 1;
            this.title.TabStop = true;
            this.title.Text = "Item text";
            this.title.VisitedLinkColor = System.Drawing.Color.Blue;
            this.title.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.title_LinkClicked);
            this.title.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Item_MouseUp);
            this.title.MouseEnter += new System.EventHandler(this.Item_MouseEnter);
            this.title.MouseLeave += new System.EventHandler(this.Item_MouseLeave);
            this.title.Layout += new System.Windows.Forms.LayoutEventHandler(this.title_Layout);
            // 
            // panel1
            // 
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(0, 16);
            this.panel1.TabIndex = 5;
            // 
            // panelTop
            // 
            this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.panelTop.Location = new System.Drawing.Point(0, 0);
            this.panelTop.Name = "panelTop";
            this.panelTop.Size = new System.Drawing.Size(160, 2);
            this.panelTop.TabIndex = 6;
            // 
            // panelBottom
            // 
            this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelBottom.Location = new System.Drawing.Point(0, 18);
            this.panelBottom.Name = "panelBottom";
            this.panelBottom.Size = new System.Drawing.Size(160, 2);
            this.panelBottom.TabIndex = 7;
            // 
            // NavigationItem
            // 
            this.Controls.Add(this.title);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelBottom);
            this.Controls.Add(this.panelTop);
            this.Font = new System.Drawing.Font("Verdana", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.Name = "NavigationItem";
            this.Size = new System.Drawing.Size(160, 20);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.Item_MouseUp);
            this.MouseEnter += new System.EventHandler(this.Item_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.Item_MouseLeave);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblStatus;
		private PictureBoxEx pictureBox1;
        private LinkLabel title;
		private Panel panel1;
		private Panel panelTop;
		private Panel panelBottom;
        private ToolTip toolTip1;

        #endregion

        #region CREATE_ITEM
        /// <summary>
        /// Makes a non-sticky item without a decoration. Each click raises BeforeSelect, but the
        /// item never stays selected, because SetSelected returns early for non-sticky items.
        /// </summary>
        public static NavigationItem CreateMenuItem(string title, string iconKey) {
            return new NavigationItem() { Title = title, IconKey = iconKey, ShowDecoration = false, StickySelection = false };
        }
        /// <summary>
        /// Linear scan that skips null slots and returns the first match, or null. Items built
        /// without an id hold Guid.Empty, so searching for Guid.Empty returns the first such item.
        /// </summary>
        public static NavigationItem FindNavigationItem(Guid itemId, NavigationItem[] items) {
            foreach (NavigationItem i in items) {
                if (i != null && i.ItemId == itemId)
                    return i;
            }
            return null;
        }
        #endregion

        #region PROPERTIES
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Guid ItemId {
            get { return _itemId; }
            set { _itemId = value; }
        }
        public Image Icon {
            get { return pictureBox1.Image; }
            set { pictureBox1.Image = value; }
        }
        public string IconKey {
            get { return pictureBox1.IconKey; }
            set { pictureBox1.IconKey = value; }
        }
        public ItemStatus ItemStatus {
        	get {
        		return _itemStatus;
        	}
        	set {
        		_itemStatus = value;
                RenderItemStatus();
        	}
        }
        public ItemDecoration ItemDecoration {
        	get {
        		return _itemDecoration;
        	}
        	set {
        		_itemDecoration = value;
                RenderItemStatus();
        	}
        }
        [DefaultValue("Title")]
        public string Title {
            get { return _originalTitle; }
            // Only stores the full text. DrawTitle copies it to the label, shortening it if
            // needed, on the title's next layout.
            set {
                _originalTitle = value;
            }
        }
        /// <summary>the actual text that is displayed</summary>
        [DefaultValue("Title")]
        public string TitleDisplay {
            get { return this.title.Text; }
            set {
                 this.title.Text = value;
            }
        }
        [DefaultValue(false)]
        public bool Selected {
            get { return _selected; }
            set { SetSelected(value); }
        }
        [DefaultValue(true)]
        public bool StickySelection {
            get { return _stickySelection; }
            set { _stickySelection = value; }
        }
        [DefaultValue(false)]
        public bool IsSeparator {
            get { return _isSeparator; }
            set { _isSeparator = value; }
        }
        [DefaultValue(true)]
        public bool ShowDecoration {
            get { return _showDecoration; }
            set { _showDecoration = value; UpdateLayout(); }
        }
        [DefaultValue(true)]
        public bool ShowIcon {
            get { return _showIcon; }
            set { _showIcon = value; UpdateLayout(); }
        }
        [DefaultValue("")]
        public string ToolTipText {
            get { return _toolTipText; }
            set { _toolTipText = value; }
        }
        #endregion

        #region PUBLIC METHODS
        public void PerformClick() {
            ActivateItem();
        }
        #endregion
        
        #region PRIVATE METHODS
        /// <summary>
        /// Each field falls back to its default when the configuration has no value. The highlight
        /// background default is given as an RGB string and parsed the same way as configured
        /// values.
        /// </summary>
        private void ReadColorsFromConfig() {
            if (_colorTable == null)
                _colorTable = new Dictionary<string, Color>();
            _linkBlue = GetColor("ColorNavItemLinkColor", PLACommon.DarkBlueRGB);
            _selectedBGColor = GetColor("ColorNavItemSelectedBG",   PLACommon.DarkBlueRGB);
            _selectedColor = GetColor("ColorNavItemSelectedFG",     Color.White);
            _inactiveBGColor = GetColor("ColorNavItemInactiveBG",   Color.Empty);
            _inactiveColor = GetColor("ColorNavItemInactiveFG",     Color.Black);
            _highlightedBGColor = GetColor("ColorNavItemHighlightBG", "235,235,255");
            _highlightedFGColor = GetColor("ColorNavItemHighlightFG", Color.White);
            _disabledBGColor = GetColor("ColorNavItemDisabledBG",   Color.Empty);
            _disabledColor = GetColor("ColorNavItemDisabledFG",     Color.Black);
        }
        private Color GetColor(string key, string defaultColorString) {
            return GetColor(key, Color.Empty, defaultColorString);
        }
        private Color GetColor(string key, Color defaultColor) {
            return GetColor(key, defaultColor, null);
        }
        /// <summary>
        /// Resolution order: a non-empty configured string is parsed first, then a non-empty
        /// default string, else defaultColor. The result is cached under prefix+key. For example,
        /// prefix "X" with key "ColorNavItemSelectedBG" is cached as "XColorNavItemSelectedBG",
        /// while a null prefix caches the bare key.
        /// </summary>
        private Color GetColor(string key, Color defaultColor, string defaultColorString) {
            string prefix = _skinPrefix != null ? _skinPrefix : string.Empty;
            if (!_colorTable.ContainsKey(prefix + key)) {
                string colorFromConfig = ExplorerConfiguration.GetCustomColor(key, _skinPrefix, string.Empty);
                Color value;
                if (colorFromConfig.Length > 0)
                    value = PLACommon.GetColorFromRGB(colorFromConfig);
                else if (defaultColorString != null && defaultColorString.Length > 0)
                    value = PLACommon.GetColorFromRGB(defaultColorString);
                else value = defaultColor;
                _colorTable.Add(prefix + key, value);
            }
            return _colorTable[prefix + key];
        }
        private void SetSelected(bool selected) {
            // Non-sticky items never enter the selected state.
            if (!_stickySelection)
                return;
            _ignoreBeforeSelectResult = true;
            _selected = selected;

            if (selected) {
				this.BackColor = _selectedBGColor;
                title.LinkColor =_selectedColor;
				lblStatus.ForeColor = _selectedColor;
            } else {
				SetDefaultItemColors();
			}
            // Forces the new colors to paint right away instead of waiting for the message loop.
            this.Update();
        }
        protected override void OnFontChanged(EventArgs e) {
			 title.Font = this.Font;
		}
        private void SetDefaultItemColors() {
            // When the control itself is disabled, its current colors are left unchanged.
            if (!this.Enabled)
                return;
            if (_itemStatus == ItemStatus.Disabled) {
                this.BackColor = _disabledBGColor;
                title.LinkColor = _disabledColor;
                lblStatus.ForeColor = _disabledColor;
            } else {
                this.BackColor = _inactiveBGColor;
                title.LinkColor = _linkBlue;
                lblStatus.ForeColor = _inactiveColor;
            }
            // Hover changes only the foreground here. The background stays the inactive or
            // disabled color, since only SetHover applies the highlight background.
            if (_hover) {
                title.LinkColor = _highlightedFGColor;
                lblStatus.ForeColor = _highlightedFGColor;
            }
        }
        private void SetHover(bool hover) {
            _hover = hover;
            // A selected item keeps its selection colors while the pointer passes over it.
            if (!_selected) {
                if (_hover) {
                    this.BackColor = _highlightedBGColor;
                } else {
                    SetDefaultItemColors();
                }
            }
        }
        private void RenderItemStatus() {
            // With ItemDecoration.None the glyph stays blank.
            lblStatus.Text = "";
            // The icon follows ItemStatus only while the control is enabled.
            if (this.Enabled) {
                switch (_itemStatus) {
                    case ItemStatus.Enabled:
                        pictureBox1.Enabled = true;
                        break;
                    case ItemStatus.Disabled:
                        pictureBox1.Enabled = false;
                        break;
                }
            }
            switch (_itemDecoration) {
                case ItemDecoration.Edit:
                    lblStatus.Text = '\xa1'.ToString();
                    break;
                case ItemDecoration.Completed:
                    lblStatus.Text = '\xfc'.ToString();
                    break;
                case ItemDecoration.CheckedOut:
                    lblStatus.Text = '\x6e'.ToString();
                    break;
                case ItemDecoration.Terminated:
                    lblStatus.Text = '\xfb'.ToString();
                    break;
            }
            // Recolors only in the plain state, so selection or hover colors are not overwritten.
            if (!_selected && !_hover)
                SetDefaultItemColors();
        }
		private void UpdateLayout() {
			if (_showDecoration) {
                // The glyph and icon are docked Left, so hiding one collapses its space and the
                // Fill-docked title widens.
                lblStatus.Visible = true;
			} else lblStatus.Visible = false;
			if (_showIcon) {
				pictureBox1.Visible = true;
			} else pictureBox1.Visible = false;
		}
		private void ActivateItem() {
			if (_isFiring)
				return;
			// An already selected sticky item ignores further activation. A non-sticky item raises
			// BeforeSelect on every activation.
			if (!_stickySelection || !_selected) {
				// Cleared so the check below sees only selection changes a handler makes during
				// this call.
				_ignoreBeforeSelectResult = false;
				if (BeforeSelect != null) {
					CancelEventArgs args = new CancelEventArgs();
                    Cursor savedCursor = Cursor.Current;
                    // A wait cursor shows while handlers run. The finally block restores the
                    // cursor and clears _isFiring even when a handler throws.
                    Cursor.Current = Cursors.WaitCursor;
					_isFiring = true;

					try {
						BeforeSelect(this, args);
					} finally {
						_isFiring = false;
                        Cursor.Current = savedCursor;
                    }
					if (args.Cancel)
						return;
				}
				// Skipped when a handler already set this item's Selected, in either direction.
				// Select(false, false) then gives the control focus.
				if (!_selected && !_ignoreBeforeSelectResult) {
					SetSelected(true);
					Select(false, false);
				}
			}
		}
		#endregion

		#region EVENT HANDLER
		private void Item_MouseEnter(object sender, EventArgs e) {
			SetHover(true);
		}
		private void Item_MouseLeave(object sender, EventArgs e) {
			SetHover(false);
		}
		private void Item_MouseUp(object sender, MouseEventArgs e) {
            // A sticky item activates on any mouse button, a non-sticky one only on the left
            // button. A right click also raises RightClicked.
            if (_stickySelection || e.Button == MouseButtons.Left)
                ActivateItem();
			if (e.Button == MouseButtons.Right && RightClicked != null) {
				RightClicked(this, e);
			}
            _gotActivated = true;
        }
        private void title_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            // Activates only when no mouse-up has set the flag since the last link click, such as
            // a keyboard activation of the link, and then clears the flag.
            if (!_gotActivated)
                ActivateItem();
            _gotActivated = false;
        }
        private void title_Layout(object sender, LayoutEventArgs e) {
            DrawTitle();
        }
        private void DrawTitle () {
            //compute tooltip
            int titleWidth = title.Width;
            // The full title is restored first, so a label that was shortened before is measured
            // again at its new width.
            title.Text = _originalTitle;
            this.toolTip1.SetToolTip(title, "");
            // When the full text is wider than the label, the tooltip shows the full title and the
            // label shows a shortened text with an ellipsis.
            if (title.PreferredWidth > titleWidth) {
                Graphics g = title.CreateGraphics();
                this.toolTip1.SetToolTip(title, _originalTitle);
                title.Text = PLACommon.GetMaxTextWithEllipsis(g, title.Text, titleWidth, title.Font);
                g.Dispose();
            }
            // A non-empty ToolTipText replaces either tooltip set above.
            if (_toolTipText != string.Empty)
                this.toolTip1.SetToolTip(title, _toolTipText);             
        }
        #endregion

    }
}
