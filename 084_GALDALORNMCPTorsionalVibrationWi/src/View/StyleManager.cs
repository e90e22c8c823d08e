using System.Drawing;

namespace GALDALOR.NMCP.TorsionalVibration.Win.View
{
    /// <summary>
    /// The style change class.
    /// </summary>
    public class StyleManager
    {
        /// <summary>
        /// The _modeller.
        /// </summary>
        private readonly TorsionalVibrationModeller _modeller;

        /// <summary>
        /// The _nodestyle.
        /// </summary>
        private NodeStyle _nodestyle;

        /// <summary>
        /// The _linkstyle.
        /// </summary>
        private LinkStyle _linkstyle;

        /// <summary>
        /// The _indexfont.
        /// </summary>
        private Font _indexfont = new Font("Arial", 8);

        /// <summary>
        /// The _inertiafont.
        /// </summary>
        private readonly Font _inertiafont = new Font("Arial", 8);

        /// <summary>
        /// The _stiffnessfont.
        /// </summary>
        private readonly Font _stiffnessfont = new Font("Arial", 8);

        /// <summary>
        /// The _dampingfont.
        /// </summary>
        private readonly Font _dampingfont = new Font("Arial", 8);

        /// <summary>
        /// The _compactInertiaFont.
        /// </summary>
        private readonly Font _compactInertiaFont = new Font("Arial", 6);

        /// <summary>
        /// The _compactDampingFont.
        /// </summary>
        private readonly Font _compactDampingFont = new Font("Arial", 6);

        /// <summary>
        /// The _compactStiffnessFont.
        /// </summary>
        private readonly Font _compactStiffnessFont = new Font("Arial", 6);

        /// <summary>
        /// Initializes a new instance of the StyleManager class.
        /// </summary>
        /// <param name="modeller">
        /// torsionalvibrationmodeller.
        /// </param>
        public StyleManager(TorsionalVibrationModeller modeller)
        {
            _modeller = modeller;
        }

        /// <summary>
        /// When true, the inertia, stiffness and damping getters return the 6 point fonts instead
        /// of the 8 point ones.
        /// </summary>
        public bool UseCompactValueFonts { get; set; }

        /// <summary>
        /// Gets or sets the node style.
        /// </summary>
        /// <value>The node style.</value>
        public NodeStyle NodeStyle
        {
            get
            {
                return _nodestyle;
            }

            // Setting the style also swaps the index font and redraws the modeller, so a change
            // shows at once.
            set
            {
                _nodestyle = value;
                ChangeFont(_nodestyle);
                _modeller.Invalidate();
            }
        }

        /// <summary>
        /// Gets or sets the link style.
        /// </summary>
        /// <value>The link style.</value>
        public LinkStyle LinkStyle
        {
            get
            {
                return _linkstyle;
            }

            // Only triggers a redraw; fonts do not depend on the link style.
            set
            {
                _linkstyle = value;
                _modeller.Invalidate();
            }
        }

        /// <summary>
        /// Gets the index font.
        /// </summary>
        public Font IndexFont
        {
            // The returned instance is replaced whenever NodeStyle is set, so callers should read
            // it again after a style change.
            get
            {
                return _indexfont;
            }
        }

        /// <summary>
        /// Gets the inertia font.
        /// </summary>
        public Font InertiaFont
        {
            get
            {
                return UseCompactValueFonts ? _compactInertiaFont : _inertiafont;
            }
        }

        /// <summary>
        /// Gets the stiffness font.
        /// </summary>
        public Font StiffnessFont
        {
            get
            {
                return UseCompactValueFonts ? _compactStiffnessFont : _stiffnessfont;
            }
        }

        /// <summary>
        /// Gets the damping font.
        /// </summary>
        public Font DampingFont
        {
            get
            {
                return UseCompactValueFonts ? _compactDampingFont : _dampingfont;
            }
        }

        /// <summary>
        /// Change the font style.
        /// </summary>
        /// <param name="style">A NodeStyle value indicating the font style.</param>
        private void ChangeFont(NodeStyle style)
        {
            // Only Simple keeps the regular 8 point index font; every other style gets a bold 7
            // point one.
            switch (style)
            {
                case NodeStyle.Simple:
                    // A new Font is created on every style change and the previous one is not
                    // disposed here.
                    _indexfont = new Font("Arial", 8);
                    break;
                default:
                    _indexfont = new Font("Arial", 7, FontStyle.Bold);
                    break;
            }
        }
    }
}
