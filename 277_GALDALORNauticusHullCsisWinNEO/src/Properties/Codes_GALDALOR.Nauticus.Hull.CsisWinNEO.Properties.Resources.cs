using System.ComponentModel;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace GALDALOR.Nauticus.Hull.CsisWinNEO.Properties
{
	[GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
	[DebuggerNonUserCode]
	internal class Resources
	{
		private static ResourceManager resourceMan;

		private static CultureInfo resourceCulture;

		internal Resources()
		{
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceMan == null)
				{
					resourceMan = new ResourceManager("GALDALOR.Nauticus.Hull.CsisWinNEO.Properties.Resources", typeof(Resources).Assembly);
				}
				return resourceMan;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Advanced)]
		internal static CultureInfo Culture
		{
			get
			{
				return resourceCulture;
			}
			set
			{
				resourceCulture = value;
			}
		}

		internal static Bitmap fwd_l1 => (Bitmap)ResourceManager.GetObject("fwd-l1", resourceCulture);

		internal static Bitmap fwd_l2 => (Bitmap)ResourceManager.GetObject("fwd-l2", resourceCulture);

		internal static Bitmap fwd_l3 => (Bitmap)ResourceManager.GetObject("fwd-l3", resourceCulture);

		internal static Bitmap fwd_l4 => (Bitmap)ResourceManager.GetObject("fwd-l4", resourceCulture);

		internal static Bitmap fwd_l5 => (Bitmap)ResourceManager.GetObject("fwd-l5", resourceCulture);

		internal static Bitmap fwd_l6 => (Bitmap)ResourceManager.GetObject("fwd-l6", resourceCulture);

		internal static Bitmap fwd_l7 => (Bitmap)ResourceManager.GetObject("fwd-l7", resourceCulture);

		internal static Bitmap fwd_l8 => (Bitmap)ResourceManager.GetObject("fwd-l8", resourceCulture);

		internal static Bitmap Ore1601 => (Bitmap)ResourceManager.GetObject("Ore1601", resourceCulture);

		internal static Bitmap Ore1601v => (Bitmap)ResourceManager.GetObject("Ore1601v", resourceCulture);

		internal static Bitmap Ore1602 => (Bitmap)ResourceManager.GetObject("Ore1602", resourceCulture);

		internal static Bitmap Ore1602v => (Bitmap)ResourceManager.GetObject("Ore1602v", resourceCulture);

		internal static Bitmap Ore701 => (Bitmap)ResourceManager.GetObject("Ore701", resourceCulture);

		internal static Bitmap Ore701v => (Bitmap)ResourceManager.GetObject("Ore701v", resourceCulture);

		internal static Bitmap Ore702 => (Bitmap)ResourceManager.GetObject("Ore702", resourceCulture);

		internal static Bitmap Ore702v => (Bitmap)ResourceManager.GetObject("Ore702v", resourceCulture);

		internal static Bitmap Ore703 => (Bitmap)ResourceManager.GetObject("Ore703", resourceCulture);

		internal static Bitmap Ore703v => (Bitmap)ResourceManager.GetObject("Ore703v", resourceCulture);

		internal static Bitmap Ore704 => (Bitmap)ResourceManager.GetObject("Ore704", resourceCulture);

		internal static Bitmap Ore704v => (Bitmap)ResourceManager.GetObject("Ore704v", resourceCulture);

		internal static Bitmap Ore705 => (Bitmap)ResourceManager.GetObject("Ore705", resourceCulture);

		internal static Bitmap Ore705v => (Bitmap)ResourceManager.GetObject("Ore705v", resourceCulture);

		internal static Bitmap Ore706 => (Bitmap)ResourceManager.GetObject("Ore706", resourceCulture);

		internal static Bitmap Ore706v => (Bitmap)ResourceManager.GetObject("Ore706v", resourceCulture);

		internal static Bitmap Ore707 => (Bitmap)ResourceManager.GetObject("Ore707", resourceCulture);

		internal static Bitmap Ore707v => (Bitmap)ResourceManager.GetObject("Ore707v", resourceCulture);

		internal static Bitmap Ore708 => (Bitmap)ResourceManager.GetObject("Ore708", resourceCulture);

		internal static Bitmap Ore708v => (Bitmap)ResourceManager.GetObject("Ore708v", resourceCulture);

		internal static Bitmap Ore709 => (Bitmap)ResourceManager.GetObject("Ore709", resourceCulture);

		internal static Bitmap Ore709v => (Bitmap)ResourceManager.GetObject("Ore709v", resourceCulture);

		internal static Bitmap Ore710 => (Bitmap)ResourceManager.GetObject("Ore710", resourceCulture);

		internal static Bitmap Ore710v => (Bitmap)ResourceManager.GetObject("Ore710v", resourceCulture);

		internal static Bitmap Ore711 => (Bitmap)ResourceManager.GetObject("Ore711", resourceCulture);

		internal static Bitmap Ore711v => (Bitmap)ResourceManager.GetObject("Ore711v", resourceCulture);

		internal static Bitmap Ore712 => (Bitmap)ResourceManager.GetObject("Ore712", resourceCulture);

		internal static Bitmap Ore712v => (Bitmap)ResourceManager.GetObject("Ore712v", resourceCulture);

		internal static Bitmap Ore713 => (Bitmap)ResourceManager.GetObject("Ore713", resourceCulture);

		internal static Bitmap Ore713v => (Bitmap)ResourceManager.GetObject("Ore713v", resourceCulture);

		internal static Bitmap Ore714 => (Bitmap)ResourceManager.GetObject("Ore714", resourceCulture);

		internal static Bitmap Ore714v => (Bitmap)ResourceManager.GetObject("Ore714v", resourceCulture);

		internal static Bitmap Ore815 => (Bitmap)ResourceManager.GetObject("Ore815", resourceCulture);

		internal static Bitmap Ore815v => (Bitmap)ResourceManager.GetObject("Ore815v", resourceCulture);

		internal static Bitmap Ore816 => (Bitmap)ResourceManager.GetObject("Ore816", resourceCulture);

		internal static Bitmap Ore816v => (Bitmap)ResourceManager.GetObject("Ore816v", resourceCulture);

		internal static Bitmap Ore915 => (Bitmap)ResourceManager.GetObject("Ore915", resourceCulture);

		internal static Bitmap Ore915v => (Bitmap)ResourceManager.GetObject("Ore915v", resourceCulture);
	}
}
