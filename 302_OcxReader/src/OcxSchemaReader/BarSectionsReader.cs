/*
 * Turns each bar section of the cross-section catalogue into a BarSection with its type code,
 * short id, manufacture, attributes and shape dimensions. Read passes each catalogue entry through
 * ReadCollection to ReadBarSection. ReadBarSection fills every shape slot from the first element
 * of the matching list. Lengths go to millimetres through Mm and the shared quantity reader, and
 * WebFlange builds the web-and-flange shapes. The quantity reader is created in the constructor,
 * so it exists before any read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using OCX_Schema.ocx;
using OcxReader.Interfaces;
using OcxReader.OcxConceptModel;

namespace OcxReader.OcxSchemaReader
{
    /// <summary>
    /// Reads the bar sections of the document's cross-section catalogue.
    /// </summary>
    public class BarSectionsReader : OcxSchemaReaderBase
    {
        /// <summary>
        /// Made once by the reader factory and used for every length and for the bulb angle.
        /// </summary>
        private readonly QuantityReader _quantityReader;

        public IList<BarSection> Read()
        {
            // A document without a catalogue yields an empty list rather than null.
            var catalogue = DexDocumentContainer.XSectionCatalogue;
            return catalogue == null ? new List<BarSection>() : ReadCollection<BarSection_T, BarSection>(catalogue.BarSection, ReadBarSection);
        }

        private BarSection ReadBarSection(BarSection_T ocxBarSection)
        {
            // Each shape property is read from its own element list, so every shape the file holds
            // fills its slot. The bulb angle is read in radians and turned to degrees: π/4 rad
            // times 180 / π gives 45. LBarOW and LBarOF take the common web-flange values and then
            // add their overshoot.
            var barSection = new BarSection
            {
                TypeCode = ocxBarSection.typeCode.Value,
                ShortId = ocxBarSection.shortID.Value,
                Manufacture = ocxBarSection.manufacture.Value,
                BulbFlat = ReadFirstItem(ocxBarSection.BulbFlat, (BarShape_T x) => new BarSectionBulbFlat
                {
                    HeightInMm = Mm(x.Height), FlangeWidthInMm = Mm(x.FlangeWidth), WebThicknessInMm = Mm(x.WebThickness),
                    BulbAngleInDeg = ReadFirstItem(x.BulbAngle, _quantityReader.ReadAngleInRadAction) * 180.0 / Math.PI,
                    BulbOuterRadiusInMm = Mm(x.BulbOuterRadius), BulbInnerRadiusInMm = Mm(x.BulbInnerRadius),
                    BulbTopRadiusInMm = Mm(x.BulbTopRadius), BulbBottomRadiusInMm = Mm(x.BulbBottomRadius)
                }),
                FlatBar = ReadFirstItem(ocxBarSection.FlatBar, (BarShape_T x) => new BarSectionFlatBar { HeightInMm = Mm(x.Height), WidthInMm = Mm(x.Width) }),
                LBar = ReadFirstItem(ocxBarSection.LBar, (BarShape_T x) => WebFlange<BarSectionLBar>(x)),
                LBarOW = ReadFirstItem(ocxBarSection.LBarOW, (BarShape_T x) => { var bar = WebFlange<BarSectionLBarOW>(x); bar.OvershootInMm = Mm(x.Overshoot); return bar; }),
                LBarOF = ReadFirstItem(ocxBarSection.LBarOF, (BarShape_T x) => { var bar = WebFlange<BarSectionLBarOF>(x); bar.OvershootInMm = Mm(x.Overshoot); return bar; }),
                TBar = ReadFirstItem(ocxBarSection.TBar, (BarShape_T x) => WebFlange<BarSectionTBar>(x)),
                UBar = ReadFirstItem(ocxBarSection.UBar, (BarShape_T x) => WebFlange<BarSectionUBar>(x)),
                IBar = ReadFirstItem(ocxBarSection.IBar, (BarShape_T x) => WebFlange<BarSectionIBar>(x)),
                RoundBar = ReadFirstItem(ocxBarSection.RoundBar, (BarShape_T x) => new BarSectionRoundBar { HeightInMm = Mm(x.Height) }),
                RectangularTube = ReadFirstItem(ocxBarSection.RectangularTube, (BarShape_T x) => new BarSectionRectangularTube { HeightInMm = Mm(x.Height), WidthInMm = Mm(x.Width), ThicknessInMm = Mm(x.Thickness) }),
                Tube = ReadFirstItem(ocxBarSection.Tube, (BarShape_T x) => new BarSectionTube { DiameterInMm = Mm(x.Diameter), ThicknessInMm = Mm(x.Thickness) }),
                SquareBar = ReadFirstItem(ocxBarSection.SquareBar, (BarShape_T x) => new BarSectionSquareBar { HeightInMm = Mm(x.Height) }),
                HexagonBar = ReadFirstItem(ocxBarSection.HexagonBar, (BarShape_T x) => new BarSectionHexagonBar { HeightInMm = Mm(x.Height) }),
                OctagonBar = ReadFirstItem(ocxBarSection.OctagonBar, (BarShape_T x) => new BarSectionOctagonBar { HeightInMm = Mm(x.Height) })
            };
            // Attributes are copied after all shapes are built.
            ReadAttributes(ocxBarSection, barSection);
            return barSection;
        }

        /// <summary>
        /// Shortcut used for every length field: reads the first quantity of the list, in
        /// millimetres.
        /// </summary>
        private double Mm(IEnumerable<Quantity_T> quantity)
        {
            return ReadFirstItem(quantity, _quantityReader.ReadLengthInMillimetersAction);
        }

        /// <summary>
        /// Builds any section type that shares height, width, flange thickness and web thickness.
        /// The new() constraint lets it create the concrete type, and callers set extra fields such
        /// as overshoot afterwards.
        /// </summary>
        private TBar WebFlange<TBar>(BarShape_T ocxShape) where TBar : BarSectionCommonWebFlange, new()
        {
            return new TBar
            {
                HeightInMm = Mm(ocxShape.Height), WidthInMm = Mm(ocxShape.Width),
                FlangeThicknessInMm = Mm(ocxShape.FlangeThickness), WebThicknessInMm = Mm(ocxShape.WebThickness)
            };
        }

        public BarSectionsReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            // Requested from the factory here, so ReadBarSection can rely on it.
            _quantityReader = ReaderFactory.Create<QuantityReader>();
        }
    }
}
