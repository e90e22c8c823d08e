/*
 * Exposes a MachineryFunctionInTemplate through the IMachineryFunctionInTemplate interface. The
 * adapter can be created from a long and short name or from a Protocol. Almost all interface
 * members forward straight to the base properties. ShortAndLongName, NumberOfChildren and OID can
 * only be read through the interface.
 */
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.BRUM.Adapter
{
    public class MachineryFunctionInTemplateAdapter : MachineryFunctionInTemplate, IMachineryFunctionInTemplate
    {
        /// <summary>
        /// Public route for making a new template entry from its long and short names.
        /// </summary>
        public MachineryFunctionInTemplateAdapter(string longname, string shortname) : base(longname, shortname)
        {
        }

        /// <summary>
        /// Internal route used to wrap an existing Protocol, as MachineryFunctionAdapter does for
        /// its FunctionInTemplate.
        /// </summary>
        internal MachineryFunctionInTemplateAdapter(GALDALOR.BRIX.BRUM.Protocol p) : base(p)
        {
        }

        #region IMachineryFunctionInTemplate

        IIconLibraryItem IMachineryFunctionInTemplate.Icon
        {
            // Returns a new IconLibraryItemAdapter built from the Protocol of the base Icon on
            // every read.
            get { return new IconLibraryItemAdapter(Icon.Protocol); }
        }

        string IMachineryFunctionInTemplate.ShortName
        {
            get { return ShortName; }
            set { ShortName = value; }
        }

        string IMachineryFunctionInTemplate.LongName
        {
            get { return LongName; }
            set { LongName = value; }
        }

        string IMachineryFunctionInTemplate.ShortAndLongName
        {
            get { return ShortAndLongName; }
        }

        string IMachineryFunctionInTemplate.Description
        {
            get { return Description; }
            set { Description = value; }
        }

        bool IMachineryFunctionInTemplate.AllowMultiple
        {
            get { return AllowMultiple; }
            set { AllowMultiple = value; }
        }

        int IMachineryFunctionInTemplate.NumberOfChildren
        {
            get { return NumberOfChildren; }
        }

        bool IMachineryFunctionInTemplate.IsExpanded
        {
            get { return IsExpanded; }
            set { IsExpanded = value; }
        }

        System.Guid IMachineryFunctionInTemplate.OID
        {
            get { return OID; }
        }

        bool IMachineryFunctionInTemplate.Historical
        {
            get { return Historical; }
            set { Historical = value; }
        }

        #endregion

        
    }
}
