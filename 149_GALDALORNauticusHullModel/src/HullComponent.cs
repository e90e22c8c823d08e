/*
 * COM-visible component, with a fixed GUID and an auto-dual class interface, that holds named
 * command collections in CommandCollections and reported messages in Errors. Both lists are public
 * and filled by outside code. CommandCollectionEntry only pairs a name with a collection and does
 * not check names for duplicates.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using GALDALOR.Common;

namespace GALDALOR.Nauticus.Hull.Model
{
    [GuidAttribute("0C11B5D0-39F3-4263-8C19-1CE5C491B211")]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    public class HullComponent : System.ComponentModel.Component
    {
        public List<CommandCollectionEntry> CommandCollections = new List<CommandCollectionEntry>();

        public void LoadScript(string fileName)
        {
        }

        #region Component Members

        private System.ComponentModel.IContainer components;

        public HullComponent()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adding itself to the container lets the container dispose this component along with its
        /// other members.
        /// </summary>
        public HullComponent(System.ComponentModel.IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The inner container is disposed only on an explicit Dispose, not during
            // finalization, before the base class releases its own state.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }


        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion

        #endregion

        public BindingList<Message> Errors = new BindingList<Message>();
    }

    public class CommandCollectionEntry
    {
        public string Name;
        public HullCommandCollection CommandCollection;
    }

}
