/*
 * Base for IGES view entities. It marks the entity as annotation, reports the View entity type,
 * and reads and writes a view number and a scale factor as its first two parameters.
 */
using System.Collections.Generic;

namespace IxMilia.Iges.Entities
{
    public abstract class IgesViewBase : IgesEntity
    {
        protected IgesViewBase(int viewNumber, double scaleFactor)
        {
            this.EntityUseFlag = IgesEntityUseFlag.Annotation;
            this.ViewNumber = viewNumber;
            this.ScaleFactor = scaleFactor;
        }

        public override IgesEntityType EntityType
        {
            get
            {
                return IgesEntityType.View;
            }
        }

        public int ViewNumber { get; set; }

        public double ScaleFactor { get; set; }

        /// <summary>
        /// Reads index 0 as the view number and index 1 as the scale. The returned 2 matches the
        /// two values read, and WriteParameters must emit them in the same order.
        /// </summary>
        internal override int ReadParameters(List<string> parameters, IgesReaderBinder binder)
        {
            this.ViewNumber = Integer(parameters, 0);
            this.ScaleFactor = Double(parameters, 1);
            return 2;
        }

        internal override void WriteParameters(List<object> parameters, IgesWriterBinder binder)
        {
            parameters.Add(this.ViewNumber);
            parameters.Add(this.ScaleFactor);
        }
    }
}
