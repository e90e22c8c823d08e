/*
 * Lets the user pick an XML package, lists the ID attribute of every view node and then every
 * element node in it, and shows the attribute entries of the selected node as checkable
 * properties. The chosen file and its folder are saved in registry preferences, and the
 * constructor reloads that file. Loading a file stores the parsed document in _xpDoc, which the
 * list's selection handler then queries. The checked items are exposed through PMAProperties.
 */
namespace GALDALOR.BRIX.Win.PLA
{
	using System;
	using System.Drawing;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Resources;
	using System.Xml;
	using System.Xml.XPath;
	using System.IO;
	using GALDALOR.BRIX.Basis;

	public class PMAImportForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtFilename;
		private System.Windows.Forms.Button btnBrowse;
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.CheckedListBox checkedListBox1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Button btnSelect;
		private System.Windows.Forms.Button btnDeselect;
		/// <summary>
		/// Holds the ContextProperty objects built for the selected view or element. It is cleared
		/// and refilled on each selection and is the data source of the checked list.
		/// </summary>
		private System.Collections.ArrayList _pmaAttributes;
		/// <summary>
		/// The package from the last successful load. It is null until a file loads, and until then
		/// selecting an item does nothing.
		/// </summary>
		private System.Xml.XPath.XPathDocument _xpDoc;
		private System.ComponentModel.Container components = null;
		public PMAImportForm()
		{
			InitializeComponent();
			_pmaAttributes = new ArrayList();
			// An empty stored path or a file that no longer exists leaves the form blank. Only
			// XmlException is caught here, and it clears the shown file name.
			string pmaFile = RegistryPreferences.Read("ProcessEditor", "PMAImportFile");
			if (pmaFile.Length > 0 && File.Exists(pmaFile))
			{
				txtFilename.Text = pmaFile;
				try
				{
					PopulatePMAPackage(pmaFile);
				}
				catch (XmlException)
				{
					txtFilename.Text = "";
				}
			}
		}

		
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.txtFilename = new System.Windows.Forms.TextBox();
			this.btnBrowse = new System.Windows.Forms.Button();
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.label2 = new System.Windows.Forms.Label();
			this.checkedListBox1 = new System.Windows.Forms.CheckedListBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSelect = new System.Windows.Forms.Button();
			this.btnDeselect = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 23);
			this.label1.TabIndex = 0;
			this.label1.Text = "File name";
			// 
			// txtFilename
			// 
			this.txtFilename.Location = new System.Drawing.Point(72, 16);
			this.txtFilename.Name = "txtFilename";
			this.txtFilename.ReadOnly = true;
			this.txtFilename.Size = new System.Drawing.Size(400, 20);
			this.txtFilename.TabIndex = 1;
			this.txtFilename.Text = "";
			// 
			// btnBrowse
			// 
			this.btnBrowse.Location = new System.Drawing.Point(480, 16);
			this.btnBrowse.Name = "btnBrowse";
			this.btnBrowse.TabIndex = 2;
			this.btnBrowse.Text = "&Browse...";
			this.btnBrowse.Click += new System.EventHandler(this.btnBrowse_Click);
			// 
			// listBox1
			// 
			this.listBox1.Location = new System.Drawing.Point(8, 80);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(248, 264);
			this.listBox1.TabIndex = 3;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point(8, 56);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(112, 17);
			this.label2.TabIndex = 4;
			this.label2.Text = "Views and elements";
			// 
			// checkedListBox1
			// 
			this.checkedListBox1.CheckOnClick = true;
			this.checkedListBox1.Location = new System.Drawing.Point(272, 80);
			this.checkedListBox1.Name = "checkedListBox1";
			this.checkedListBox1.Size = new System.Drawing.Size(280, 259);
			this.checkedListBox1.TabIndex = 5;
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point(272, 56);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(112, 16);
			this.label3.TabIndex = 6;
			this.label3.Text = "Properties to import";
			// 
			// btnOK
			// 
			this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.btnOK.Location = new System.Drawing.Point(392, 360);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 7;
			this.btnOK.Text = "&OK";
			// 
			// btnCancel
			// 
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(480, 360);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 8;
			this.btnCancel.Text = "&Cancel";
			// 
			// btnSelect
			// 
			this.btnSelect.Location = new System.Drawing.Point(400, 56);
			this.btnSelect.Name = "btnSelect";
			this.btnSelect.TabIndex = 9;
			this.btnSelect.Text = "Select all";
			this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
			// 
			// btnDeselect
			// 
			this.btnDeselect.Location = new System.Drawing.Point(480, 56);
			this.btnDeselect.Name = "btnDeselect";
			this.btnDeselect.TabIndex = 10;
			this.btnDeselect.Text = "De-select all";
			this.btnDeselect.Click += new System.EventHandler(this.btnDeselect_Click);
			// 
			// PMAImportForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(576, 392);
			this.Controls.Add(this.btnDeselect);
			this.Controls.Add(this.btnSelect);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.label3);
			this.Controls.Add(this.checkedListBox1);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.listBox1);
			this.Controls.Add(this.btnBrowse);
			this.Controls.Add(this.txtFilename);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = "PMAImportForm";
			this.Text = "PMAImportForm";
			this.ResumeLayout(false);

		}
		public ArrayList PMAProperties 
		{
			get
			{
				// Copies the checked items into a new list sized to their count, so later check
				// changes do not alter the returned list. Each item is a ContextProperty from
				// _pmaAttributes.
				ArrayList checkedProperties = new ArrayList(checkedListBox1.CheckedItems.Count);
				foreach (ContextProperty prop in checkedListBox1.CheckedItems) 
				{
					checkedProperties.Add(prop);
				}
				return checkedProperties;
			}
		}

		private void btnBrowse_Click(object sender, System.EventArgs e)
		{
			OpenFileDialog fdialog = new OpenFileDialog();
			// Starts in the last folder used, or in the user's Personal folder when none is
			// stored.
			string directory = RegistryPreferences.Read("ProcessEditor", "PMAImportFolder");
			if (directory.Length == 0)
				directory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
			fdialog.InitialDirectory = directory;
			fdialog.Filter = "PMA XML packages (*.xml)|*.xml|All Files (*.*)|*.*";
			fdialog.FileName = "";
			fdialog.DefaultExt  = ".xml";
			fdialog.CheckFileExists  = true;
			fdialog.CheckPathExists = true;
			DialogResult result = fdialog.ShowDialog();
			if (result == DialogResult.OK)
			{
				// The file and its folder are saved before parsing, so the file is remembered even
				// if parsing then fails.
				RegistryPreferences.Write("ProcessEditor", "PMAImportFile", fdialog.FileName);
				directory = GetDirName(fdialog.FileName);
				RegistryPreferences.Write("ProcessEditor", "PMAImportFolder", directory);
				txtFilename.Text = fdialog.FileName;
				PopulatePMAPackage(fdialog.FileName);
			}
			fdialog.Dispose();
		}

		private void PopulatePMAPackage(string file)
		{
			TextReader tr = new StreamReader(file);
			XmlReaderSettings settings = new XmlReaderSettings();
			settings.DtdProcessing = DtdProcessing.Parse;
			settings.XmlResolver = null;
			// The reader parses a DTD but has no resolver, so external entities and DTD files are
			// not fetched.
			_xpDoc = new XPathDocument(XmlReader.Create(tr, settings));
			XPathNavigator xpNav = _xpDoc.CreateNavigator();
			// Views are listed before elements, each group in document order. A node without an ID
			// attribute shows as an empty string.
			listBox1.Items.Clear();
			XPathNodeIterator xpIter = xpNav.Select(".//view");
			while (xpIter.MoveNext())
			{
				listBox1.Items.Add(xpIter.Current.GetAttribute("ID", ""));
			}
			xpIter = xpNav.Select(".//element");
			while (xpIter.MoveNext())
			{
				listBox1.Items.Add(xpIter.Current.GetAttribute("ID", ""));
			}
		}

		private void PopulatePMAProperties(string id)
		{
			if (_xpDoc == null)
				return;
			XPathNavigator xpNav = _xpDoc.CreateNavigator();
			string xpath;
			// Builds a predicate on the ID: for example, id V1 gives .//view[@ID =
			// "V1"]/attributes/attribute. Views are tried first, so if a view and an element share
			// an ID, the view's attributes are shown.
			xpath = "[@ID = \"" + id + "\"]/attributes/attribute";
			XPathNodeIterator xpIter = xpNav.Select(".//view" + xpath);
			if (xpIter.Count == 0)
				xpIter = xpNav.Select(".//element" + xpath);
			if (xpIter.Count == 0)
				return; // this should not happen!!
			// The old properties are dropped only after a match is found. With no match, the list
			// keeps its previous contents.
			_pmaAttributes.Clear();
			while (xpIter.MoveNext())
			{
				if (xpIter.Current.HasAttributes)
				{
					string attName = "";
					string attValue = "";
					PropertyType attType = PropertyType.String;
					// Walks the XML attributes of each attribute node and takes Name, Value and
					// Type, ignoring any others. A missing Type leaves String, and a missing Value
					// leaves an empty string.
					bool tagFound = xpIter.Current.MoveToFirstAttribute();
					// We expect this to be true!!
					while (tagFound)
					{
						switch (xpIter.Current.Name)
						{
							case "Name":
								attName = xpIter.Current.Value;
								break;
							case "Value":
								attValue = xpIter.Current.Value;
								break;
							case "Type":
								attType = GetPMAType(xpIter.Current.Value);
								break;
						}
						tagFound = xpIter.Current.MoveToNextAttribute(); 
					}
					// Entries without a Name are skipped.
					if (attName.Length == 0) 
					{
						continue;
					}
					// Boolean values are normalised: "0" becomes "False", and any other text,
					// including empty, becomes "True".
					if (attType == PropertyType.Boolean)
					{
						if (attValue == "0")
							attValue = "False";
						else
							attValue = "True";
					}

					_pmaAttributes.Add(new ContextProperty(attName, attValue, attType));
					xpIter.Current.MoveToParent();
				}
			}
			// Sorts using ContextProperty's own comparison, then rebinds the list and checks every
			// property by default.
			_pmaAttributes.Sort();
			UpdateDataBindings();
			SelectAll(true);
		}

		/// <summary>
		/// Returns the text before the last backslash: C:\pma\pkg.xml gives C:\pma. A path with no
		/// backslash, or with one only at index 0, gives an empty string.
		/// </summary>
		private static string GetDirName(string filepath)
		{
			int index = filepath.LastIndexOf("\\");
			if (index > 0)
			{
				return filepath.Substring(0, index);
			}
			return "";
		}

		/// <summary>
		/// Returns the text after the last backslash: C:\pma\pkg.xml gives pkg.xml. It follows the
		/// same index rule as GetDirName.
		/// </summary>
		private static string GetFileName(string filepath)
		{
			int index = filepath.LastIndexOf("\\");
			if (index > 0)
			{
				return filepath.Substring(index+1);
			}
			return "";
		}

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// A null selection is ignored.
			if (listBox1.SelectedItem == null)
				return;
			PopulatePMAProperties(listBox1.SelectedItem.ToString()); 
		}

		private void btnSelect_Click(object sender, System.EventArgs e)
		{
			SelectAll(true);
		}

		private void btnDeselect_Click(object sender, System.EventArgs e)
		{
			SelectAll(false);
		}

		private void SelectAll(bool select)
		{
			for (int i=0; i < checkedListBox1.Items.Count; i++)
				checkedListBox1.SetItemChecked(i, select);
		}

		/// <summary>
		/// Maps the package's type codes to PropertyType. Codes 2, 3, 22 and 23 give Int; 4, 5 and
		/// 14 give Double; 7 gives DateTime; 11 gives Boolean. Code 8, and any other or missing
		/// code, gives String.
		/// </summary>
		private PropertyType GetPMAType(string pmaType)
		{
			switch(pmaType)
			{
				case "2":
				case "3":
				case "22":
				case "23":
					return PropertyType.Int;
				case "4":
				case "5":
				case "14":
					return PropertyType.Double;
				case "7":
					return PropertyType.DateTime;
				case "8": // Unifier "list" attribute (Lookup table in BRIX)
					return PropertyType.String;
				case "11":
					return PropertyType.Boolean;
				default: // default to string
					return PropertyType.String;
			}
		}

		private void UpdateDataBindings()
		{
			// Clearing DataSource first makes the list rebind, because _pmaAttributes is the same
			// ArrayList instance each time. DisplayMember and ValueMember are set before the new
			// source, so each item shows its Key.
			checkedListBox1.DataSource = null;
			checkedListBox1.DisplayMember = "Key";
			checkedListBox1.ValueMember  = "ValueAsString";
			checkedListBox1.DataSource = _pmaAttributes;
		}
	}
}
