/*
 * Wraps one mesh Node for display. ID and the X, Y, Z coordinates read and write straight through
 * to the wrapped node and raise a change notice. Selected is kept only on this wrapper and exposed
 * through ISelectable.
 */
using SyteLio.GUI.Model.Mesh;
using SyteLio.Interfaces;
using FrazerNash.Utilities.Wpf.MvvM;
using System;

namespace SyteLio.GUI.ViewModels
{
    public class NodeVM : ObservableObject, ISelectable
    {
        #region Fields

        private Boolean selected;

        #endregion

        #region Properties

        #region ModelNode

        public Node ModelNode { get; set; }

        #endregion

        #region Selected

        /// <summary>
        /// The setter raises a notice even when the value is unchanged, as happens when the
        /// constructor sets false.
        /// </summary>
        public Boolean Selected
        {
            get { return this.selected; }
            set
            {
                this.selected = value;
                this.OnPropertyChanged(() => this.Selected);
            }
        }

        #endregion

        #region ID

        public int ID
        {
            get { return this.ModelNode.ID; }
            set
            {
                this.ModelNode.ID = value;
                OnPropertyChanged(() => this.ID);
            }
        }

        #endregion

        #region X

        public double X
        {
            get { return this.ModelNode.X; }
            set
            {
                this.ModelNode.X = value;
                OnPropertyChanged(() => this.X);
            }
        }

        #endregion

        #region Y

        public double Y
        {
            get { return this.ModelNode.Y; }
            set
            {
                this.ModelNode.Y = value;
                OnPropertyChanged(() => this.Y);
            }
        }

        #endregion

        #region Z

        public double Z
        {
            get { return this.ModelNode.Z; }
            set
            {
                this.ModelNode.Z = value;
                OnPropertyChanged(() => this.Z);
            }
        }

        #endregion

        #endregion // Properties

        #region Constructors

        public NodeVM(Node node)
        {
            // The node must be non-null, because every pass-through property dereferences
            // ModelNode.
            this.ModelNode = node;
            Selected = false;
        }

        #endregion

    }

}
