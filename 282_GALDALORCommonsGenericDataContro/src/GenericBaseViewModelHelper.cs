namespace GALDALOR.Commons.GenericDataControl
{
    using System.IO;
    using GALDALOR.Commons.Plugin.Service.Model;

    /// <summary>
    /// Base for data-entry view models. Every member is a no-op or returns a neutral value until a
    /// subclass overrides it.
    /// </summary>
    public class GenericBaseViewModelHelper : ViewModelBase
    {
        public virtual void UnsubscribeRulesDataProperyChange()
        {
        }

        public virtual void DumpItemList(StreamWriter iDumpFile)
        {
        }

        public virtual void DumpIndividualData(StreamWriter iDumpFile)
        {
        }

        /// <summary>
        /// The default reports that nothing was refreshed.
        /// </summary>
        public virtual bool Refresh(string propertyName)
        {
            return false;
        }

        public virtual object GetThisModel()
        {
            return null;
        }

        /// <summary>
        /// Static, so the flag is shared by every view model in the process.
        /// </summary>
        public static bool IsReporting { get; set; }

        /// <summary>
        /// Set this to true in C# code, to suppress automatic refresh of ModelData calculations
        /// immediately when changing any data in inputfields in calculation or concept views.
        /// Ex. on code where changing many fields, should call refresh only after all changes.
        /// </summary>
        public static bool IsSuppressRefresh { get; set; }
    }
}
