/*
 * Holds a small icon as PNG bytes for storage and exposes it as a System.Drawing.Icon. Every way
 * of supplying an image (file path, Icon or raw bytes) ends in the IconBytes setter. That setter
 * copies the bytes, rebuilds the cached Icon through CreateIcon, and derives the image key from a
 * hash of the bytes when no key is set yet. Reads go the other way: Icon is decoded lazily from
 * the bytes, and IconBytes is serialised lazily from the cached Icon when no bytes are stored.
 * Failures while converting images are logged or swallowed rather than thrown.
 */
using GALDALOR.NMCP.Common.Logger;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using GALDALOR.NMCP.WorkflowManager.Models;

namespace GALDALOR.NMCP.WorkflowManager.EntityFramework
{
    public class IconEntity : IIconLibraryItem, ILoggable
    {
        /// <summary>
        /// Cache of the decoded icon, rebuilt by CreateIcon each time bytes are set; if decoding
        /// fails, the previous value stays.
        /// </summary>
        private Icon _icon = null;
        /// <summary>
        /// Images are reduced to 16 by 16 pixels in two places: thumbnails when storing, and the
        /// copies that Icon hands out.
        /// </summary>
        private const int IconHeight = 16;
        private const int IconWidth = 16;
        [NotMapped]
        private ILogger log = new Logger();
        public IconEntity()
        {
            OID = Guid.NewGuid();
        }

        public IconEntity(Guid oid)
        {
            OID = oid;
        }

        public IconEntity(string filePath)
            : this()
        {
            ReplaceIcon(filePath);
        }

        public IconEntity(Icon icon, string imageKey)
            : this()
        {
            ReplaceIcon(icon);
            // This is set after ReplaceIcon, which fills an empty key with a hash of the bytes, so
            // the caller's key replaces that hash. A null key is stored as null here and becomes
            // the hash on the next ImageKey read.
            this.imageKey = imageKey;
        }

        public IconEntity(byte[] buffer)
            : this()
        {
            // A null or empty buffer leaves the entity without image data, so both Icon and
            // IconBytes return null.
            if (buffer != null && buffer.Length > 0)
            {
                IconBytes = buffer;
            }
        }
        public IconEntity(Icon icon) : this() { ReplaceIcon(icon); }
        [Key]
        public Guid OID { get; set; }
        public string FileName { get; set; }
        public string AdditionalData { get ; set ; }
        [Column]
        private byte[] iconBytes { get; set; }
        [Column]
        private string imageKey { get; set; }
        [NotMapped]
        public Icon Icon
        {
            get
            {
                if (_icon == null)
                {
                    if (iconBytes == null)
                        return null;
                    CreateIcon();
                }
                if (_icon == null)
                    return null;
                // Each read returns a new 16x16 Icon made from the cache, so callers can dispose
                // their copy without touching the cached instance.
                return new Icon(_icon, IconHeight, IconWidth);
            }
        }
        [NotMapped]
        public byte[] IconBytes
        {
            get
            {
                if (iconBytes != null && iconBytes.Length > 0)
                    return iconBytes;
                if (_icon == null)
                    return null;
                // An icon with no stored bytes is serialised once, and the result is kept so later
                // reads and persistence see the same bytes.
                iconBytes = Utility.GetIconBytes(_icon);
                return iconBytes;
            }
            set
            {
                // The incoming array is copied, so later changes to the caller's buffer do not
                // alter the stored image.
                iconBytes = new byte[value.Length];
                Array.Copy(value, iconBytes, value.Length);
                CreateIcon();
                // An existing key is kept and only an empty key is replaced by the hash, so an
                // explicitly set key survives a change of bytes.
                if (string.IsNullOrEmpty(imageKey) == true)
                {
                    imageKey = Utility.Hash(iconBytes);
                }
            }
        }

        [NotMapped]
		public string ImageKey
		{
			get
			{
				if (string.IsNullOrEmpty(imageKey) == true)
				{
					// replace string key with hash of bytes
					imageKey = Utility.Hash(IconBytes);
				}
				return imageKey;
			}
			set
			{
				// Null is ignored, but an empty string is stored and then replaced by the hash on
				// the next read.
				if (value != null)
				{
					imageKey = value;
				}
			}
		}
        public void ReplaceIcon(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) == false && File.Exists(filePath) == true)
            {
                try
				{
					// Any image file that GDI+ can load is scaled to a 16x16 PNG thumbnail. If
					// thumbnailing throws, the full-size image is stored as PNG instead. A missing
					// or unreadable file leaves the current icon unchanged.
					Bitmap bitmap = new Bitmap(filePath);
					using (MemoryStream stream = new MemoryStream())
					{
						try
						{
							bitmap.GetThumbnailImage(IconWidth, IconHeight, null, IntPtr.Zero).Save(stream, System.Drawing.Imaging.ImageFormat.Png);
							ReplaceIcon(stream.ToArray());
						}
						catch
						{
							bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
							ReplaceIcon(stream.ToArray());
						}
					}
				}
                catch 
				{
					// Doesn't matter
				}
            }
        }
        public void ReplaceIcon(byte[] buffer)
        {
            // Null or empty input leaves the current image in place.
            if (buffer != null && buffer.Length > 0)
            {
                IconBytes = buffer;
            }
        }
        public void ReplaceIcon(Icon newIcon)
        {
            // Passing the cached instance again does nothing, so the icon is never re-encoded from
            // itself.
            if (newIcon == null || ReferenceEquals(_icon, newIcon) == true)
            {
                return;
            }
            try
			{
				// The icon is converted the same way as a file, to a 16x16 PNG thumbnail with the
				// full bitmap as fallback, but here errors are logged.
				Bitmap bitmap = newIcon.ToBitmap();
				using (MemoryStream stream = new MemoryStream())
				{
					try
					{
						bitmap.GetThumbnailImage(IconWidth, IconHeight, null, IntPtr.Zero).Save(stream, System.Drawing.Imaging.ImageFormat.Png);
						ReplaceIcon(stream.ToArray());
					}
					catch
					{
						bitmap.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
						ReplaceIcon(stream.ToArray());
					}
				}
			}
			catch (Exception e)
			{
				log.Error(typeof(IconEntity), "Failed to replace Icon.", e);
			}
        }

        public string ToLog()
        {
            int size = IconBytes == null ? 0 : IconBytes.Length;
            return string.Format("IconEntity: OID={0}, FileName={1}, ImageKey={2}, Size={3}", OID, FileName, ImageKey, size);
        }

        public string ToShortLog()
        {
            return ToLog();
        }

        internal void CopyFrom(IconEntity iconEntity)
        {
            FileName = iconEntity.FileName;
            // Bytes are copied before the key. The source's key, read through its ImageKey getter
            // (which hashes when empty), therefore overwrites whatever key this entity had.
            IconBytes = iconEntity.IconBytes;
            ImageKey = iconEntity.ImageKey;
        }
        private void CreateIcon()
        {
            if (iconBytes == null || iconBytes.Length == 0) { return; }

            try
            {
                // The bytes are decoded to a bitmap and turned into a native icon handle. The Icon
                // made from that handle is cloned, so the handle can be released with DestroyIcon
                // in the finally block while the cached icon stays valid.
                var bitmap = (Bitmap)System.Drawing.Bitmap.FromStream(new MemoryStream(iconBytes));
                IntPtr hIcon = bitmap.GetHicon();
                try
                {
                    using (var handleIcon = System.Drawing.Icon.FromHandle(hIcon))
                    {
                        _icon = (Icon)handleIcon.Clone();
                    }
                }
                finally
                {
                    DestroyIcon(hIcon);
                }
            }
            catch (Exception ex)
            {
                log.Error(typeof(IconEntity), "Cannot create icon", ex);
            }
        }

        /// <summary>
        /// Releases the native handle returned by Bitmap.GetHicon, which the Icon created with
        /// Icon.FromHandle does not free.
        /// </summary>
        [DllImport("user32.dll", SetLastError = true)]
        private static extern bool DestroyIcon(IntPtr hIcon);

    }
}
