using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using GALDALOR.BRIX.Basis;
using GALDALOR.BRIX.Win.PLA;

namespace GALDALOR.BRIX.Workflow.Win.Editor
{
	/// <summary>
	/// Summary description for ProcessTemplateController.
	/// </summary>
	public class ProcessTemplateController : ControllerBase
	{
		/// <value>Name of default role attribute in attribute dataset.</value>
		public const string DefaultRole = "Default";

		/// <value>Event to indicate that the file name has changed</value>
		public event EventHandler FileNameChanged;

        private int _documentID;
        private DSWorkflow _workFlowDataSet;
        private string _fileName;
        private IWorkflow _facade;
		/// <summary>
		/// True until a file is loaded without changes, so a new default template counts as
		/// unsaved.
		/// </summary>
		private bool _isDirty = true;

		/// <summary>
		/// Constructor to start build up the template editor.
		/// </summary>
		public ProcessTemplateController()
		{
            _workFlowDataSet = new DSWorkflow();
			BuildDefaultTemplate();
            _fileName = string.Empty;
			_isDirty=true;
		}
		
		/// <summary>
		/// Constructor to build up the template editor when a filename is given
		/// </summary>
		/// <param name="fileName"></param>
		public ProcessTemplateController(string fileName)
		{
			bool needsMigration = false;
			_workFlowDataSet = new DSWorkflow();
			// First try to read the document
			try
			{
				ReadXMLinWorkflowDataSet(_workFlowDataSet, fileName);

				if (_workFlowDataSet.CActivityTable.Rows.Count == 0)
					needsMigration = true;
				else
					needsMigration = Migration.NeedsMigration(_workFlowDataSet);
			}
			catch
			{
				needsMigration = true;
			}

			// A read failure, an empty activity table and an outdated model all lead here. If the
			// user declines or the migration fails, the constructor returns with the file name
			// unset and IsDirty still true.
			if (needsMigration)
			{
				if (System.Windows.Forms.MessageBox.Show("The process template needs to be upgraded to the current workflow model. Do you want to autoconvert the XML file?\nNote: The XML file must be writable",
					"Conversion needed", System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.No)
					return;

				string errmsg;
				if (!Migration.Migrate(fileName, out errmsg))
				{
					System.Windows.Forms.MessageBox.Show("The process template could not be autoconverted. Error: " + errmsg,
						"Could not convert template");
					return;
				}

				// A fresh dataset drops whatever the outdated or failed first read left behind, so
				// that rows read from the migrated file are not merged into it. This read goes
				// straight to ReadXml, so constraint errors throw here without the extra row
				// detail.
				_workFlowDataSet = new DSWorkflow();
				_workFlowDataSet.ReadXml(fileName);
			}

            _fileName = fileName;
			// Default roles are added and the process order is fixed before IsDirty is cleared, so
			// these load-time changes do not count as unsaved edits.
			SetDefaultRole(_workFlowDataSet);
			ActivityDSF.FixProcessOrder(_workFlowDataSet);
			_isDirty=false;
		
		}

		public int DocumentID
		{
			get { return _documentID; }
			set { _documentID = value; }
		}

		/// <summary>
		/// Indicates whether the file need saving.
		/// </summary>
		/// <value>true if need saving, otherwise false.</value>
		public bool IsDirty
		{
			get { return _isDirty; }
			set { _isDirty = value; }
		}

		/// <summary>
		/// Indicates the file name of the process template.
		/// </summary>
		/// <value>The file name of the process template.</value>
		public string FileName
		{
			get { return _fileName; }
			set { _fileName = value; }
		}

		/// <summary>
		/// Returns the dataset interface containing all the workflow information
		/// </summary>
		public DSWorkflow WorkflowDataSet
		{
            get { return _workFlowDataSet; }
		}

		/// <summary>
		/// Returns the DataSet of the process template.
		/// </summary>
		/// <value>The DataSet of the process tempalte.</value>
		/// <remarks>this property is inherited from AbstractController.</remarks>
		public override System.Data.DataSet DataSet
		{
			get { return _workFlowDataSet; }
		}

        public IWorkflow WorkflowFacade
        {
            get
            {
                // The facade is created once, on first use. A connection type or user set on the
                // DesktopController later does not reach it. Without a DesktopController it uses a
                // local connection and the default user.
                if(_facade == null)
                {
                    BFConnectionType connType = BFConnectionType.Local;
                    IUserInfo userInfo = BasisCommon.DefaultUserInfo;

                    if(DesktopController != null)
                    {
                        connType = DesktopController.ConnectionType;
                        userInfo = DesktopController.UserInfo;
                    }
                    _facade = new WorkflowCF(connType, userInfo);
                }
                return _facade;
            }
        }
 
		#region Private section
		/// <summary>
		/// Ensures that there is at least one default role and that all activities
		/// have a default role specified.  Any activities that lack a default role
		/// will have one added that references the default role.
		/// </summary>
		/// <param name="ds">Workflow dataset to add default roles to</param>
		private void SetDefaultRole(DSWorkflow ds)
		{
			// Grab the project info for the dataset
			DSWorkflow.CActivity root = ActivityDSF.FindRoot(ds);

			// Only create default role if we need it
			DSWorkflow.CRole defaultRole = null;

			// Capture a list off the activities that need the default role assigned to them
			StringBuilder needDefaultRole = new StringBuilder();

			// First, look for a default role in whatever roles are currently defined
			if(ds.CRoleTable.Rows.Count == 0)
			{// No roles defined so we'll make a default one
				// With no roles at all, the Default role is created up front. Otherwise it is
				// created at most once, and only when some activity lacks a default role. Existing
				// roles named Default are not reused.
				defaultRole = RoleDSF.Create(ds, DefaultRole, "Default Role", string.Empty, string.Empty, true, root.rCProjectInfo);
			}

			// Next, look for any activities that lack a user defined default role, and
			// assign them to the default role.
			foreach (DSWorkflow.CActivity currentActivity in ds.CActivityTable.Rows)
			{
				if(null == currentActivity.rCDefaultRole)
				{
					if(null == defaultRole)
						defaultRole = RoleDSF.Create(ds, DefaultRole, "Default Role", string.Empty, string.Empty, true, root.rCProjectInfo);

					currentActivity.rCDefaultRole = defaultRole;
					if(needDefaultRole.Length > 0)
						needDefaultRole.Append(", ");
					needDefaultRole.Append(currentActivity.mName);
				}
			}

			// Finally, if we assigned any activities to the default role then let the
			// user know what was changed in case they desire a different default role.
			if(needDefaultRole.Length > 0)
				MessageBox.Show("A default role has been added to this process template and assigned to these activities: " + needDefaultRole.ToString(), "Use Roles", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
		}

		/// <summary>
		/// description: To Build up a default process tempalte
		/// </summary>
		private void BuildDefaultTemplate()
		{
			try
			{
                // Always need to create a root
                DSWorkflow.CProjectInfo projectInfo = ProjectInfoDSF.Create(_workFlowDataSet);
                projectInfo.mName = "Process Template";

                DSWorkflow.CRole defaultRole = RoleDSF.Create(_workFlowDataSet, DefaultRole, "Default Role", string.Empty, string.Empty, true, projectInfo);
                DSWorkflow.CActivity rootActivity = ActivityDSF.Create(_workFlowDataSet, null, projectInfo);
                rootActivity.mName = "Process Root";
                rootActivity.mCanHaveWorkItem = false;
                rootActivity.mAlias = "Root";
                rootActivity.rCDefaultRole = RoleDSF.FindByName(_workFlowDataSet, DefaultRole);
			}
			catch
			{
				throw;
			}
		}

		/// <summary>
		/// Reads an XML file and places the information in a WorkflowDataSet
		/// </summary>
		/// <param name="ds">The WorkflowDataSet that we want to place the information in</param>
		/// <param name="filename">The XML file we want to read</param>
		private void ReadXMLinWorkflowDataSet(DSWorkflow ds, string filename)
		{			
			// It would logical to initialize the constraints
			// (PrimaryKey etc.) after reading the Schema.
			// Unfortunately we know that this document will
			// contains som errors (calculated but overridden values)
			// hence we need to turn of Constraints while reading the document
			ds.EnforceConstraints = false;

			ds.ReadXml(filename, XmlReadMode.InferSchema);

			// Turn back constraints now when all information is within
			// the DataSet.
			try
			{
				// Turning constraints back on checks every row read. On failure only the first row
				// error is added to the message, which is then rethrown as an
				// ApplicationException. The file constructor catches that and treats the file as
				// needing migration.
				ds.EnforceConstraints = true;
			}
			catch (System.Exception exc)
			{
				string errMsg = exc.Message;

				// find all rows with errors
				DataRow[] rowErrs = DSFUtility.GetRowsWithErrors(ds);
				if (rowErrs.Length > 0)
				{
					foreach (DataRow row in rowErrs)
					{
						if (row.RowError.Length > 0)
						{
							// only one row - vairable length code...
							errMsg = errMsg + ", In table " + row.Table.TableName + ": " + row.RowError;
							// stop after the first error
							break;
						}
					}
				}
				
				exc = new ApplicationException(errMsg);
				throw exc;
			}
		}
		#endregion

		#region PLA application logic methode section
		/// <summary>
		/// Saves the currently loaded template to its file, or asks for a file name
		/// when none has been given yet.
		/// </summary>
		/// <seealso cref="SaveAs"/>
        public void Save()
        {
			if (_fileName != string.Empty)
				SaveTemplate(_fileName);
			else
			{
				SaveAs();
			}
		}

		/// <summary>
		/// Allows the user to save the currently loaded template to a file.
		/// </summary>
		public void SaveAs()
		{
			SaveFileDialog dlg = new SaveFileDialog();
			dlg.AddExtension = true;
			dlg.DefaultExt = ".xml";
			dlg.FileName = string.Empty;
			dlg.OverwritePrompt = true;
			dlg.Filter = "Workflow dataset Files (*.xml)|*.xml|All Files (*.*)|*.*";
			dlg.Title = "Save Template";

			// On cancel the file name stays as it was and nothing is written.
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				_fileName = dlg.FileName;
				SaveTemplate(_fileName);
			}

			dlg.Dispose();
		}
		#endregion


		#region Service layer methode section
		/// <summary>
		/// Method to save the current template into a dataset and fia an XML file.
		/// </summary>
		/// <param name="filename">The filename of the resulting XML file</param>
		private void SaveTemplate(string filename)
		{
			try
			{
				DSWorkflow ds = this.DataSet as DSWorkflow;

				// Make sure the process order is correct
				ActivityDSF.FixProcessOrder(ds);

				// Rows are accepted before validation. If Validate throws, the message box below
				// shows it, the file is not written and IsDirty keeps its value.
				ds.AcceptChanges();
				
				// Checking consistens
				WFDSFUtility.Validate(ds);

                ds.WriteXml(filename);
				_fileName = filename;
				_isDirty=false;
				UpdateView();
				
			}
			catch (Exception ex)
			{
				// Save errors are shown to the user and not rethrown.
				MessageBox.Show(ex.ToString());
			}
		}
		
		/// <summary>
		/// Make sure that the filename displays latest
		/// </summary>
		private void UpdateView()
		{
			if (FileNameChanged != null)
			{
				FileNameChanged(this, EventArgs.Empty);
			}
		
		}

        public void Publish()
        {
            try
            {
                if (WorkflowDataSet == null)
                {
                    MessageBox.Show("Error in Publishing template", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    return;
                }

				// The root's project info supplies the template name and version for the success
				// message.
				DSWorkflow.CActivity root = ActivityDSF.FindRoot(WorkflowDataSet);

                WFDSFUtility.Validate(WorkflowDataSet);
                WorkflowDataSet.AcceptChanges();

                DSWorkflow ds = new DSWorkflow();
                // The merge makes a copy, so removing the Successor and Predecessor columns below
                // changes only what is sent to the service, never the dataset the editor holds.
                ds.Merge(WorkflowDataSet);

                if (ds.AFlowTable.Columns.Contains("Successor"))
                    ds.AFlowTable.Columns.Remove("Successor");
                if (ds.AFlowTable.Columns.Contains("Predecessor"))
                    ds.AFlowTable.Columns.Remove("Predecessor");
                // The copy is accepted again so it reaches the service with no pending row
                // changes.
                ds.AcceptChanges();

                Guid processTemplateId = WorkflowFacade.CreateProcessTemplate(ds);

                string message = "Template " + root.rCProjectInfo.mTemplateName + ", version " + root.rCProjectInfo.mTemplateVersion + " published successfully";
                MessageBox.Show(message, "Published to database", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
		#endregion
	}
}
