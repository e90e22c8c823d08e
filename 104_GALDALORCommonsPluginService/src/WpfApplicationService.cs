using System.Collections.Concurrent;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.Loader;
using System.Windows;
using System.Xml.Serialization;
using OBBEBEX.One.Geometry;
using OBBEBEX.Sigma.ApplicationCore;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Brix.Scripting;
using GALDALOR.BRIX.Rules.CodeGen;
using GALDALOR.BRIX.Rules.ExpressionParsing.JavaScript;
using GALDALOR.BRIX.Rules.Expressions;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Commons.Plugin.Messages;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Helpers;
using GALDALOR.Commons.Plugin.Model;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.Plugin.Service.UndoRedo;
using GALDALOR.Sesam.Commons.ApplicationCore;
using log4net;
using GALDALOR.Commons.Plugin.Storage.Interfaces;
using ApplicationServceBase = GALDALOR.Sesam.Commons.ApplicationCore.ApplicationServiceBase;

namespace GALDALOR.Commons.Plugin.Service
{
    /// <summary>
    /// Class WpfApplicationService.
    /// </summary>
    public class WpfApplicationService : ApplicationServiceBase
    {
        /// <summary>
        /// The application instance
        /// </summary>
        private readonly Application applicationInstance;

        /// <summary>
        /// Initializes a new instance of the <see cref="WpfApplicationService" /> class.
        /// </summary>
        /// <param name="eventAggregator">The event aggregator.</param>
        /// <param name="processService">The process service.</param>
        /// <param name="undeRedoService">The unde redo service.</param>
        public WpfApplicationService(IEventAggregator eventAggregator, IProcessService processService, IUndoRedoService undeRedoService)
            : base(eventAggregator)
        {
            // Application.Current is captured here, so the service must be built after the WPF
            // Application exists.
            this.applicationInstance = Application.Current;
        }

        /// <summary>
        /// Provides actual implementation of exit from application.
        /// </summary>
        /// <param name="exitCode">The exit code.</param>
        protected override void ExitCore(int exitCode)
        {
            // Shuts down the application captured in the constructor; a null there makes this
            // throw.
            applicationInstance.Shutdown(exitCode);
        }
    }
}
