namespace GALDALOR.Sesam.Commons.PresentationCore
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for OutputView.xaml
    /// </summary>
    public partial class OutputView
    {
        #region Constructors/Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputView" /> class.
        /// </summary>
        public OutputView()
        {
            // Loads OutputView.xaml into this instance; the UserControl base type is declared only
            // in that markup.
            this.InitializeComponent();
        }

        #endregion Constructors/Destructors
    }
}
