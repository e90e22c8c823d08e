using System.Windows;
namespace GALDALOR.Commons.GenericDataControl.Messages
{
    /// <summary>
    /// Call GenericDataControl to print
    /// </summary>
    public class GenericDataControlPrint
    {
        /// <summary>
        /// Stored as object, so any element can be passed; whoever handles the message must cast it
        /// to the framework element it expects.
        /// </summary>
        private object _ancestor;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="Ancestor">Higest level fraeework element in the print hierarcy</param>
        public GenericDataControlPrint(object Ancestor)
        {
            _ancestor = Ancestor;
        }

        /// <summary>
        /// Ancestor
        /// </summary>
        public object Ancestor
        {
            get
            {
                return _ancestor;
            }

            set
            {
                _ancestor = value;
            }
        }
    }
}
