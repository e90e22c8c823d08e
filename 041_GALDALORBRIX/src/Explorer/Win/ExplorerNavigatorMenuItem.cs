/*
 * Fills a menu from an explorer data set, using the same layout rule as the navigation bar, so
 * that its entries match the bar's navigation items. Assigning DataSet clears the menu and
 * rebuilds it from the data set's profile and that profile's root profile tool. Entries are added
 * through AddMenuItem with the profile tool's C_OID as id and no icon, so ItemSelected reports the
 * same ids that the bar uses for SelectedId.
 */
using System.Windows.Forms;
using System.ComponentModel;


namespace GALDALOR.BRIX.Explorer.Win
{
    public class ExplorerNavigatorMenuItem : ExplorerMenuItem
    {
        //---------------------------------------------------------------------
        // Private member attributes
        //---------------------------------------------------------------------

        private ExplorerDataSet _ds = null;


        public ExplorerNavigatorMenuItem() : base()
        {
        }


        //---------------------------------------------------------------------
        // Public properties
        //---------------------------------------------------------------------

        /// <summary>
        /// Gets/sets the explorer data set.
        /// </summary>
        [Category("Explorer menu item")]
        [Description( "Gets/sets the explorer data set." )]
        [Browsable(true)]
        public ExplorerDataSet DataSet
        {
            get { return _ds; }
            set 
            {
                _ds = value;
                // Rebuilds on every assignment, including null, which leaves the menu empty.
                RecreateMenuItems();
            }
        }


        private void RecreateMenuItems()
        {
            // Cleared before the checks, so a data set without a profile or root profile tool also
            // ends with an empty menu.
            this.MenuItems.Clear();

            if (DataSet != null)
            {
                ExplorerDataSet.CProfile profile = ProfileDSF.GetProfile(this.DataSet);

                if ( profile != null )
                {
                    ExplorerDataSet.CProfileTool explorerProfileTool = ProfileToolDSF.GetRootProfileTool(profile);

                    if ( explorerProfileTool != null )
                    {
                        // As in the navigation bar, a depth above 1 means the root's children act
                        // as panel headers and get no entry; only their children become entries.
                        if ( ProfileToolDSF.GetDepth( explorerProfileTool ) > 1 )
                        {
                            // root will be displayed one level up so iterate its children
                            foreach ( ExplorerDataSet.CProfileTool panelProfileTool in ProfileToolDSF.GetChildProfileToolsInOrder( explorerProfileTool ) )
                            {
                                // A separator is added before a group only once the menu already
                                // holds entries, so the menu never starts with one.
                                if ( this.MenuItems.Count > 0 ) { this.MenuItems.Add( "-" ); }

                                foreach ( ExplorerDataSet.CProfileTool childPanelProfileTool in ProfileToolDSF.GetChildProfileToolsInOrder( panelProfileTool ) )
                                {
                                    AddMenuItem( childPanelProfileTool.mName, childPanelProfileTool.C_OID, this, "", false );
                                }
                            }
                        }
                        else
                        {
                            // root going to be displayed now
                            foreach ( ExplorerDataSet.CProfileTool childProfileTool in ProfileToolDSF.GetChildProfileToolsInOrder( explorerProfileTool ) )
                            {
                                // At depth 1 or less, the root's children become entries directly,
                                // with no separators.
                                AddMenuItem( childProfileTool.mName, childProfileTool.C_OID, this, "", false );
                            }
                        }
                    }

                }
            }
        }
    }
}
