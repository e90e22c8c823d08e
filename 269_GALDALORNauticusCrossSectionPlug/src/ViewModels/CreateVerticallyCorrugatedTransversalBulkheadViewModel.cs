/*
 * Holds the state of a dialog that defines a vertically corrugated transverse bulkhead: a list of
 * girder positions, a collection view of transverse bulkheads, stool and corrugation inputs, and
 * an X position. Some properties raise change notifications in their own setters, while the plain
 * auto-properties do not. For those, code that changes them must call NotifyProperties with the
 * property's name so that bound controls refresh.
 */
namespace GALDALOR.Nauticus.CrossSection.Plugin.ViewModels
{
    #region Imports

    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Data;

    using GALDALOR.Commons.ModelCore;
    using GALDALOR.Commons.Plugin.Service.Model;
    using GALDALOR.Nauticus.CrossSection.Plugin.UserControls;
    using GALDALOR.Nauticus.GirdersAndBulkheads.Plugin.Model;

    #endregion Imports

    public class CreateVerticallyCorrugatedTransversalBulkheadViewModel : Observable
    {
        #region private state

        /// <summary>
        /// Default dialog title; its setter raises no change notification.
        /// </summary>
        private string _panelName = "Vertically corrugated transverse bulkhead";

        private CollectionViewSource _clViewSourceTransBulks;

        private List<GirderPosition> _girderPosList;

        /// <summary>
        /// Placeholder text shown until a bulkhead is chosen.
        /// </summary>
        private string _xText = "(Select a TrvBhd)";

        private double _xCor;

        #endregion


        /// <summary>
        /// Creates every input object, the list and the view source up front, so bindings never
        /// read null; the OK button starts disabled.
        /// </summary>
        public CreateVerticallyCorrugatedTransversalBulkheadViewModel()
        {
            XPositionSelected = new LengthParameter();
            LowerStoolInput = new BulkheadStoolParameters();
            UpperStoolInput = new BulkheadStoolParameters();
            VerticalCorrugationInput = new VerticalCorrugationParameters();
            _clViewSourceTransBulks = new CollectionViewSource();
            _girderPosList = new List<GirderPosition>();
            EnableOKButton = false;
        }

        #region Ui data

        public List<GirderPosition> GirderPosList
        {
            get => _girderPosList;
            set
            {
                _girderPosList = value;
                RaisePropertyChanged(nameof(GirderPosList));
            }
        }

        /// <summary>
        /// Replacing the source raises no notification, so anything bound to TransBulksView is not
        /// told of the change.
        /// </summary>
        public CollectionViewSource ClViewSourceTransBulks
        {
            get { return _clViewSourceTransBulks; }
            set { _clViewSourceTransBulks = value; }
        }

        public string PanelName
        {
            get { return _panelName; }
            set { _panelName = value; }
        }


        /// <summary>
        /// The auto-properties from here down do not notify; only four of them can be announced
        /// through NotifyProperties.
        /// </summary>
        public LengthParameter XPositionSelected { get; set; }

        public string XPos { get; set; }

        public BulkheadStoolParameters LowerStoolInput { get; set; }

        public BulkheadStoolParameters UpperStoolInput { get; set; }

        public VerticalCorrugationParameters VerticalCorrugationInput { get; set; }

        public bool EnableOKButton { get; set; }

        /// <summary>
        /// Reads View on each access, so it follows whatever source the CollectionViewSource
        /// currently holds.
        /// </summary>
        public ICollectionView TransBulksView => _clViewSourceTransBulks.View;

        #endregion Ui data

        #region ui state

        public string XText
        {
            get { return _xText; }
            set
            {
                _xText = value;
                RaisePropertyChanged(nameof(XText));
            }
        }

        public double XCor
        {
            get { return _xCor; }
            set
            {
                _xCor = value;
                RaisePropertyChanged(nameof(XCor));
            }
        }


        #endregion ui state

        /// <summary>
        /// Raises a notification only for a matching name: NotifyProperties("LowerStoolInput")
        /// raises LowerStoolInput alone. Names such as "XPos" or "VerticalCorrugationInput" raise
        /// nothing.
        /// </summary>
        public void NotifyProperties(string input)
        {
            if (input == nameof(XPositionSelected))
            {
                RaisePropertyChanged(nameof(XPositionSelected));
            }

            if (input == nameof(UpperStoolInput))
            {
                RaisePropertyChanged(nameof(UpperStoolInput));
            }

            if (input == nameof(LowerStoolInput))
            {
                RaisePropertyChanged(nameof(LowerStoolInput));
            }

            if (input == nameof(EnableOKButton))
            {
                RaisePropertyChanged(nameof(EnableOKButton));
            }
        }
    }
}
