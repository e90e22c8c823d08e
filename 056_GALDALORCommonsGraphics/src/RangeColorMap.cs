/*
 * Maps numbers in a range onto texture coordinates of a palette and builds the matching material.
 * Minimum, Maximum and Step start as NaN, which makes Initialize take them from the data, and
 * Initialize has to run before Transform. Optional border colors take the strips below 0.03 and
 * above 0.97. GetMaterial and Transform both read them, so set them before calling either.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GALDALOR.Commons.Graphics
{
    public class RangeColorMap : IColorMap
    {
        private double offset;
        private double scale;

        public RangeColorMap(IEnumerable<Color> colors, bool isGradient = true)
        {
            this.Colors = colors.ToList();
            this.IsGradient = isGradient;
            this.Minimum = double.NaN;
            this.Maximum = double.NaN;
            this.Step = double.NaN;
        }

        public Color? AboveMaximumColor { get; set; }

        public double ActualMaximum { get; private set; }

        public double ActualMinimum { get; private set; }

        public double ActualStep { get; private set; }

        public Color? BelowMinimumColor { get; set; }

        public IList<Color> Colors { get; private set; }

        public bool IsGradient { get; private set; }

        public double Maximum { get; set; }

        public double Minimum { get; set; }

        private const double MinBorderTexcoord = 0.03;

        private const double MaxBorderTexcoord = 0.97;
        public double MinimumTextureCoordinate
        {
            get
            {
                return this.BelowMinimumColor.HasValue ? MinBorderTexcoord : 0;
            }
        }

        public double MaximumTextureCoordinate
        {
            get
            {
                return this.AboveMaximumColor.HasValue ? MaxBorderTexcoord : 1;
            }
        }

        public double Step { get; set; }

        public Material GetMaterial(IGraphicsFactory factory)
        {
            var material = new ContourMaterial(factory) { IsGradient = IsGradient };

            var colors = new Dictionary<double, Color>();

            double minTexCoord = this.MinimumTextureCoordinate;
            double maxTexCoord = this.MaximumTextureCoordinate;

            // The tiny gap gives the border color and the palette's end color separate keys, so
            // the change between them is sharp instead of a blend.
            var delta = 1e-8;

            if (BelowMinimumColor.HasValue)
            {
                colors.Add(0, BelowMinimumColor.Value);
                colors.Add(minTexCoord - delta, BelowMinimumColor.Value);
            }

            int count = this.Colors.Count;
            for (int i = 0; i < count; i++)
            {
                // Palette entries are spread evenly: three colors with both borders set sit at
                // 0.03, 0.5 and 0.97.
                colors.Add(minTexCoord + (maxTexCoord - minTexCoord) * i / (count - 1), this.Colors[i]);
            }

            if (AboveMaximumColor.HasValue)
            {
                colors.Add(maxTexCoord + delta, AboveMaximumColor.Value);
                colors.Add(1, AboveMaximumColor.Value);
            }

            material.Colors = colors;

            return material;
        }

        public void Initialize(IList<double> values)
        {
            if (values == null)
            {
                throw new ArgumentNullException("values");
            }

            // NaNs are ignored; if nothing is left, DefaultIfEmpty lets Min and Max return NaN
            // instead of throwing on an empty sequence.
            var v = values.Where(value => !double.IsNaN(value)).DefaultIfEmpty(double.NaN);

            this.ActualMinimum = double.IsNaN(this.Minimum) ? v.Min() : this.Minimum;
            this.ActualMaximum = double.IsNaN(this.Maximum) ? v.Max() : this.Maximum;
            this.ActualStep = double.IsNaN(this.Step) ? CalculateStep() : this.Step;

            // Together, scale and offset turn a value into its 0 to 1 fraction of the range for
            // Transform.
            this.scale = 1.0 / (this.ActualMaximum - this.ActualMinimum);
            this.offset = this.ActualMinimum;
        }

        private double CalculateStep()
        {
            var range = this.ActualMaximum - this.ActualMinimum;
            // Largest power of ten not above an eighth of the range: 0 to 100 gives 12.5, log10
            // about 1.1, floor 1, step 10.
            var step = Math.Pow(10, Math.Floor(Math.Log10(range / 8)));
            return step;
        }

        public double Transform(double value)
        {
            if (double.IsNaN(value))
            {
                return double.NaN;
            }

            if (value < ActualMinimum)
            {
                // Values outside the range go to the ends, which fall in the border strips when
                // those colors are set.
                return 0;
            }

            if (value > ActualMaximum)
            {
                return 1;
            }

            // The range spans the texture coordinates GetMaterial spreads the palette over.
            return MinimumTextureCoordinate + ((MaximumTextureCoordinate - MinimumTextureCoordinate) * (value - offset) * scale);
        }
    }
}
