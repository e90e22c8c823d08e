/*
 * Acts as the profile editor's workspace item, supporting only the Data panel mode and owning one
 * ProfileEditorModelFacade. The facade is created either by Initialize or lazily on the first read
 * of ModelFacade. In both cases it is named after the item, or "ProfileEditorX" when Name is null
 * or empty. Save and Open ignore their stream, so the item keeps no persisted state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;

namespace GALDALOR.Nauticus.ProfileEditor.Plugin.Model
{
	/// <summary>
	/// Workspace item hosting the profile editor model facade.
	/// </summary>
    public class ProfileEditorWorkspaceItem : ObservableModelBase, IWorkspaceItem
	{
		private ProfileEditorModelFacade _modelFacade;

		private readonly IEnumerable<PanelViewModeEnum> _supportedModes = new List<PanelViewModeEnum>() { PanelViewModeEnum.Data };


		/// <summary>
		/// Constructor
		/// </summary>
        public ProfileEditorWorkspaceItem()
		{
            this.FileName = "";
		}

        #region Implementation of IWorkspaceItem

        public void Initialize()
		{
			var name = this.Name;
			if (string.IsNullOrEmpty(name)) name = "ProfileEditorX";
			// Replaces any facade created earlier, and the new facade's constructor reloads the
			// profile library.
			_modelFacade = new ProfileEditorModelFacade { Name = name };
		}

		public void Save(Stream stream)
		{
		}

		public void Open(Stream stream)
		{
		}

		public Guid NpsId { get; set; }

		public string ScriptableName { get; set; }

		public string ImageUri { get; set; }

		public string Category
		{
			get { return "Profiles"; }
		}

		public string RelativePath
		{
			get { return "ShipData"; }
		}

		public StorageLevel StorageLevel { get; set; }

		public string FileName { get; set; }

		public IModelFacade ModelFacade
		{
			get
			{
				// Lazy creation means ModelFacade works even before Initialize; a later Initialize
				// then builds a second facade.
				return _modelFacade ?? (_modelFacade = new ProfileEditorModelFacade { Name = string.IsNullOrEmpty(this.Name) ? "ProfileEditorX" : this.Name });
			}
		}

		public IEnumerable<PanelViewModeEnum> SupportedModes
		{
			get
			{
				return this._supportedModes;
			}
		}

		public PanelViewModeEnum DefaultMode
		{
			get
			{
				return PanelViewModeEnum.Data;
			}
		}

		public bool IsModeSupported(PanelViewModeEnum mode)
		{
			// Checks against the single-entry list, so only PanelViewModeEnum.Data returns true.
			return this.SupportedModes.Contains(mode);
		}

		#endregion

		#region Implementation of IWorkspaceItem
		[XmlIgnore]
		public DateTime LastTimeActivated { get; set; }

		[XmlIgnore]
		public bool IsSupportingLateLoading { get; set; }
		#endregion

		#region Implementation of IWorkspaceItem

		/// <summary>
		/// Explicit interface member that forwards to the Name inherited from the base class.
		/// </summary>
		string IWorkspaceItem.Name
		{
			get { return this.Name; }

			set { this.Name = value; }
		}

		#endregion
	}
}
