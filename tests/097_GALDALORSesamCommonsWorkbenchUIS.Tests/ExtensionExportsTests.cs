using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.IO;
using System.Linq;
using System.Reflection;
using GALDALOR.Commons.ComponentModel;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.Workbench.UI.Shell;
using Xunit;

namespace GALDALORSesamCommonsWorkbenchUIS.Tests
{
    /// <summary>
    /// The workbench composes the extensions built beside it (090's CompositionExtensionService over the program folder) with
    /// the services its bootstrapper exports; MEF silently leaves out an extension whose import none of them meets. The
    /// extensions' constructors register WPF views, which Mono can't load, so their imports are matched, not composed.
    /// </summary>
    public class ExtensionExportsTests
    {
        [Fact]
        public void EveryExtensionBesideTheWorkbenchFindsTheServicesItImports()
        {
            var current = ServiceContainer.Current;
            var bootstrapper = new ExportingBootstrapper();
            try
            {
                bootstrapper.Run();
                typeof(Bootstrapper).GetMethod("ConfigureExtensionService", BindingFlags.Instance | BindingFlags.NonPublic)
                    .Invoke(bootstrapper, new object[] { bootstrapper.ExtensionService });
            }
            finally
            {
                ServiceContainer.Current = current;
            }

            var extensions = new TypeCatalog(ExtensionTypes(Path.GetDirectoryName(typeof(Bootstrapper).Assembly.Location)));
            Assert.Contains(extensions.Parts, part => part.ToString() == "GALDALOR.HydroD.UI.Extenders.Extension");
            var container = new CompositionContainer(extensions);
            container.Compose(bootstrapper.ExtensionService.Exports);
            IEnumerable<Export> exports;
            var unmet = extensions.Parts.SelectMany(part => part.ImportDefinitions
                    .Where(import => !container.TryGetExports(import, null, out exports))
                    .Select(import => part + " imports " + import.ContractName));
            Assert.Empty(unmet);
        }

        /// <summary>The exported IExtension types of the assemblies in the folder, as far as they load without WPF.</summary>
        private static IEnumerable<Type> ExtensionTypes(string folder)
        {
            foreach (var file in Directory.GetFiles(folder, "*.dll"))
            {
                Type[] types;
                try
                {
                    types = Assembly.LoadFrom(file).GetTypes();
                }
                catch (BadImageFormatException)
                {
                    continue;
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(type => type != null).ToArray();
                }

                foreach (var type in types.Where(IsExtension))
                {
                    yield return type;
                }
            }
        }

        private static bool IsExtension(Type type)
        {
            try
            {
                return typeof(IExtension).IsAssignableFrom(type)
                    && type.GetCustomAttributes<ExportAttribute>(false).Any(export => export.ContractType == typeof(IExtension));
            }
            catch (TypeLoadException)
            {
                // A type whose fields or base are WPF's.
                return false;
            }
        }

        /// <summary>The workbench's bootstrapper up to its start proper (which resolves the services and opens WPF windows).</summary>
        private class ExportingBootstrapper : Bootstrapper
        {
            public ExportsOnly ExtensionService { get; } = new ExportsOnly();

            protected override IContainerAdapter CreateContainer()
            {
                return new NoServices();
            }

            protected override void RunCore()
            {
            }
        }

        /// <summary>The extension service with the exports it was handed; its composition is the test's.</summary>
        private class ExportsOnly : CompositionExtensionService
        {
            public ExportsOnly() : base(null)
            {
            }

            public CompositionBatch Exports
            {
                get { return (CompositionBatch)typeof(CompositionExtensionService).GetField("compositionBatch", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this); }
            }

            public override void Compose()
            {
            }
        }

        /// <summary>Takes the registrations; only the contracts of the services count here, so none is built.</summary>
        private class NoServices : IContainerAdapter
        {
            public void RegisterInstance<TInterface>(TInterface instance) where TInterface : class { }
            public void RegisterType<TImplementation>(ServiceLifetimeOption option) { }
            public void RegisterType<TInterface, TImplementation>(ServiceLifetimeOption option = ServiceLifetimeOption.SingleInstance) where TImplementation : TInterface { }
            public void RegisterType(Type interfaceType, Type implementationType, ServiceLifetimeOption option) { }
            public void RegisterTypeIfMissing<TImplementation>(ServiceLifetimeOption option) { }
            public void RegisterTypeIfMissing<TInterface, TImplementation>(ServiceLifetimeOption option = ServiceLifetimeOption.SingleInstance) where TImplementation : TInterface { }
            public void RegisterTypeIfMissing(Type interfaceType, Type implementationType, ServiceLifetimeOption option) { }
            public TInterface Resolve<TInterface>() where TInterface : class { return null; }
            public object Resolve(Type interfaceType) { return null; }
            public TInterface TryResolve<TInterface>() where TInterface : class { return null; }
            public object TryResolve(Type interfaceType) { return null; }
            public TInterface Resolve<TInterface>(object serviceLifeTimeID) where TInterface : class { return null; }
            public object Resolve(Type interfaceType, object serviceLifeTimeID) { return null; }
            public TInterface TryResolve<TInterface>(object serviceLifeTimeID) where TInterface : class { return null; }
            public object TryResolve(Type interfaceType, object serviceLifeTimeID) { return null; }
            public void ReleaseServiceLifeTimeScope(object serviceLifeTimeId) { }
        }
    }
}
