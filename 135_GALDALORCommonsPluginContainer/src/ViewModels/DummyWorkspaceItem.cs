using System;
using System.Collections.Generic;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Model;
using System.IO;
using GALDALOR.Commons.Plugin.Service;

namespace GALDALOR.Commons.Plugin.Container.ViewModels
{
    /// <summary>
    /// Placeholder item that does nothing: Initialize, Save and Open return at once, and no mode is
    /// ever reported as supported.
    /// </summary>
    public class DummyWorkspaceItem : IWorkspaceItem
    {
        #region Properties
        /// <summary>
        /// Gets or sets the NPS id.
        /// </summary>
        /// <value>The NPS id.</value>
        public Guid NpsId { get; set; }

        /// <summary>
        /// Gets or sets the workspace item's name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the script name of the workspace item.
        /// </summary>
        /// <value>The name of the script.</value>
        public string ScriptableName { get; set; }
        
        /// <summary>
        /// Gets or sets the image URI.
        /// </summary>
        /// <value>The image URI.</value>
        public string ImageUri { get; set; }
        
        /// <summary>
        /// Gets or sets the category.
        /// </summary>
        /// <value>The category.</value>
        public string Category { get; set; }
      
        /// <summary>
        /// Gets the relative path.
        /// </summary>
        /// <value>The relative path.</value>
        public string RelativePath { get; }

        /// <summary>
        /// Gets or sets the storage level.
        /// </summary>
        /// <value>The storage level.</value>
        public StorageLevel StorageLevel { get; set; }
        
        /// <summary>
        /// Gets or sets the file name.
        /// </summary>
        /// <value>The file name.</value>
        public string FileName { get; set; }

        /// <summary>
        /// Gets the facade.
        /// </summary>
        /// <value>The facade.</value>
        public IModelFacade ModelFacade { get; }

        /// <summary>
        /// Gets the supported modes.
        /// </summary>
        /// <value>The supported modes.</value>
        public IEnumerable<PanelViewModeEnum> SupportedModes { get; }

        /// <summary>
        /// Gets the default mode.
        /// </summary>
        /// <value>The default mode.</value>
        public PanelViewModeEnum DefaultMode { get; }
        #endregion

        #region Methods

        /// <summary>
        /// Initializes the workspace workspaceItem.
        /// </summary>
        public void Initialize()
        {
            // Left empty so the item can be handed to code that expects an IWorkspaceItem without
            // loading anything.
            return;
        }

        /// <summary>
        /// Saves the workspace workspaceItem.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void Save(Stream stream)
        {
            // Nothing is written, so the stream is left exactly as it was passed in.
            return;
        }

        /// <summary>
        /// Opens the workspace workspaceItem from the stream.
        /// </summary>
        /// <param name="stream">The stream.</param>
        public void Open(Stream stream)
        {
            // Nothing is read, so the stream position does not move.
            return;
        }

        /// <summary>
        /// Determines whether the given mode is supported.
        /// </summary>
        /// <param name="mode">The mode to check.</param>
        public bool IsModeSupported(PanelViewModeEnum mode)
        {
            // Always false, whatever is in SupportedModes, which is never set here and stays null.
            return false;
        }

        /// <summary>
        /// Gets or sets a flag indicating when this workspace item was last activated
        /// </summary>
        public DateTime LastTimeActivated { get; set; }

        /// <summary>
        /// Gets/sets a flag indicating whether this workspace item supports on-demand loading
        /// of shape parts. If set to true, the model shape parts will be loaded only when needed
        /// instead of the whole boat when the workspace is opened initially.
        /// </summary>
        public bool IsSupportingLateLoading { get; set; }

        #endregion
        /// <summary>
        /// Every instance shares the all-zero id, so an Id lookup cannot tell two placeholders
        /// apart.
        /// </summary>
        public Guid Id => Guid.Empty;
    }
}
