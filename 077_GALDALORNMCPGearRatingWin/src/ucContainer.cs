/*
 * Builds nested tab pages. ucContainer is itself a TabPageBaseClass that hosts an NMCPTabControl
 * filling its area. It forwards ShowPage and HidePage to whichever inner tab is selected, so
 * containers can nest and the calls reach the innermost page. NMCPTabControl drives these hooks as
 * the selection changes, hiding the page it last showed before showing the newly selected one.
 */
using System;
using System.Windows.Forms;

namespace GALDALOR.NMCP.GearRating.Win
{
    public class NMCPTabControl : TabControl
    {
        System.Windows.Forms.TabPage _currentpage;

        /// <summary>
        /// 触发事件前触发
        /// </summary>
        /// <param name="e"></param>
        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            // A page that is not a TabPageBaseClass makes the cast throw, and the empty catch
            // swallows this so selection goes on.
            try
            {
                if (_currentpage != null)
                    ((TabPageBaseClass)_currentpage).HidePage();
            }
            catch { }
            try
            {
                if (e.TabPage != null)
                {
                    ((TabPageBaseClass)e.TabPage).ShowPage();
                    // Only a page whose ShowPage ran without throwing becomes the tracked page
                    // that the next selection change will hide.
                    this._currentpage = e.TabPage;
                }

            }
            catch { }


        }
    }

    public class ucContainer : TabPageBaseClass
    {
        public ucContainer( string title)
        {
            InitializeComponent();
            this.Text = title;
        }

        public void AddPage(System.Windows.Forms.TabPage page)
        {
            this.tabContainer.TabPages.Add(page);
        }

        public void InsertPage(System.Windows.Forms.TabPage page, int position)
        {
            // A negative position is ignored rather than passed to Insert.
            if (position >= 0)
            {
                this.tabContainer.TabPages.Insert(position, page);
            }
        }
        public void InsertPage(System.Windows.Forms.TabPage page, System.Windows.Forms.TabPage insertafter)
        {
            // IndexOf returns -1 for a page not in the collection, which becomes position 0, so
            // the new page is then inserted first. Otherwise it lands right after insertafter; for
            // example, if insertafter is at index 2, the new page goes to index 3.
            this.InsertPage(page, this.tabContainer.TabPages.IndexOf(insertafter) + 1);
        }

        public void RemovePage(int position)
        {
            this.tabContainer.TabPages.RemoveAt(position);
        }
        public void RemovePage(System.Windows.Forms.TabPage page)
        {
            this.tabContainer.TabPages.Remove(page);
        }
        public TabControl.TabPageCollection TabPages
        {
            get
            {
                return this.tabContainer.TabPages;
            }
        }
        /// <summary>
        /// Returns null when no tab is selected or when the selected tab is not a TabPageBaseClass.
        /// </summary>
        private TabPageBaseClass GetCurrentTabPage()
        {
            TabPageBaseClass page = null;
            try
            {
                if (this.tabContainer.SelectedTab != null)
                {
                    page = (TabPageBaseClass)this.tabContainer.SelectedTab;
                }

            }
            catch { }
            return page;
        }

        public override void ShowPage()
        {
            TabPageBaseClass page = this.GetCurrentTabPage();
            if (page != null)
            {
                page.ShowPage();
            }

        }

        public override void HidePage()
        {
            TabPageBaseClass page = this.GetCurrentTabPage();
            if (page != null)
            {
                page.HidePage();
            }

        }


        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true</param>
        protected override void Dispose(bool disposing)
        {
            // Designer-held components are released only on an explicit dispose, before the base
            // tab page disposes its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        protected NMCPTabControl tabContainer;
        private System.ComponentModel.IContainer components;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabContainer = new GALDALOR.NMCP.GearRating.Win.NMCPTabControl();
            this.SuspendLayout();
            // 
            // tabContainer
            // 
            this.tabContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabContainer.Location = new System.Drawing.Point(0, 0);
            this.tabContainer.Multiline = true;
            this.tabContainer.Name = "tabContainer";
            this.tabContainer.SelectedIndex = 0;
            this.tabContainer.Size = new System.Drawing.Size(440, 277);
            this.tabContainer.TabIndex = 0;
            // 
            // ucContainer
            // 
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.tabContainer);
            this.Name = "ucContainer";
            this.Size = new System.Drawing.Size(440, 277);
            this.ResumeLayout(false);

        }

    }
}
