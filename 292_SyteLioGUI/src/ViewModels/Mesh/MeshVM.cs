/*
 * Builds one view model per mesh element and per node in the shared data store and exposes them as
 * two observable collections. Initialise replaces both collections with new instances and raises
 * change notifications so that bound views switch to them; the constructor calls it once, and any
 * later call rebuilds both lists from whatever the store holds at that moment.
 */
using System.Collections.ObjectModel;
using SyteLio.GUI.DataAccess;
using FrazerNash.Utilities.Wpf.MvvM;
using SyteLio.GUI.Model.Mesh;
using System.Linq;

namespace SyteLio.GUI.ViewModels.Mesh
{
    class MeshVM : ObservableObject
    {
        private ObservableCollection<ElementVM> elements;
        public ObservableCollection<ElementVM> Elements
        {
            get { return elements; }
        }

        private ObservableCollection<NodeVM> nodes;
        public ObservableCollection<NodeVM> Nodes
        {
            get { return nodes; }
        }

        public MeshVM()
        {
            Initialise();
        }

        public void Initialise()
        {
            // Elements is read through its Values, so it is a keyed collection and the order here
            // follows that collection's enumeration, while Nodes is enumerated directly.
            elements = new ObservableCollection<ElementVM>(DataStore.Instance.MeshData.Elements.Values.Select(d => new ElementVM(d)).ToList());
            nodes = new ObservableCollection<NodeVM>(DataStore.Instance.MeshData.Nodes.Select(d => new NodeVM(d)).ToList());

            OnPropertyChanged(() => Elements);
            OnPropertyChanged(() => Nodes);
        }
    }
}
