namespace GALDALOR.NMCP.Common.MVVM
{
    using System;
    using System.Collections.Generic;
    using GALDALOR.Brix.Units;
    using GALDALOR.NMCP.Common.Core;
    using GALDALOR.NMCP.Common.Core.Interface;
    using GALDALOR.NMCP.Common.Unit;

    /// <summary>
    /// Per-calculation context: the storage of the calculation tool, its report name and its
    /// services, among them the unit service holding the display units the view model registers.
    /// </summary>
    public class CalculationContext
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public CalculationContext(IStorageService storage)
        {
            Storage = storage;
            _services[typeof(IUnitService)] = new UnitService();
        }

        /// <summary>
        /// True while a model is being written or read; the same flag the XML serializer sets.
        /// </summary>
        public static bool IsSerializing
        {
            get { return ObjectXMLSerializerHelper.IsSerializing; }
            set { ObjectXMLSerializerHelper.IsSerializing = value; }
        }

        public IStorageService Storage { get; private set; }

        public string ReportName { get; set; }

        public T GetService<T>()
        {
            object service;
            return _services.TryGetValue(typeof(T), out service) ? (T)service : default(T);
        }

        public void RegisterService<T>(T service)
        {
            _services[typeof(T)] = service;
        }

        /// <summary>
        /// Sets the report header and footer of the calculation tool that owns this context (its storage).
        /// </summary>
        public void SetReportHeaderAndFooter(WordExport word, string toolName)
        {
            var tool = Storage as MvvmCalculationToolBase;
            if (tool != null)
            {
                tool.SetReportHeaderAndFooter(word, toolName);
            }
        }

        private IUnitService Units
        {
            get { return GetService<IUnitService>(); }
        }

        public void RegisterUnit<T>(T desiredUnit) where T : Quantity
        {
            Units.RegisterUnit(desiredUnit);
        }

        public void RegisterUnit<T>(T desiredUnit, string desiredUnitName) where T : Quantity
        {
            Units.RegisterUnit(desiredUnit, desiredUnitName);
        }

        public string GetUnitName(Type quantityType)
        {
            return Units.GetUnitName(quantityType);
        }

        public double? GetDisplayUnitAmount(Quantity quantity)
        {
            return Units.GetDisplayUnitAmount(quantity);
        }

        public string GetFullUnitName(Quantity quantity)
        {
            return Units.GetFullUnitName(quantity);
        }

        public string GetFullUnitName(Quantity quantity, string stringFormat)
        {
            return Units.GetFullUnitName(quantity, stringFormat);
        }

        public double GetDisplayUnitAmount2(Quantity quantity)
        {
            return Units.GetDisplayUnitAmount2(quantity);
        }
    }
}
