/*
 * Shows a resource image chosen by key, scaled to the control's size when IconKey is set, and
 * paints a greyed copy over it while disabled.
 */
#region Using directives
using System;
using System.Drawing;
using System.Windows.Forms;
#endregion 

namespace GALDALOR.BRIX.Win.PLA
{
	public class PictureBoxEx : System.Windows.Forms.PictureBox
	{
		private string _iconKey = null;

		public string IconKey 
		{
			get { return _iconKey; }
			set 
			{
				_iconKey = value;
				ResolveIcon();

			}
		}
		
		private void ResolveIcon() 
		{
			
			Image image = GetImage(_iconKey, this.Width, this.Height);
			// A key that resolves to no image leaves the current Image in place.
			if(image != null) Image = image;
		}

		private Image GetImage(string iconString, int width, int height) 
		{
			if(iconString == null || iconString.Length <5) return null;

			Image image = ResourceUtility.GetImage(iconString);
			if(image != null) 
			{
				// Scaled to the size at the moment the key is set, so a later resize does not
				// rescale it.
				image				= image.GetThumbnailImage(width, height, null, IntPtr.Zero);
			}
			return image;
		}
		
		protected override void OnPaint(PaintEventArgs pe)
		{
			base.OnPaint (pe);
			if(!Enabled && Image != null)
			{
				System.Windows.Forms.ControlPaint.DrawImageDisabled(pe.Graphics, Image, 0, 0, BackColor);
			}
		}


}
}
