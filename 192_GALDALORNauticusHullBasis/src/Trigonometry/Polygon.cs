/*
 * Holds a polygon's points, pen thickness and pen and fill colours. The colours are stored as
 * "r;g;b" text fields, and the Color properties are left out of XML serialization. Each colour
 * getter parses its text once and caches the result, with Magenta in the cache field meaning not
 * yet parsed. Setting a colour rewrites the text and resets the cache.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;

namespace GALDALOR.Nauticus.Hull.Basis.Trigonometry
{
	public class Polygon
	{
		[XmlIgnore]
		public System.Drawing.Color FillColor
		{
			get
			{
				if (_fillColor == Color.Magenta)
				{
					if(this.FillColorRGB == null || this.FillColorRGB =="")
					{
						this._fillColor = Color.Transparent;
					}
					else
					{
						try
						{
							// Example: "10;20;30" gives R=10, G=20, B=30. Fewer than three parts
							// or a non-number throws and falls to Transparent.
							string [] stColors = this.FillColorRGB.Split(new char[] {';'});
							
							int r = int.Parse(stColors[0]);
							int g = int.Parse(stColors[1]);
							int b = int.Parse(stColors[2]);

							this._fillColor = Color.FromArgb(r, g, b);
						}
						catch
						{
							this._fillColor = Color.Transparent;
						}
					}
				}

				return _fillColor;
			}

			set
			{
				// The setter writes only the text, and alpha is dropped. The cached colour is
				// cleared so the getter parses the new text.
				this.FillColorRGB = value.R.ToString() + ";" +value.G.ToString() + ";" + value.B.ToString();
				this._fillColor = Color.Magenta;
			}
		}

		[XmlIgnore]
		public System.Drawing.Color PenColor
		{
			get
			{
				if (_penColor == Color.Magenta)
				{
					if(this.PenColorRGB== null || this.PenColorRGB =="")
					{
						this._penColor = Color.Transparent;
					}
					else
					{
						try
						{
							string [] stColors = this.PenColorRGB.Split(new char[] {';'});
							
							int r = int.Parse(stColors[0]);
							int g = int.Parse(stColors[1]);
							int b = int.Parse(stColors[2]);

							this._penColor = Color.FromArgb(r, g, b);
						}
						catch
						{
							this._penColor = Color.Transparent;
						}
					}
				}

				return _penColor;
			}

			set
			{
				this.PenColorRGB = value.R.ToString() + ";" +value.G.ToString() + ";" + value.B.ToString();
				this._penColor = Color.Magenta;
			}
		}

		/// <summary>
		/// Magenta here marks the colour as not yet parsed, so the first get reads the RGB text.
		/// </summary>
		private Color _fillColor = Color.Magenta;
		private Color _penColor = Color.Magenta;

		public string PenColorRGB;
		public float PenThickness;

		public string FillColorRGB;
		public System.Drawing.PointF[] Points;
	}
}
