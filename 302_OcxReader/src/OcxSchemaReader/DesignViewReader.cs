/*
 * Reads the design view: its root reference through the child reference reader, then its
 * occurrences and occurrence groups through their own readers, and finally its attributes. All
 * three readers are created in the constructor.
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
    /// Reads the design view: its root reference, occurrences and occurrence groups.
    /// </summary>
    public class DesignViewReader : DexEntityReaderBase<DesignView_T, OcxConceptModel.DesignView.DesignView>
    {
        private readonly ChildRefReader _childRefReader;
        private readonly OccurrenceReader _occurrenceReader;
        private readonly OccurrenceGroupReader _occurrenceGroupReader;

        protected override OcxConceptModel.DesignView.DesignView ReadData(DesignView_T ocxDesignView)
        {
            // A null view gives null rather than an empty view, so callers must handle null.
            if (ocxDesignView == null) return null;
            // Only the first RootRef is read; every occurrence and occurrence group is kept.
            var designView = new OcxConceptModel.DesignView.DesignView
            {
                RootRef = ReadFirstItem(ocxDesignView.RootRef, _childRefReader.ReadAction),
                Occurrences = ReadCollection(ocxDesignView.Occurrence, _occurrenceReader.ReadAction),
                OccurrenceGroups = ReadCollection(ocxDesignView.OccurrenceGroup, _occurrenceGroupReader.ReadAction)
            };
            ReadAttributes(ocxDesignView, designView);
            return designView;
        }

        public DesignViewReader(IOcxDocumentContainer dexDocumentContainer, IOcxReaderFactory factory) : base(dexDocumentContainer, factory)
        {
            _childRefReader = ReaderFactory.Create<ChildRefReader>();
            _occurrenceReader = ReaderFactory.Create<OccurrenceReader>();
            _occurrenceGroupReader = ReaderFactory.Create<OccurrenceGroupReader>();
        }
    }
}
