namespace GALDALOR.BRIX.BRUM {
    /// <summary>
    /// 	A collection of <see cref='Image'/> attachments.
    /// </summary>
    public class Images : Attachments{

        #region Constructors

        /// <summary>
        /// Passes the owning business object on to the attachments base.
        /// </summary>
        public Images(BusinessObject reference) : base(reference) {
        }

        public Images() : base() {
        }
        
        #endregion
    }
}
