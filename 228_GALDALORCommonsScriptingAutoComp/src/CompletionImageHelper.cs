/*
 * Picks the icon for a completion item type and loads each icon only once from the resources of
 * the controls assembly. The public overload maps the type to an image name, and the private one
 * returns the cached image, loading it on the first request.
 */
namespace GALDALOR.Commons.Scripting.AutoCompletion.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Windows.Media;
	using System.Windows.Media.Imaging;

	public static class CompletionImageHelper
	{
		/// <summary>
		/// Keyed by image name, so each icon is loaded once.
		/// </summary>
		private static readonly Dictionary<string, ImageSource> ImageCache = new Dictionary<string, ImageSource>();

		public static ImageSource GetImage(CompletionItemType completionItemType)
		{
			ImageSource image = null;
			switch (completionItemType)
			{
				case CompletionItemType.Namespace:
					image = GetImage("NameSpace");
					break;
				case CompletionItemType.Type:
					image = GetImage("Class");
					break;
				case CompletionItemType.Property:
					image = GetImage("Property");
					break;
				case CompletionItemType.Field:
					image = GetImage("Field");
					break;
				case CompletionItemType.Method:
					image = GetImage("Method");
					break;
				case CompletionItemType.Constructor:
					image = GetImage("Constructor");
					break;
				// Keywords get no icon, so their entries carry a null image; any type not listed
				// here throws.
				case CompletionItemType.Keyword:
					break;
				default:
					throw new ArgumentException("The CompletionItemType value is not supported");
			}

			return image;
		}

		private static ImageSource GetImage(string imageName)
		{
			// Loads only on the first request for a name; later calls with that name return the
			// same instance.
			if (!ImageCache.ContainsKey(imageName))
			{
				ImageCache.Add(imageName, LoadBitmapImage(imageName));
			}

			return ImageCache[imageName];
		}

		private static BitmapImage LoadBitmapImage(string imageName)
		{
			// Builds a pack URI to the PNG of that name in the Images folder of the controls
			// assembly.
			var bitmapImage = new BitmapImage(new Uri("pack://application:,,,/GALDALOR.Commons.Scripting.AutoCompletion.Controls;component/Images/" + imageName + ".png"));

			// Freezing the image is necessary to allow
			// the background thread to safely receive this object
			bitmapImage.Freeze();

			return bitmapImage;
		}
	}
}
