/*
 * Pairs a leaf index with an ICommand; both are given to the constructor and can be changed later.
 */
using System.Windows.Input;

namespace GALDALOR.Nauticus.Commons.PresentationCore.Utils;

public class GwrnOpenLeaf
{
    public int LeafIndex { get; set; }
    public ICommand OpenCommand { get; set; }

    public GwrnOpenLeaf(int leafIndex, ICommand openCommand)
    {
        LeafIndex = leafIndex;
        OpenCommand = openCommand;
    }
}
