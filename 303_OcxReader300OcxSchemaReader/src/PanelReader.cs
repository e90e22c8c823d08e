/*
 * Turns an OCX schema panel into a concept-model Panel by handing each child element to a
 * dedicated sub-reader. ReadData sets the item description, runs ReadPanel through the base
 * exception handler, copies attributes, and then assigns a unique name with the prefix "Panel_".
 * ReadPanel checks two switches. ReadGeo decides whether geometric members are read at all.
 * IsPanelExcluded, driven by the panel's function type and the Filtering settings, replaces
 * plates, seams, brackets, cuts and stiffeners with empty lists or null. All sub-readers are
 * created once in the constructor and reused for every panel this reader handles.
 */
using OBBEBEX.One.Geometry;
using OCX_Schema;
using OCX_Schema.ocx;
using OcxConceptModel;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;
using OcxReader.OcxConceptModel.Attributes;
using FunctionTypeEnum = OCX_Schema.ocx.functionTypeType.EnumValues;
using TightnessType = OCX_Schema.ocx.tightnessType.EnumValues;
using OcxReader.OcxSchemaReader;
using System;
using System.Collections.Generic;

namespace OcxReader300.OcxSchemaReader
{
    public class PanelReader : DexEntityReaderBase<Panel_T, Panel>
    {
        /// <summary>
        /// Each sub-reader below is obtained from ReaderFactory in the constructor, so they are
        /// ready before the first ReadData call.
        /// </summary>
        private readonly SeamsReader         _seamsReader;
        private readonly PlatesReader        _platesReader;
        private readonly LimitedByReader     _limitedByReader;
        private readonly CutByReader         _cutByReader;
        private readonly StiffenedByReader   _stiffenedByReader;
        private readonly BracketsReader      _bracketsReader;
        private readonly Contour3DReader     _contour3DReader;
        private readonly UnboundedGeometryReader _unboundedGeometryReader;
        private readonly PhysicalPropertiesReader _physicalPropertiesReader;
        private readonly PillarReader        _pillarReader;

        protected override Panel ReadData(Panel_T dexSchemaPanel)
        {
            // The description is set before the guarded read, so it is already in place if
            // InvokeAndHandleExceptions has to deal with a failure in ReadPanel.
            SetItemDescription(dexSchemaPanel);
            var panel = InvokeAndHandleExceptions(ReadPanel, dexSchemaPanel);
            ReadAttributes(dexSchemaPanel, panel);
            // The name comes after the attributes, so the panel's own attributes are already set
            // when UniqueNameProvider assigns it.
            UniqueNameProvider.SetUniqueName(panel, $"Panel_");
            return panel;
        }
        protected override string ErrorMessageOcxSchemaObjectType()              => typeof(Panel_T).ToString();
        protected override string ErrorMessageObjectType()                       => $"Panel";

        private Panel ReadPanel(Panel_T ocxPanel)
        {
            // Exclusion is worked out once here and applied to several members below.
            bool isPanelExcluded = IsPanelExcluded(ocxPanel);
            // Members gated by ReadGeo become null when geometry is off. Excluded panels get empty
            // lists for Seams, Plates and Brackets and null for CutBy and StiffenedBy. Pillars are
            // read whenever ComposedOf exists, whatever the exclusion or ReadGeo values are.
            // Plates and Brackets both come from the same ComposedOf element, through different
            // readers.
            return new Panel
            {
                UnboundedGeometry = ReadGeo ? ReadFirstItem(ocxPanel.UnboundedGeometry, _unboundedGeometryReader.ReadAction) : null,
                LimitedBy         = ReadGeo ? ReadFirstItem(ocxPanel.LimitedBy,         _limitedByReader.ReadAction) : null,
                Seams             = ReadGeo && !isPanelExcluded ? ReadFirstItem(ocxPanel.SplitBy, _seamsReader.ReadAction) : new List<Seam>(),

                Plates            = !isPanelExcluded ? ReadFirstItem(ocxPanel.ComposedOf, _platesReader.ReadAction) : new List<Plate>(),
                Pillars           = ocxPanel.ComposedOf.Exists ? ReadCollection(ocxPanel.ComposedOf.First.Pillar, _pillarReader.ReadAction) : new List<Pillar>(),
                CutBy             = ReadGeo && !isPanelExcluded ? ReadFirstItem(ocxPanel.CutBy, _cutByReader.ReadAction) : null,
                StiffenedBy       = !isPanelExcluded ? ReadFirstItem(ocxPanel.StiffenedBy, _stiffenedByReader.ReadAction) : null,
                Brackets          = !isPanelExcluded ? ReadFirstItem(ocxPanel.ComposedOf, _bracketsReader.ReadAction) : new List<Bracket>(),
                OuterContour      = ReadGeo ? ReadFirstItem(ocxPanel.OuterContour,      _contour3DReader.ReadAction) : null,
                PhysicaProperties = ReadFirstItem(ocxPanel.PhysicalProperties, _physicalPropertiesReader.ReadAction),

                FunctionType = ocxPanel.functionType.Exists()
                                ? new FunctionType(Enum.TryParse(ocxPanel.functionType.EnumerationValue.ToString(), out FunctionTypeEnum functionType) ? functionType : FunctionTypeEnum.Invalid, ocxPanel.functionType.Value)
                                : new FunctionType(),
                Tightness = ocxPanel.tightness.Exists() 
                    ? new Tightness(Enum.TryParse(ocxPanel.tightness.EnumerationValue.ToString(), out TightnessType tightness) ? tightness : TightnessType.Invalid, ocxPanel.tightness.Value)
                    : new Tightness()
            };
        }

        /// <summary>
        /// A panel with no functionType attribute is never excluded. Otherwise, the parsed type, or
        /// Invalid when parsing fails, is checked against Filtering.IsIncluded, and the result is
        /// inverted.
        /// </summary>
        private bool IsPanelExcluded(Panel_T ocxPanel)
        {
            if (ocxPanel.functionType.Exists())
            {
                var FunnctionType = Enum.TryParse(ocxPanel.functionType.EnumerationValue.ToString(), out FunctionTypeEnum functionType)
                    ? functionType
                    : FunctionTypeEnum.Invalid;

                return !Filtering.IsIncluded(FunnctionType);
            }

            return false;
        }

        public PanelReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _seamsReader               = ReaderFactory.Create<SeamsReader>();
            _platesReader              = ReaderFactory.Create<PlatesReader>();
            _limitedByReader           = ReaderFactory.Create<LimitedByReader>();
            _cutByReader               = ReaderFactory.Create<CutByReader>();
            _stiffenedByReader         = ReaderFactory.Create<StiffenedByReader>();
            _bracketsReader            = ReaderFactory.Create<BracketsReader>();
            _contour3DReader           = ReaderFactory.Create<Contour3DReader>();
            _unboundedGeometryReader   = ReaderFactory.Create<UnboundedGeometryReader>();
            _physicalPropertiesReader  = ReaderFactory.Create<PhysicalPropertiesReader>();
            _pillarReader               = ReaderFactory.Create<PillarReader>();
        }
    }
}
