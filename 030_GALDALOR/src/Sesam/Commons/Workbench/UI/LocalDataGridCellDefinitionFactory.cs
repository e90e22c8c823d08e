/*
 * Extends the PropertyTools cell definition factory for this workbench's data grids in two passes.
 * CreateCellDefinitionOverride picks a definition class from the property's type or attributes.
 * ApplyProperties then fills in the selector settings and the converter that the cell uses to show
 * its value. The control factory in LocalDataGridControlFactory later reads these definition
 * classes and converters to build the display and edit controls. Number formatting depends on the
 * current workspace: the formatter is built from its settings when a cell is defined.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using OBBEBEX.One.Geometry;
using GALDALOR.Commons.ModelCore;
using GALDALOR.Sesam.Commons.ApplicationCore;
using GALDALOR.Sesam.Commons.ConceptCore;
using GALDALOR.Sesam.Commons.Quantities;
using PropertyTools.Wpf;
using QuantityTypes;

namespace GALDALOR.Sesam.Commons.Workbench.UI
{
    public class LocalDataGridCellDefinitionFactory : CellDefinitionFactory
    {
        private readonly IWorkspaceService workspaceService;
        /// <summary>
        /// One instance of each converter is created per factory and handed to every cell that
        /// needs it, so these converters are shared across cells.
        /// </summary>
        private readonly ReferenceToViewModelConverter referenceToViewModelConverter = new ReferenceToViewModelConverter();
        private readonly CollectionToStringConverter collectionToStringConverter = new CollectionToStringConverter();
        private readonly ColorToMediaColorConverter colorToMediaColorConverter = new ColorToMediaColorConverter();
        private readonly Direction3DConverter direction3DConverter = new Direction3DConverter();
        private readonly Position3DConverter position3DConverter = new Position3DConverter();
        private readonly Rectangle3DConverter rectangle3DConverter = new Rectangle3DConverter();
        private readonly OneVector3DConverter oneVector3DConverter = new OneVector3DConverter();
        private readonly OneVectorConverter oneVectorConverter = new OneVectorConverter();
        private readonly VectorConverter vectorConverter = new VectorConverter();

        public LocalDataGridCellDefinitionFactory(IWorkspaceService workspaceService)
        {
            this.workspaceService = workspaceService;
        }

        /// <summary>
        /// Checks run in a fixed order and the first match returns, so type checks win over
        /// attributes. For example, an IReference property that also carries
        /// MultipleSelectionAttribute gets a ReferenceCellDefinition, not a
        /// MultiSelectCellDefinition. A Color property always gets ColorCellDefinition.
        /// </summary>
        protected override CellDefinition CreateCellDefinitionOverride(CellDescriptor cd)
        {
            if (TypeHelper.Is(cd.PropertyType, typeof(Color)))
            {
                return new ColorCellDefinition();
            }

            if (TypeHelper.Is(cd.PropertyType, typeof(IQuantity)))
            {
                return new QuantityCellDefinition { SourceType = cd.PropertyType };
            }

            if (TypeHelper.Is(cd.PropertyType, typeof(IReference)))
            {
                return new ReferenceCellDefinition();
            }

            // Attribute checks apply only to properties whose type matched none of the checks
            // above. Anything left over falls through to the base factory.
            if (cd.Attributes.OfType<MultipleSelectionAttribute>().Any())
            {
                return new MultiSelectCellDefinition();
            }

            if (cd.Attributes.OfType<NumberFormatAttribute>().Any())
            {
                return new NumberFormatCellDefinition();
            }

            return base.CreateCellDefinitionOverride(cd);
        }

        /// <summary>
        /// The base runs first so that its values can be overridden here. The converter checks
        /// below are not exclusive: each match assigns cd.Converter again, so the last matching
        /// check decides the converter.
        /// </summary>
        protected override void ApplyProperties(CellDefinition cd, CellDescriptor d)
        {
            base.ApplyProperties(cd, d);
            var propertyType = d.PropertyType;
            var attributes = d.Attributes.ToList();

            // The reference converter set here is later wrapped by the control factory's concept
            // selector to convert its items list as well.
            var reference = cd as ReferenceCellDefinition;
            if (reference != null)
            {
                reference.Converter = referenceToViewModelConverter;
            }

            var selector = cd as SelectorCellDefinition;
            if (selector != null)
            {
                // Only the first attribute of each kind is used. When none is present, the
                // selector keeps the value that the base set.
                var source = attributes.OfType<ItemsSourcePropertyAttribute>().FirstOrDefault();
                if (source != null)
                {
                    selector.ItemsSourceProperty = source.PropertyName;
                }

                var path = attributes.OfType<SelectedValuePathAttribute>().FirstOrDefault();
                if (path != null)
                {
                    selector.SelectedValuePath = path.Path;
                }
            }

            // When there is no current workspace, or it is not a Workspace, no number converter is
            // set and the cell keeps whatever converter it had. The DoubleFormatter takes a copy
            // of the workspace's scientific-notation thresholds and digit count at this moment.
            if (attributes.OfType<TryFormatNumberAttribute>().Any() || TypeHelper.Is(d.PropertyType, typeof(IQuantity)))
            {
                var workspace = workspaceService.GetCurrentWorkspace() as Workspace;
                if (workspace != null)
                {
                    cd.Converter = new PossibleNumberConverter
                                   {
                                       DoubleFormatter = new DoubleFormatter(workspace.ShowScientificNotationGreaterThanOrEqualTo, workspace.ShowScientificNotationLessThan, workspace.NumberOfDigits)
                                   };
                }
            }

            // A property type that matches more than one of these checks ends with the converter
            // of the last one that matches.
            if (TypeHelper.Is(propertyType, typeof(Color)))
            {
                cd.Converter = colorToMediaColorConverter;
            }

            if (TypeHelper.Is(propertyType, typeof(IList)))
            {
                cd.Converter = collectionToStringConverter;
            }

            if (TypeHelper.Is(propertyType, typeof(Direction3D)))
            {
                cd.Converter = direction3DConverter;
            }

            if (TypeHelper.Is(propertyType, typeof(Position3D)))
            {
                cd.Converter = position3DConverter;
            }

            if (TypeHelper.Is(propertyType, typeof(Rectangle3D)))
            {
                cd.Converter = rectangle3DConverter;
            }

            if (TypeHelper.Is(propertyType, typeof(Vector3D)))
            {
                cd.Converter = oneVector3DConverter;
            }

            if (TypeHelper.Is(propertyType, typeof(OBBEBEX.One.Geometry.Vector)))
            {
                cd.Converter = oneVectorConverter;
            }

            if (TypeHelper.Is(propertyType, typeof(ConceptCore.Vector)))
            {
                cd.Converter = vectorConverter;
            }
            
            // This runs last, so for double and double? properties the number converter replaces
            // any converter set above, provided a Workspace is current. Without one, the earlier
            // converter remains.
            if (TypeHelper.Is(propertyType, typeof(double)) || TypeHelper.Is(propertyType, typeof(double?)))
            {
                var workspace = workspaceService.GetCurrentWorkspace() as Workspace;
                if (workspace != null)
                {
                    cd.Converter = new PossibleNumberConverter
                                   {
                                       DoubleFormatter = new DoubleFormatter(workspace.ShowScientificNotationGreaterThanOrEqualTo, workspace.ShowScientificNotationLessThan, workspace.NumberOfDigits)
                                   };
                }
            }
        }
    }
}
