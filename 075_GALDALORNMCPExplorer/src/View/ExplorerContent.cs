/*
 * Hosts one tool at a time in a Grid. Each tool is created by reflection from an assembly file
 * beside the executing assembly and cached by class name, so returning to a tool reuses the same
 * instance. WPF UserControls are added directly; Windows Forms UserControls are wrapped in a
 * WindowsFormsHost. Every other method treats the grid's first child as the current tool and
 * forwards lifecycle calls to it: leaving, entering, page switching, validation, context values
 * and calculation. Failures are printed or logged, not thrown. ChangeContent calls BeforeLeave on
 * the outgoing tool before clearing the grid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Forms.Integration;
using System.Windows.Controls;
using GALDALOR.NMCP.Common.MVVM;
using GALDALOR.NMCP.Common.Core.Interface;
using GALDALOR.NMCP.Common.Win;
using GALDALOR.BRIX.Win.PLA;
using System.Windows.Forms;
using System.Windows.Threading;
using GALDALOR.NMCP.Common.Logger;
using System.Threading.Tasks;

namespace GALDALOR.NMCP.Explorer.View
{

    /// <summary>
    /// Hosts the content of the explorer, either a WPF or a Windows Forms tool.
    /// </summary>
    public class ExplorerContent : Grid, IExplorerContent
    {
        /// <summary>
        /// Keyed by class name alone, without the assembly. Entries are never removed, so cached
        /// controls outlive Children.Clear and keep their state.
        /// </summary>
        private readonly Dictionary<string, UIElement> _dicUI = new Dictionary<string, UIElement>();

        public Dictionary<string, UIElement> DicUI
        {
            get { return _dicUI; }
        }

        /// <summary>
        ///     Change content.
        /// </summary>
        /// <param name="assemblyName"> Assembly name.</param>
        /// <param name="className">    Name of the class.</param>
        /// <param name="isWpf">                true if wpf.</param>
        public void ChangeContent(string assemblyName, string className, bool isWpf)
        {
            // Must come before Clear, because GetTool reads Children[0]; after clearing there
            // would be no tool to notify.
            BeforeLeave();
            this.Children.Clear();

            // Check if the UI was already loaded.
            if (_dicUI.ContainsKey(className))
            {
                // A cache hit skips Activator, so each class is constructed at most once.
                // EnterTool is not called here.
                this.Children.Add(_dicUI[className]);
                return;
            }
            try
            {
                System.Reflection.Assembly assembly = GetAssembly(assemblyName);
                // If the class name is not found, GetType returns null and CreateInstance throws
                // ArgumentNullException; that exception and any load failure land in the catch
                // below.
                var uiObject = Activator.CreateInstance(assembly.GetType(className));
                if (isWpf)
                {
                    // An instance of any other type is neither shown nor cached, which leaves the
                    // grid empty.
                    var uiControl = uiObject as System.Windows.Controls.UserControl;
                    if (uiControl != null)
                    {
                        this.Children.Add(uiControl);
                        _dicUI.Add(className, uiControl);
                    }
                }
                else
                {
                    System.Windows.Forms.UserControl? uiControl = uiObject as System.Windows.Forms.UserControl;
                    if (uiControl != null)
                    {
                        WindowsFormsHost uiHost = new WindowsFormsHost();
                        uiHost.Child = uiControl;
                        this.Children.Add(uiHost);
                        _dicUI.Add(className, uiHost);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error only goes to the console, and the grid stays cleared.
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        ///     Initialize tool context.
        /// </summary>
        public void InitializeToolContext()
        {
            var simpleTool = GetSimpleToolBase();
            if (simpleTool == null)
            {
                return;
            }
            // Only creates a collection when none exists, so values already in the context are
            // kept.
            if (simpleTool.ToolContext == null)
            {
                simpleTool.ToolContext = new BRIX.Basis.ContextPropertyCollection();
            }
        }

        /// <summary>
        ///     Adds a key value to tool context.
        /// </summary>
        /// <param name="key">      The key.</param>
        /// <param name="value">    The value.</param>
        public void AddKeyValueToToolContext(string key, string value)
        {
            var simpleTool = GetSimpleToolBase();
            if (simpleTool == null)
            {
                return;
            }

            // Guarantees ToolContext is non-null before ContainsKey is called.
            InitializeToolContext();
            var contextProperty = new BRIX.Basis.ContextProperty(key, value);

            // An existing key is overwritten in place, so calling twice with the same key leaves
            // the second value.
            if (simpleTool.ToolContext.ContainsKey(key))
            {
                simpleTool.ToolContext[key] = contextProperty;
            }
            else
            {
                simpleTool.ToolContext.Add(contextProperty);
            }
        }

        /// <summary>
        ///     Enter tool.
        /// </summary>
        public void EnterTool()
        {
            // No-op when the grid is empty or its first child is not recognised as a tool.
            ITool tool = GetTool();
            if (tool == null)
            {
                return;
            }
            try
            {
                tool.EnterTool();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        public async Task EnterToolAsync()
        {
            ITool tool = GetTool();
            if (tool == null)
            {
                return;
            }

            try
            {
                // BeginInvoke with an async lambda completes at the lambda's first await, not when
                // EnterTool finishes. The TaskCompletionSource lets the caller wait for the whole
                // sequence.
                var tcs = new TaskCompletionSource<bool>();
                await System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(async () =>
                {
                    try
                    {
                        // Yield to allow UI content to fully render before heavy operation.
                        await System.Windows.Application.Current.Dispatcher.InvokeAsync(() => { }, DispatcherPriority.Background);
                        tool.EnterTool();

                        // Yield to allow UI to process messages after operation completes.
                        await System.Windows.Application.Current.Dispatcher.InvokeAsync(() => { }, DispatcherPriority.Background);

                        tcs.SetResult(true);
                    }
                    catch (Exception ex)
                    {
                        var logger = new Logger();
                        logger.Error(typeof(ExplorerContent), "Failed to enter tool asynchronously.", ex);
                        // Passes the failure to tcs.Task, so the await below rethrows it and the
                        // outer catch also prints it.
                        tcs.SetException(ex);
                    }
                }), DispatcherPriority.Background);
                await tcs.Task;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        ///     Determine if it is safe to leave the current tool.
        /// </summary>
        public void BeforeLeave()
        {
            ITool tool = GetTool();
            if (tool == null)
            {
                return;
            }
            try
            {
                tool.BeforeLeave();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        ///     Gets a tool.
        /// </summary>
        ///
        /// <returns>   The tool. </returns>
        private ITool GetTool()
        {
            // MVVMTool as first child is checked first, then an ITool inside a WindowsFormsHost. A
            // WPF child implementing ITool without deriving from MVVMTool is not found.
            ITool tool = null;
            if (this.Children.Count > 0)
            {
                tool = this.Children[0] as MVVMTool;
                if (tool == null)
                {
                    var host = this.Children[0] as WindowsFormsHost;
                    if (host != null)
                    {
                        tool = host.Child as ITool;
                    }
                }
            }
            return tool;
        }

        /// <summary>
        ///     Validate application.
        /// </summary>
        public void ValidateApplication()
        {
            // Validation runs only if the current tool implements IValidate; otherwise nothing
            // happens.
            IValidate? tool = GetTool() as IValidate;
            tool?.Validate();
        }

        /// <summary>
        ///     Gets simple tool base.
        /// </summary>
        /// <returns>   The simple tool base.</returns>
        private SimpleToolBase GetSimpleToolBase()
        {
            // Only a hosted Windows Forms child can yield a SimpleToolBase, so the context methods
            // do nothing for WPF tools.
            if (this.Children.Count == 0)
            {
                return null;
            }

            var host = this.Children[0] as WindowsFormsHost;
            if (host == null)
            {
                return null;
            }

            return host.Child as SimpleToolBase;
        }

        /// <summary>
        ///     Gets an assembly.
        /// </summary>
        /// <param name="assemblyName"> Name of the assembly.</param>
        /// <returns>   The assembly.</returns>
        private static System.Reflection.Assembly GetAssembly(string assemblyName)
        {
            // assemblyName is a file name resolved against the executing assembly's directory.
            // When the exact path string equals the executing assembly's location, the loaded
            // assembly is reused instead of calling LoadFile.
            string assemblyLocation = Path.Combine(GetCurrentAssemblyPath(), assemblyName);
            return assemblyLocation == Assembly.GetExecutingAssembly().Location ? Assembly.GetExecutingAssembly() : Assembly.LoadFile(assemblyLocation);
        }

        /// <summary>
        ///     Gets current assembly path.
        /// </summary>
        /// <returns>   The current assembly path.</returns>
        public static string GetCurrentAssemblyPath()
        {
            // GetExecutingAssembly().Location always returns a full path, so GetDirectoryName will succeed.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location)!;
        }

        public void SetToolCalculation(object calculation)
        {
            // Both casts are assigned, so with a non-null object normally one property receives it
            // and the other becomes null. For example, passing an XmlElement sets XmlCalculation
            // and clears Calculation.
            if (GetTool() is NMCPCalculationToolBase tool)
            {
                tool.Calculation = calculation as GALDALOR.NMCP.WorkflowManager.Models.ICalculation;
                tool.XmlCalculation = calculation as System.Xml.XmlElement;
            }
        }

        /// <summary>
        ///     Switch to page.
        /// </summary>
        /// <param name="pageName"> Name of the page.</param>
        public void SwitchToPage(string pageName)
        {
            ITool? tool = GetTool();
            if (tool == null)
            {
                return;
            }

            // NMCPToolBase takes precedence over MVVMTool. Failures are logged, and the call
            // returns normally.
            if (tool is NMCPToolBase)
            {
                try
                {
                    (tool as NMCPToolBase).SwitchToPage(pageName);
                }
                catch (Exception ex)
                {
                    var logger = new Logger();
                    logger.Error(typeof(ExplorerContent), "Failed to switch to page: " + pageName, ex);
                }
            }
            else if (tool is MVVMTool)
            {
                try
                {
                    (tool as MVVMTool).SwitchToPage(pageName);
                }
                catch (Exception ex)
                {
                    var logger = new Logger();
                    logger.Error(typeof(ExplorerContent), "Failed to switch to page: " + pageName, ex);
                }
            }
        }

        /// <summary>
        ///     Disable pages.
        /// </summary>
        /// <param name="pageNames">    A variable-length parameters list containing page names.</param>
        public void DisablePages(params string[] pageNames)
        {
            // A tool of neither NMCPToolBase nor MVVMTool type ignores the call; errors are
            // logged, not thrown.
            ITool? tool = GetTool();
            if (tool == null)
            {
                return;
            }

            if (tool is NMCPToolBase)
            {
                try
                {
                    (tool as NMCPToolBase).DisablePages(pageNames);
                }
                catch (Exception ex)
                {
                    var logger = new Logger();
                    logger.Error(typeof(ExplorerContent), "Failed to disable pages.", ex);
                }
            }
            if (tool is MVVMTool)
            {
                try
                {
                    (tool as MVVMTool).DisablePages(pageNames);
                }
                catch (Exception ex)
                {
                    var logger = new Logger();
                    logger.Error(typeof(ExplorerContent), "Failed to disable pages.", ex);
                }
            }
        }
    }

}
