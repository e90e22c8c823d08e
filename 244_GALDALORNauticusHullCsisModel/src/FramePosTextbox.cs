/*
 * A text box that validates and normalises an x-position entry when Return is pressed or focus
 * leaves, and reports failures through an ErrorProvider. When a frame table with section rows is
 * set, the table evaluates the text, replaces it with the table's form and supplies the number
 * kept in MM. Without such a table, only frame-number syntax is checked, a '#' prefix is added and
 * MM becomes NaN.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace GALDALOR.Nauticus.Hull.CsisModel
{
    /// <summary>
	/// Summary description for FramePosTextbox.
	/// </summary>
	public class FramePosTextbox : TextBox
	{
        /// <summary>
        /// The property is write-only. When it is null, or its table has no section rows,
        /// DoFrameCheck falls back to the syntax-only check.
        /// </summary>
        public CsisFrameTable FrameTable
        {
            set
            {
                this._frametable = value;
            }
        }

        private CsisFrameTable _frametable = null;
		private ErrorProvider _err = new ErrorProvider();
		/// <summary>
		/// The setter ignores null, so _err is never null when DoFrameCheck uses it.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ErrorProvider ErrorProvider
		{
			get { return this._err; }
			set { if (value != null ) this._err = value; }
		}

		public FramePosTextbox()
		{
			
		}

		/// <summary>
		/// Starts at 0 and stays 0 until the first check. It becomes NaN after a failed check or a
		/// check without a frame table. Empty text leaves it unchanged.
		/// </summary>
		private double _mm;
		public double MM
		{
			get
			{
				return this._mm;
			}
		}

		protected override void OnKeyUp(KeyEventArgs e)
		{
			if( e.KeyData == Keys.Return ) DoFrameCheck();
			base.OnKeyUp (e);
		}

		protected override void OnLeave(EventArgs e)
		{
			DoFrameCheck();
			base.OnLeave (e);
		}

		private void DoFrameCheck()
		{
			const Keys AltControl = Keys.Alt|Keys.Control;
			// Holding exactly Alt+Control skips validation entirely, leaving the text, MM and the
			// error indicator as they were.
			if( Control.ModifierKeys == AltControl ) return;
			if(	Text == null || Text == "" )
			{
				// -- clear error indicator
				this._err.Clear();
				return;
			}

			if( this._frametable != null && this._frametable.CFrametable.GetCFrameSectionRows().Length > 0 )
			{
				// x-pos is e.g. 100.0000, or 34.5000 or #120 or #12+216.22
				// if x-pos is #140, it will be updated to e.g. 12350.3456.
				string msg, txt;
				double mm;
				if( this._frametable.TryEvaluateXPosString( this.Text, out txt, out mm, out msg ) == true )
				{
					// On success the text takes the table's form, for example "#140" becomes its
					// numeric x-position, and MM takes that value.
					this.Text = txt;
					this._mm = mm;
					// -- clear error indicator
					this._err.Clear();
					this.SelectAll();
				}
				else
				{
					_err.SetError( this, msg );
					this._mm = double.NaN;
					this.SelectAll();
				}
			}
			else
			{
				this._mm = double.NaN;
				// No frame table defined
				// use a '#' prefix
				string fr = Text;
				// For example, "45" becomes "#45"; the prefix is stripped again for the legality
				// check.
				if( fr.StartsWith("#") == false ) fr = "#"+fr;
				// try and evaluate
				if( csisFrameTableDSF.IsLegalFrameNoWithOffset(fr.Substring(1)) == true )
				{
					// ok
					this.Text = fr;
					// -- clear error indicator
					this._err.Clear();
					this.SelectAll();
				}
				else
				{
					// error
					_err.SetError( this, "Input format is incorrect.\nThe frame table is currently not defined.\nInput must therefore be written like '#45' or '#34+123.0000'." );
					this.SelectAll();
				}
			}
		}
	}
}
