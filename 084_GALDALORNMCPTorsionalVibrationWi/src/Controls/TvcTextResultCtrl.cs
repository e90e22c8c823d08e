using System;
using GALDALOR.NMCP.Common.Core.RTF;
using GALDALOR.NMCP.TorsionalVibration.Win.View;

namespace GALDALOR.NMCP.TorsionalVibration.Win.Controls
{
    /// <summary>
    /// Tvc Controller result user control
    /// </summary>
    public partial class TvcTextResultCtrl : TvcResultControl
    {
        /// <summary>
        /// Initializes a new instance of the TvcTextResultCtrl class
        /// </summary>
        public TvcTextResultCtrl(bool isChangeRichTextWidth)
            : base()
        {
            // The designer sets up rtxResult before it is cleared, narrowed or its buttons hidden
            // below.
            InitializeComponent();
            HideButtonsForTextResultCtrl();

            // Starts the box empty, so TextResult returns an empty document until SetTextResult
            // runs.
            rtxResult.Clear();
            if (isChangeRichTextWidth)
                rtxResult.Width -= 100;

            // Marks this result control as text-based before the result window is told to show it.
            IsTextResult = true;
            ResultWindow.ShowResult(true); //Remove controls for TVC text result
        }

        /// <summary>
        /// Gett text result
        /// </summary>
        public string TextResult
        {
            // Returns RTF markup, not plain text, so formatting survives when the result is copied
            // elsewhere.
            get { return rtxResult.Rtf; }
        }

        /// <summary>
        /// Sets the text result.
        /// </summary>
        public void SetTextResult()
        {
            try
            {
                // The operating-mode context is refreshed first so the text is built for the
                // current mode.
                UpdateOperatingModeContext();
                // Keeps the builder returned by the helper so the same formatted content can be
                // reused later.
                this.RTFBuilder = GALDALOR.NMCP.TorsionalVibration.Win.View.ViewHelper.SetTextResult(this.rtxResult, this, this._resultMgr, this.FontName, this.FontSize);
            }
            catch (System.Exception)
            {
                // Any failure while building leaves an empty box rather than partial text.
                rtxResult.Clear();
            }
            
        }

        /// <summary>
        /// Clears the result.
        /// </summary>
        public override void ClearResult()
        {
            rtxResult.Clear();
        }

        /// <summary>
        /// Gets or sets the name of the font.
        /// </summary>
        /// <value>
        /// The name of the font.
        /// </value>
        public string FontName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the size of the font.
        /// </summary>
        /// <value>
        /// The size of the font.
        /// </value>
        public int FontSize
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the RTF builder.
        /// </summary>
        /// <value>
        /// The RTF builder.
        /// </value>
        public RTFBuilder RTFBuilder
        {
            get;
            set;
        }
    }
}
