using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using GALDALOR.Commons.Graphics;

namespace GALDALOR.ShipRules.Common
{
    /// <summary>
    /// The MainViewModel class.
    /// </summary>
    public class MainViewModel
    {
        /// <summary>
        /// Gets the factory.
        /// </summary>
        /// <value>The factory.</value>
        private IGraphicsFactory factory { get; set; }

        /// <summary>
        /// Gets the root.
        /// </summary>
        /// <value>The root.</value>
        public GALDALOR.Commons.Graphics.Model Root { get; private set; }

        /// <summary>
        /// Gets the root view model.
        /// </summary>
        /// <value>The root view model.</value>
        public IEnumerable<ViewModel> RootViewModel { get; private set; }

        /// <summary>
        /// Gets the selected models.
        /// </summary>
        /// <value>The selected models.</value>
        public ObservableCollection<GALDALOR.Commons.Graphics.Model> SelectedModels { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainViewModel"/> class.
        /// </summary>
		/// <param name="factory">The factory.</param>
        /// <param name="resultSet">The result set.</param>
        public MainViewModel(IGraphicsFactory factory, FunctionResultSet resultSet)
        {
            this.factory = factory;
            // Created before the view model, which subscribes to its changes in its constructor.
            SelectedModels = new ObservableCollection<GALDALOR.Commons.Graphics.Model>();
            // The scene is built once here, and Root is never replaced afterwards.
            Root = DiagramModel3D.CreateModel(factory, Colors.LightGray, resultSet);
            // One root node. Every node in the tree shares this selection collection.
            RootViewModel = new[] { new ViewModel(Root, SelectedModels) };
        }
    }
}
