/*
 * Adds a row of ten load-case buttons, L1 to L10, to a tab page. Each click is routed through the
 * button's integer Tag to the overridable SetLC. SetLoadcaseButtonStatus enables only the buttons
 * up to a given load-case count.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using System.Drawing;

namespace GALDALOR.NMCP.GearRating.Win
{
    public class TabPageResultClass : TabPageBaseClass
    {
        public void Init()
        {
            for (int i = 1; i <= 10; i++)
            {
                System.Windows.Forms.Button btnLC = new System.Windows.Forms.Button();
                // Buttons are 35 pixels wide at 40-pixel spacing, so L1 starts at x=149 and L10 at
                // x=509.
                btnLC.Location = new System.Drawing.Point(109 + i*40, 3);
                btnLC.Name = "btnLoadCase" +i.ToString();
                btnLC.Size = new System.Drawing.Size(35, 23);
                btnLC.TabIndex = i+2;
                btnLC.Text = "L"+i.ToString();
                btnLC.UseVisualStyleBackColor = true;
                btnLC.Tag = i;
                btnLC.Click += new System.EventHandler(btnLoadCase_Click);
                _btnLoadCases.Add(btnLC);
                this.Controls.Add(btnLC);
            }


        }
        private List<Button> _btnLoadCases = new List<Button>();

        void btnLoadCase_Click(object sender, EventArgs e)
        {
            Button btn = sender as Button;
            if (btn == null)
                return;
            // Tag holds the boxed loop index set in Init, so it unboxes to a value from 1 to 10.
            int lc = (int) btn.Tag;
            SetLC(lc);

        }
        public virtual void SetLC(int lc)
        {


        }

        protected void SetLoadcaseButtonStatus(int loadcaseNum)
        {
            foreach(Button btn in _btnLoadCases)
            {
                // For loadcaseNum 3, L1 to L3 are enabled and L4 to L10 disabled. A count of 1
                // disables every button.
                if ((int)btn.Tag > loadcaseNum || loadcaseNum == 1)
                {
                    btn.Enabled = false;
                }
                else
                {
                    btn.Enabled = true;
                }
            }
        }
    }
}
