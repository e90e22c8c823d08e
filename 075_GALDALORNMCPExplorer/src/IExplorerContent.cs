using System.Threading.Tasks;

namespace GALDALOR.NMCP.Explorer
{
    public interface IExplorerContent
    {
        /// <summary>
        /// isWpf tells which kind of UI the named class provides.
        /// </summary>
        void ChangeContent(string assemblyName, string className, bool isWpf);

        // Let invoker can add something to the context
        void AddKeyValueToToolContext(string key, string value);

        /// <summary>
        /// Sets up the tool context before a tool is entered.
        /// </summary>
        void InitializeToolContext();

        void EnterTool();
        
        /// <summary>
        /// Asynchronous form of EnterTool.
        /// </summary>
        Task EnterToolAsync();

        /// <summary>
        /// Hands the calculation (an ICalculation or its XML form) to the calculation screen shown.
        /// </summary>
        void SetToolCalculation(object calculation);

        void SwitchToPage(string pageName);

        /// <summary>
        /// Takes any number of page names, including none.
        /// </summary>
        void DisablePages(params string[] pageNames);
    }
}
