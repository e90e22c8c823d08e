/*
 * A WinForms user control for choosing a type key of the form "TypeName,AssemblyShortName", either
 * by picking an assembly and then one of its types, or by typing the key directly. Assemblies are
 * probed only on the first drop-down or when a key must be matched. Types are loaded by reflection
 * and filtered against CLRTypeFilter. Each key change, typed or set, is split and matched back
 * onto the two lists, and raises TypeKeyChanged. The configure button builds an object from the
 * key and lets it edit the shared context collection, then raises ConfigUpdated.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;


namespace GALDALOR.BRIX.Win.Toolbox{
	public class CLRTypeEditControl : System.Windows.Forms.UserControl{
		private System.Windows.Forms.Label assemblyLabel;
		private System.Windows.Forms.ComboBox assemblyComboBox;
		private System.Windows.Forms.Label typeLabel;
		private System.Windows.Forms.ComboBox typeComboBox;
		private System.Windows.Forms.Label typeKeyLabel;
		private System.Windows.Forms.TextBox typeKeyTextBox;
		private System.Windows.Forms.Button configureButton;
		private System.Windows.Forms.Label headerLabel;

		private System.ComponentModel.IContainer components = null;


		public CLRTypeEditControl(){
			InitializeComponent();
		}
		
		protected override void Dispose(bool disposing)		{
			if(disposing){
				if(components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}


		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.configureButton = new System.Windows.Forms.Button();
            this.assemblyComboBox = new System.Windows.Forms.ComboBox();
            this.typeLabel = new System.Windows.Forms.Label();
            this.typeComboBox = new System.Windows.Forms.ComboBox();
            this.assemblyLabel = new System.Windows.Forms.Label();
            this.typeKeyLabel = new System.Windows.Forms.Label();
            this.typeKeyTextBox = new System.Windows.Forms.TextBox();
            this.headerLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // configureButton
            // 
            this.configureButton.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.configureButton.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(212)))), ((int)(((byte)(208)))), ((int)(((byte)(200)))));
            this.configureButton.Enabled = false;
            this.configureButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.configureButton.Location = new System.Drawing.Point(444, 78);
            this.configureButton.Name = "configureButton";
            this.configureButton.Size = new System.Drawing.Size(80, 20);
            this.configureButton.TabIndex = 3;
            this.configureButton.Text = "&Configure...";
            this.configureButton.UseVisualStyleBackColor = false;
            this.configureButton.Click += new System.EventHandler(this.configureButton_Click);
            // 
            // assemblyComboBox
            // 
            this.assemblyComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.assemblyComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.assemblyComboBox.ItemHeight = 13;
            this.assemblyComboBox.Location = new System.Drawing.Point(90, 32);
            this.assemblyComboBox.Name = "assemblyComboBox";
            this.assemblyComboBox.Size = new System.Drawing.Size(352, 21);
            this.assemblyComboBox.TabIndex = 0;
            this.assemblyComboBox.SelectionChangeCommitted += new System.EventHandler(this.assemblyComboBox_SelectionChangeCommitted);
            this.assemblyComboBox.DropDown += new System.EventHandler(this.assemblyComboBox_DropDown);
            // 
            // typeLabel
            // 
            this.typeLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.typeLabel.Location = new System.Drawing.Point(1, 56);
            this.typeLabel.Name = "typeLabel";
            this.typeLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.typeLabel.Size = new System.Drawing.Size(48, 21);
            this.typeLabel.TabIndex = 0;
            this.typeLabel.Text = "&Type:";
            this.typeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // typeComboBox
            // 
            this.typeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeComboBox.ItemHeight = 13;
            this.typeComboBox.Location = new System.Drawing.Point(90, 56);
            this.typeComboBox.Name = "typeComboBox";
            this.typeComboBox.Size = new System.Drawing.Size(352, 21);
            this.typeComboBox.TabIndex = 1;
            this.typeComboBox.SelectionChangeCommitted += new System.EventHandler(this.typeComboBox_SelectionChangeCommitted);
            // 
            // assemblyLabel
            // 
            this.assemblyLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.assemblyLabel.Location = new System.Drawing.Point(1, 32);
            this.assemblyLabel.Name = "assemblyLabel";
            this.assemblyLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.assemblyLabel.Size = new System.Drawing.Size(74, 21);
            this.assemblyLabel.TabIndex = 0;
            this.assemblyLabel.Text = "&Assembly:";
            this.assemblyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // typeKeyLabel
            // 
            this.typeKeyLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.typeKeyLabel.Location = new System.Drawing.Point(1, 79);
            this.typeKeyLabel.Name = "typeKeyLabel";
            this.typeKeyLabel.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.typeKeyLabel.Size = new System.Drawing.Size(74, 23);
            this.typeKeyLabel.TabIndex = 0;
            this.typeKeyLabel.Text = "Type &key:";
            this.typeKeyLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // typeKeyTextBox
            // 
            this.typeKeyTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.typeKeyTextBox.Location = new System.Drawing.Point(90, 80);
            this.typeKeyTextBox.Name = "typeKeyTextBox";
            this.typeKeyTextBox.Size = new System.Drawing.Size(352, 21);
            this.typeKeyTextBox.TabIndex = 2;
            this.typeKeyTextBox.TextChanged += new System.EventHandler(this.typeKeyTextBox_TextChanged);
            // 
            // headerLabel
            // 
            this.headerLabel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.headerLabel.Location = new System.Drawing.Point(1, 8);
            this.headerLabel.Name = "headerLabel";
            this.headerLabel.Size = new System.Drawing.Size(280, 16);
            this.headerLabel.TabIndex = 4;
            this.headerLabel.Text = "Tool type:";
            this.headerLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // CLRTypeEditControl
            // 
            this.Controls.Add(this.headerLabel);
            this.Controls.Add(this.typeKeyTextBox);
            this.Controls.Add(this.typeKeyLabel);
            this.Controls.Add(this.configureButton);
            this.Controls.Add(this.assemblyComboBox);
            this.Controls.Add(this.typeLabel);
            this.Controls.Add(this.typeComboBox);
            this.Controls.Add(this.assemblyLabel);
            this.Font = new System.Drawing.Font("Verdana", 8.25F);
            this.ForeColor = System.Drawing.Color.Black;
            this.Name = "CLRTypeEditControl";
            this.Size = new System.Drawing.Size(525, 104);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		public event EventHandler TypeKeyChanged;
		public event EventHandler ConfigUpdated;




		#region Properties
		public string HeaderText {
			get { return headerLabel.Text; }
			set { headerLabel.Text = value; }
		}
		/// <summary>
		/// Moves the left edge of the three input fields to value while keeping their right edge
		/// fixed, so width shrinks by the shift. For example, X 90, width 352 and value 120 give
		/// width 322, and the right edge stays at 442. A result under 5 pixels is ignored entirely.
		/// </summary>
		public int LocationXInputFields {
			set {
				int existing = assemblyComboBox.Location.X;
				int desired = value;
				int existingWidth = assemblyComboBox.Size.Width;
				int height = assemblyComboBox.Size.Height;
				if (desired > existing)
					existingWidth -= desired - existing;
				else
					existingWidth += existing - desired;
				if (existingWidth < 5)
					return;
				assemblyComboBox.Size = new Size(existingWidth, height);
				typeComboBox.Size = new Size(existingWidth, height);
				typeKeyTextBox.Size = new Size(existingWidth, height);
				assemblyComboBox.Location = new Point(desired, assemblyComboBox.Location.Y);
				typeComboBox.Location = new Point(desired, typeComboBox.Location.Y);
				typeKeyTextBox.Location = new Point(desired, typeKeyTextBox.Location.Y);
			}
		}	
		/// <summary>
		/// Listed types must subclass this type or implement an interface with its simple name.
		/// With the default Object, every non-interface type passes. Set it before an assembly is
		/// loaded, because PopulateTypes does not reload the same assembly.
		/// </summary>
		public Type CLRTypeFilter {
			get { return _clrType; }
			set { _clrType = value; }
		}
		[Bindable(true)]
		public string TypeKey {
			get { return typeKeyTextBox.Text; }
			set {
				// Matches the lists first; assigning the text then fires
				// typeKeyTextBox_TextChanged, which repeats the match and raises TypeKeyChanged.
				UpdateAssemblyAndType(value);
				typeKeyTextBox.Text = value;
			}
		}	
		/// <summary>
		/// When true, keys that do not split into type and assembly keep the configure button
		/// enabled, and a failed object creation shows no message.
		/// </summary>
		public bool AllowNonCLRStrings {
			get { return _allowNonCLRStrings; }
			set { _allowNonCLRStrings = value; }
		}	
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ContextPropertyCollection Config {
			get { return _config; }
			set { _config = value; }
		}
		[Bindable(true)]
		public string ConfigString{
			get	{
                if (_config != null)
                    return _config.GetCommaSeparatedContext();
                return "";
			}
			// Always replaces the collection, so a null or empty string leaves Config empty rather
			// than keeping earlier entries.
			set {
                _config = new ContextPropertyCollection();
				if(value == null || value.Length == 0)
					return;
				_config.AddCommaSeparatedContext(value);
			}
		}	
		#endregion Properties




		#region Event handlers
		private void assemblyComboBox_SelectionChangeCommitted(object sender, System.EventArgs e) {
			try {
				// SelectedValue is the FilePath of the chosen FileItem; for "<No assembly>" it is
				// empty and only the placeholder entry remains.
				PopulateTypes(assemblyComboBox.SelectedValue.ToString());
			}
			catch(Exception ex) {
				MessageBox.Show("Error loading the types in the assembly. A common reason is that assemblies the loaded assembly depends on is not found in the path.\nMessage: " + ex.Message, "Error loading assembly");
			}
		}
		private void typeComboBox_SelectionChangeCommitted(object sender, System.EventArgs e) {
			// Index 0 ("<No tool>") yields an empty key. Setting the text below also triggers the
			// TextChanged handler, so listeners may receive TypeKeyChanged twice, with the key as
			// sender.
			string key = GetCurrentTypeKey();
			if(key.Length > 0)
				configureButton.Enabled = true;
			typeKeyTextBox.Text = key;
			if(TypeKeyChanged != null)
				TypeKeyChanged(key, e);
		}
		private void configureButton_Click(object sender, System.EventArgs e){
			bool verified = false;
			bool overridden = false;
			object o = null;
			// An IConfigure object may replace the collection through ref. Verification runs
			// before Configure, and either returning true raises ConfigUpdated with the collection
			// as sender. Any other object, or none, uses ToolBase.ConfigureToolContext.
			if(TypeKey.Length > 0) {
				o = BasisCommon.CreateObjectFromType(TypeKey);
				if(o == null && !_allowNonCLRStrings)
					MessageBox.Show("Could not create " + TypeKey + ".\nThe generic configuration dialog will be displayed", "Error invoking tool");
			}

			IConfigure ci = o as IConfigure;
			if(ci != null) {
				if(_config == null)
					_config = new ContextPropertyCollection();
				verified = ci.VerifyConfiguration(ref _config);
				overridden = ci.Configure(ref _config);
			}
			else {
				overridden = ToolBase.ConfigureToolContext(ref _config);
			}

			if(verified || overridden) {
				if(ConfigUpdated != null) {
					ConfigUpdated(_config, e);
				}
			}
		}
		private void assemblyComboBox_DropDown(object sender, System.EventArgs e) {
			PopulateAssemblies();
		}
		private void typeKeyTextBox_TextChanged(object sender, System.EventArgs e) {
			if(typeKeyTextBox.Text.Length > 0)
				configureButton.Enabled = true;
			UpdateAssemblyAndType(typeKeyTextBox.Text);
			if(TypeKeyChanged != null)
				TypeKeyChanged(typeKeyTextBox.Text, e);
            // Refocus the text box and clear the selection to keep the cursor in the right position in long type key strings.
            typeKeyTextBox.Focus();
            typeKeyTextBox.SelectionLength = 0;
        }
		#endregion Event handlers




		#region Converters
		/// <summary>
		/// Any failure clears both selections. Without AllowNonCLRStrings, an unsplittable key also
		/// disables the configure button.
		/// </summary>
		private void UpdateAssemblyAndType(string typeKey){
			string typeName;
			string assemblyShortName;
			bool splitted = PLACommon.SplitResourceString(typeKey, out typeName, out assemblyShortName);
			if(!splitted) {
				if(!_allowNonCLRStrings)
					configureButton.Enabled = false;
				assemblyComboBox.SelectedIndex = -1;
				typeComboBox.SelectedIndex = -1;
				return;
			}
			// The assembly list is filled lazily, so it must exist before FindStringExact. The
			// short name is expanded to the full name because matching is against the FileName
			// display text.
			PopulateAssemblies();
			configureButton.Enabled = true;

			string assemblyName = PLACommon.GetFullAssemblyName(assemblyShortName, false);
			int foundIndex = assemblyComboBox.FindStringExact(assemblyName);
			if(foundIndex == -1) {
				assemblyComboBox.SelectedIndex = -1;
				typeComboBox.SelectedIndex = -1;
				return;
			}
			assemblyComboBox.SelectedIndex = foundIndex;

			try {
				PopulateTypes(assemblyComboBox.SelectedValue.ToString());
			}
			catch(Exception ex) {
				MessageBox.Show("Error loading the types in the assembly. A common reason is that assemblies the loaded assembly depends on is not found in the path.\nMessage: " + ex.Message, "Error loading assembly");
				typeComboBox.SelectedIndex = -1;
				return;
			}
			foundIndex = typeComboBox.FindStringExact(typeName);
			if(foundIndex == -1) {
				typeComboBox.SelectedIndex = -1;
				return;
			}
			typeComboBox.SelectedIndex = foundIndex;
		}
		/// <summary>
		/// Reloads only when the path differs from the last one requested, so reselecting the same
		/// assembly keeps the type list and its selection. Index 0 is always the "&lt;No tool&gt;"
		/// placeholder, which GetCurrentTypeKey skips.
		/// </summary>
		private void PopulateTypes(string assemblyFile) {
			if (assemblyFile == _currentAssembly)
				return;
			_currentAssembly = assemblyFile;

			typeComboBox.Items.Clear();
			typeComboBox.Items.Add("<No tool>");
			if(assemblyFile.Length == 0 || !System.IO.File.Exists(assemblyFile))
				return;

			Type[] types = GetTypes(assemblyFile);
			foreach(Type t in types) 
				typeComboBox.Items.Add(t.FullName);
		}
		/// <summary>
		/// Fills the list once, as a data source whose first item is "&lt;No assembly&gt;" with an
		/// empty path.
		/// </summary>
		private void PopulateAssemblies(){
			if(assemblyComboBox.Items.Count > 0)//Already populated
				return;
			ArrayList assemblies = PLACommon.ProbeForAssemblies(false, true);
			assemblies.Insert(0, new FileItem("<No assembly>",""));
			assemblyComboBox.DataSource = assemblies;
			assemblyComboBox.DisplayMember = "FileName";
			assemblyComboBox.ValueMember = "FilePath";
		}
		private Type[] GetTypes(string filename) {
			// GetTypes can throw when dependent assemblies are missing; both callers catch this
			// and show a message.
			Assembly a = Assembly.LoadFrom(filename);
			if (a == null)
				return null;

			ArrayList subClasses = new ArrayList();
			Type[] types = a.GetTypes();
			foreach (Type type in types) {
				// The interface check compares only the simple name, so a same-named interface
				// from another namespace also matches.
				if(type.IsSubclassOf(_clrType) || type.GetInterface(_clrType.Name) != null)
					subClasses.Add(type);
			}
			types = (Type[])subClasses.ToArray(typeof(System.Type));

			// Sort alphabetically
			Array.Sort(
				types, 
				delegate(Type t1, Type t2){
					// Culture-sensitive comparison of full names gives the display order.
					return String.Compare(t1.FullName, t2.FullName);
				}
			);

			return types;
		}
		private string GetCurrentTypeKey() {
			string key = "";
			// For type "A.B" in the selected assembly, the key is "A.B," followed by the short
			// name derived from the assembly combo text.
			if (typeComboBox.SelectedIndex > 0) {
				string assemblyShortName = PLACommon.GetShortAssemblyName(assemblyComboBox.Text);
				string typeName = typeComboBox.Text.ToString();
				key = typeName + "," + assemblyShortName;
			}
			return key;
		}
		#endregion Converters




		#region Class Variables
		private ContextPropertyCollection _config;
		private Type _clrType = typeof(Object);
		/// <summary>
		/// Starts empty, so asking for the empty path first returns at once and leaves the type
		/// list unchanged.
		/// </summary>
		private string _currentAssembly = "";
		private bool _allowNonCLRStrings = false;

		#endregion Class Variables
    }
}
