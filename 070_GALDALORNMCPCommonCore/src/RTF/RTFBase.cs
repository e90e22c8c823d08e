namespace GALDALOR.NMCP.Common.Core.RTF
{
    /// <summary>
    /// Class RTFBase.
    /// </summary>
    public class RTFBase
    {
        private string _text = string.Empty;
        /// <summary>
        /// The default is 20. Note that WordExport writes its own text sizes as \fs values, which
        /// count half-points.
        /// </summary>
        private int _size = 20; //size in twips
        private RTFAlignment _alignment;

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="RTFBase"/> is bold.
        /// </summary>
        /// <value><c>true</c> if bold; otherwise, <c>false</c>.</value>
        public bool Bold { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the text is italic or not
        /// </summary>
        /// <value><c>true</c> if italics; otherwise, <c>false</c>.</value>
        public bool Italics { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the text is underlined or not.
        /// </summary>
        /// <value><c>true</c> if underline; otherwise, <c>false</c>.</value>
        public bool Underline { get; set; }

        /// <summary>
        /// Paragraph alignment - comparable to word's paragraph alignment 
        /// </summary>
        public RTFAlignment Alignment
        {
            get
            {
                return _alignment;
            }
            set
            {
                _alignment = value;
            }
        }
        /// <summary>
        /// String with the actual text
        /// </summary>
        /// <value>Text of type string</value>
        public string Text
        {
            get { return _text; }
            set { _text = value; }
        }
        /// <summary>
        /// Size of the textfield - this will be used right away (test says size is in twips.)
        /// </summary>
        /// <value>The size.</value>
        public int Size
        {
            get { return _size; }
            set { _size = value; }
        }
    }
}
