/*
 * A typed model with an IsSelected flag that raises PropertyChanged only when the value changes.
 * It also carries its own selection manager with yellow highlighting.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using OBBEBEX.One.Graphics;

namespace GALDALOR.NMCP.Common.Graphics.Models
{
    public class SelectableModel<T> : Model<T>, INotifyPropertyChanged where T : IModelImplementor
    {
        private bool _isSelected;

        /// <summary>
        /// Selection manager of IVisualizationViewWPF
        /// </summary>
        public ISelectionManager SelectionManager { get; set; }

        /// <summary>
        /// IsSelected property of model
        /// </summary>
        public bool IsSelected
        {
            get => _isSelected;

            set
            {
                // Assigning the current value again raises no event, so listeners are notified
                // only of real changes.
                if (value != _isSelected)
                {
                    _isSelected = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Property changed event
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling member's name, here IsSelected, so the setter
        /// passes no argument.
        /// </summary>
        private void OnPropertyChanged(
            [CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public SelectableModel(IGraphicsFactory factory)
            : base(factory)
        {
            // Each instance gets its own manager; the public setter allows replacing it
            // afterwards.
            SelectionManager = new DefaultSelectionManager(factory, Colors.Yellow);
        }
    }
}
