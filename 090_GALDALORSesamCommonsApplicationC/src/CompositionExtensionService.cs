/*
 * Loads extensions with MEF. Compose builds a catalog from every folder that GetFolders yields,
 * applies the batch of values registered through AddExportedValue, and then fills the Extensions
 * import on this instance. Get filters those extensions by type. A value must be added through
 * AddExportedValue before Compose to be included. A type-load failure is printed with its loader
 * exceptions and then rethrown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Reflection;

namespace GALDALOR.Sesam.Commons.ApplicationCore
{

    public class CompositionExtensionService : ExtensionService
    {
        public CompositionExtensionService(IApplicationConstants applicationConstants) : base(applicationConstants)
        {
        }

        [ImportMany]
        public IEnumerable<IExtension> Extensions
        {
            get;
            set;
        }

        public override IEnumerable<T> Get<T>()
        {
            // Extensions is filled by Compose, so this filters the extensions found by the last
            // composition.
            return Extensions.OfType<T>();
        }

        private readonly CompositionBatch compositionBatch = new CompositionBatch();

        public override void Compose()
        {
            var aggregateCatalog = new AggregateCatalog();

            foreach (string folder in this.GetFolders())
            {
                aggregateCatalog.Catalogs.Add(new DirectoryCatalog(folder));
            }

            var container = new CompositionContainer(aggregateCatalog);
            // The batch is applied first so that values added through AddExportedValue are in the
            // container when parts are imported.
            container.Compose(this.compositionBatch);

            try
            {
                container.ComposeParts(this);
            }
            catch (ReflectionTypeLoadException e)
            {
                WriteExceptionToConsole(e);
                Console.WriteLine("LoaderExceptions:");
                foreach (var loaderException in e.LoaderExceptions)
                {
                    WriteExceptionToConsole(loaderException);
                    Console.WriteLine();
                }

                throw;
            }
        }

        public void AddExportedValue<T>(T value)
        {
            this.compositionBatch.AddExportedValue(value);
        }

        private static void WriteExceptionToConsole(Exception exception)
        {
            // Prints the message of the exception and then of each nested inner exception,
            // outermost first.
            for (Exception inner = exception; inner != null; inner = inner.InnerException)
            {
                Console.WriteLine(inner.Message);
            }
        }
    }
}
