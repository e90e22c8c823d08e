/*
 * Pairs one data-flow source with one target, exposing both through plain read-write properties.
 */
namespace GALDALOR.Commons.DataFlow
{
    public class DataFlowReference : IDataFlowReference
    {
        /// <summary>
        /// Both ends stay null until assigned, and the setters accept null without any check.
        /// </summary>
        private IDataFlowSource _source = null;
        private IDataFlowTarget _target = null;

        public IDataFlowSource Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public IDataFlowTarget Target
        {
            get { return _target; }
            set { _target = value; }
        }
    }
}
