/*
 * Presents the CompAndLoads module to a host as a plugin. The identity members report the assembly
 * location, the runtime type name and a fixed name, and the GUI members supply views. MainView and
 * RibbonControl build a new control on every read, and EditViewEntries and PropertyControlEntries
 * return lists held in fields. Every other view member returns null. The two initialize methods do
 * nothing, so no call order is needed before reading any member.
 */
using System.Collections.Generic;

using GALDALOR.Commons;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.ComponentModel;

namespace GALDALOR.Nauticus.CompAndLoads.Plugin
{
    public class CompAndLoadsPlugin : IPluginComponent, IWinMDIGuiProvider
    {

        #region private fields
        /// <summary>
        /// PropertyControlEntries returns this same list object, so anything a caller adds to it is
        /// still there on later reads.
        /// </summary>
        private List<IControlEntry> _propertyControlEntries = new List<IControlEntry>();
        private List<IControlEntry> _editViewEntries = new List<IControlEntry>();
        private List<System.Windows.Controls.UserControl> _propertyTabs = new List<System.Windows.Controls.UserControl>();
        #endregion

        #region IPluginComponent Members

        /// <summary>
        /// Get the CLR Assembly name of the plugin
        /// </summary>
        public string AssemblyName
        {
            get
            {
                // CodeBase gives the assembly's location as a URI-formatted string, not its
                // display name.
                return this.GetType().Assembly.CodeBase;
            }
        }

        /// <summary>
        /// Get the full CLR type name of the class that implements
        /// the IPluginComponent interface.
        /// </summary>
        public string FullTypeName
        {
            get
            {
                // GetType resolves the runtime type, so a derived class reports its own full name.
                return this.GetType().FullName;
            }
        }

        /// <summary>
        /// Get the unique name of the plugin
        /// </summary>
        public string Name
        {
            get
            {
                // This is a fixed literal, so unlike FullTypeName it stays the same for derived
                // classes.
                return "CompAndLoadsPlugin";
            }
        }

        /// <summary>
        /// The plugin registers no services and keeps no session state.
        /// </summary>
        public void Initialize(IContainerFacade container)
        {
        }

        public void InitializeSession()
        {
        }

        #endregion

        #region IWinMDIGuiProvider Members

        public GALDALOR.Commons.Plugin.Interfaces.IUserControl EditView
        {
            get
            {
                return null;
            }
        }

        public System.Collections.Generic.IList<GALDALOR.Commons.Plugin.Interfaces.IControlEntry> EditViewEntries
        {
            get
            {
                return _editViewEntries;
            }
        }

        public GALDALOR.Commons.Plugin.Interfaces.IUserControl MainView
        {
            get
            {
                // Each read constructs a fresh control, so two reads return two separate
                // instances; keep the first one if a single view is needed.
                return new GALDALOR.Nauticus.CompAndLoads.Plugin.UserControls.CompAndLoadsControl();
            }
        }

        public IList<GALDALOR.Commons.Plugin.Interfaces.IControlEntry> PropertyControlEntries
        {
            get
            {
                return _propertyControlEntries;
            }
        }

        public IList<GALDALOR.Commons.Plugin.Interfaces.IUserControl> PropertyTabs
        {
            get
            {
                return null;
            }
        }

        public GALDALOR.Commons.Plugin.Interfaces.IUserControl RibbonControl
        {
            get
            {
                // Like MainView, this builds a new ribbon control on every read.
                return new GALDALOR.Nauticus.CompAndLoads.Plugin.UserControls.CompAndLoadsRibbon();
            }
        }

        public IList<GALDALOR.Commons.Plugin.Interfaces.IControlEntry> OptionsControlEntries
        {
            get
            {
                return null;
            }
        }

        public IList<GALDALOR.Commons.Plugin.Interfaces.IUserControl> OutputPaneTabs
        {
            get
            {
                return null;
            }
        }

        #endregion

    }
}
