namespace GALDALOR.Sesam.Commons.Presentation.Controls
{
  using System;
  using System.Windows;
  using System.Windows.Media;
  using System.Windows.Media.Imaging;

  /// <summary>
  /// A BitmapSource that wraps another one: size, resolution and palette come from the wrapped
  /// source, and derived classes rewrite the pixels in <see cref="CopyPixelsCore"/>.
  /// </summary>
  public abstract class ChainedBitmap : BitmapSource
  {
    public static readonly DependencyProperty SourceProperty =
      DependencyProperty.Register("Source", typeof(BitmapSource), typeof(ChainedBitmap), new PropertyMetadata(null));

    public BitmapSource Source
    {
      get { return (BitmapSource)GetValue(SourceProperty); }
      set { SetValue(SourceProperty, value); }
    }

    public override PixelFormat Format
    {
      get { return Source != null ? Source.Format : PixelFormats.Default; }
    }

    public override BitmapPalette Palette
    {
      get { return Source != null ? Source.Palette : null; }
    }

    public override int PixelWidth
    {
      get { return Source != null ? Source.PixelWidth : 0; }
    }

    public override int PixelHeight
    {
      get { return Source != null ? Source.PixelHeight : 0; }
    }

    public override double DpiX
    {
      get { return Source != null ? Source.DpiX : 96; }
    }

    public override double DpiY
    {
      get { return Source != null ? Source.DpiY : 96; }
    }

    public override void CopyPixels(Int32Rect sourceRect, IntPtr buffer, int bufferSize, int stride)
    {
      // An empty rectangle stands for the whole bitmap.
      if (sourceRect.IsEmpty || (sourceRect.Width == 0 && sourceRect.Height == 0))
      {
        sourceRect = new Int32Rect(0, 0, PixelWidth, PixelHeight);
      }

      CopyPixelsCore(sourceRect, stride, bufferSize, buffer);
    }

    /// <summary>
    /// Copies the wrapped source's pixels, converted to this bitmap's <see cref="Format"/>.
    /// </summary>
    protected virtual void CopyPixelsCore(Int32Rect sourceRect, int stride, int bufferSize, IntPtr buffer)
    {
      BitmapSource source = Source;
      if (source == null)
      {
        return;
      }

      if (source.Format != Format)
      {
        source = new FormatConvertedBitmap(source, Format, null, 0);
      }

      source.CopyPixels(sourceRect, buffer, bufferSize, stride);
    }

    protected override Freezable CreateInstanceCore()
    {
      return (Freezable)Activator.CreateInstance(GetType());
    }
  }
}
