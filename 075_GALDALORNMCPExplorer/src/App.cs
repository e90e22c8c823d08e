/*
 * Starts the explorer. It hooks one handler to the WPF dispatcher, WinForms thread and app domain
 * exception sources, then creates the main window. The bootstrapper runs next so the window and
 * its controller are registered with the services. Only then does app.Run show the window, so
 * everything is in place before the message loop starts.
 */
using System;
using System.Windows;
using GALDALOR.NMCP.Common.Core;
using GALDALOR.NMCP.Explorer.Services;
using GALDALOR.NMCP.Explorer.View;
using GALDALOR.NMCP.WorkflowManager.BL;

namespace GALDALOR.NMCP.Explorer
{
    /// <summary>
    /// The explorer's start: the main window, the workflow services with the window and its explorer controller beside them,
    /// and the unhandled-exception dialogs.
    /// </summary>
    public class App : Application
    {
        [STAThread]
        public static void Main()
        {
            var app = new App();
            app.DispatcherUnhandledException += UnhandledExceptionHandler.Handle;
            // WinForms screens hosted in the window raise their exceptions here rather than
            // through the WPF dispatcher.
            System.Windows.Forms.Application.ThreadException += UnhandledExceptionHandler.Handle;
            AppDomain.CurrentDomain.UnhandledException += UnhandledExceptionHandler.Handle;
            var window = new MainWindow();
            new ExplorerBootstrapper(window).Run();
            app.Run(window);
        }

        private class ExplorerBootstrapper : WorkflowManagerBootstrapper
        {
            private readonly MainWindow _window;

            public ExplorerBootstrapper(MainWindow window) => _window = window;

            protected override void ConfigureServices()
            {
                // The window and its controller are registered before the base registrations run.
                Container.RegisterInstance<IMainWindow>(_window);
                Container.RegisterInstance(_window.Controller);
                base.ConfigureServices();
            }
        }
    }
}
