using System;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.Plugin.Interfaces;
using GALDALOR.Commons.Plugin.Service.Model;
using GALDALOR.Commons.StructuralModelConcept;
using GALDALOR.Commons.SurfaceConcepts;
using GALDALOR.Commons.SurfaceConcepts.Curves;
using OcxImport.Interfaces;
using OcxImport.OcxGeometryConverter.Tools;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;

namespace OcxImport.OcxGeometryConverter
{
    /// <summary>
    /// Base of the converters of the OCX concepts into the structural model: each works on the model, the geometry
    /// service and the read vessel, and creates the converters it hands on to through the factory.
    /// </summary>
    public abstract class DexConverterBase : ILoggable
    {
        protected DexConverterBase(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory dexConverterFactory)
        {
            Model = model;
            GeometryService = geometryService;
            Vessel = vessel;
            DexConverterFactory = dexConverterFactory;
        }

        protected DexConverterBase(StructuralPart model, IGeometryAsyncService geometryService, Vessel vessel, IOcxConverterFactory dexConverterFactory, Matrix3D itemTransformation)
            : this(model, geometryService, vessel, dexConverterFactory)
        {
            ItemTransformation = itemTransformation;
        }

        /// <summary>
        /// Transformation of an item placed by an occurrence; null for items in vessel coordinates.
        /// </summary>
        protected Matrix3D? ItemTransformation { get; }

        /// <summary>
        /// The filtering of the running import: the vessel converter sets it, the converters it creates read it.
        /// </summary>
        protected static IFiltering FilteringHelper { get; set; }

        public IOcxLogger OcxLogger => DexConverterFactory?.OcxLogger;

        protected StructuralPart Model { get; }

        protected IGeometryAsyncService GeometryService { get; }

        protected Vessel Vessel { get; }

        protected IOcxConverterFactory DexConverterFactory { get; }

        /// <summary>
        /// Throws when the converter was given data it cannot convert.
        /// </summary>
        protected virtual void Validate()
        {
        }

        /// <summary>
        /// Names the converted item in error messages.
        /// </summary>
        protected virtual string ErrorMessageObjectInfo() => GetType().Name;

        /// <summary>
        /// Runs one conversion step; a failure is logged and reported, and the import goes on.
        /// </summary>
        protected void ConvertBase(Action convert)
        {
            try
            {
                convert();
            }
            catch (Exception ex)
            {
                LogError($"Error during conversion of {ErrorMessageObjectInfo()}:", ex);
                ImportDiagnosticsHandler.SendErrorInfoToImportDiagnostics(EnumImportWarningCategory.UnhandledOcxError, ex, Model);
            }
        }

        protected void ConvertBase<T>(Action<T> convert, T item) => ConvertBase(() => convert(item));

        protected void LogError(string message, Exception ex = null) => OcxLogger?.LogError(message, ex);

        protected void LogWarning(string message, Exception ex = null) => OcxLogger?.LogWarning(message, ex);

        protected void LogInfo(string message) => OcxLogger?.LogInfo(message);

        /// <summary>
        /// Keeps the id, GUID and name of the exchange-file item on the concept made from it.
        /// </summary>
        protected static void SetExternalReference(EntityBase item, Concept target)
        {
            target.ExternalReference = new ExternalReference
            {
                ID = item.Id,
                GuidID = Guid.TryParse(item.GuidRef, out var guid) ? guid : null,
                Name = item.Name
            };
        }

        /// <summary>
        /// The model panel of a converted surface, in the part's first structural object.
        /// </summary>
        protected GALDALOR.Commons.StructuralModel.Model.Panel CreatePanel(SurfaceConceptBase surface)
        {
            var structuralObject = Model.StructuralObjects.FirstOrDefault() ?? Model.CreateStructuralObject(Vessel?.Name ?? "Vessel");
            var panel = structuralObject.CreatePanel(surface.Name + "_Panel");
            panel.ConnectToSurfaceConcept(surface);
            return panel;
        }

        /// <summary>
        /// The outer contour of a panel in global coordinates, as points per curve segment.
        /// </summary>
        protected Contour GetOuterContour(PanelBase panel, GeometryPartConceptModel overrideModel)
        {
            if (panel?.OuterContour == null || !panel.OuterContour.Any())
                return null;

            var converter = overrideModel == null ? DexConverterFactory.Create<OcxCurvesConverter>() : DexConverterFactory.Create<OcxCurvesConverter>(overrideModel);
            var curve = new ContourCurve();
            curve.Set(converter.ConvertToGlobalCoordsContours(panel.OuterContour).Select(x => x.GetPoints().ToList()).ToList());
            var contour = new Contour();
            contour.Add(new List<ContourCurve> { curve });
            return contour;
        }
    }
}
