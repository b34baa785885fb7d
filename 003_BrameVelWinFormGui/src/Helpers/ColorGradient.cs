using System;

namespace BrameVel.WinFormGui.Helpers
{
	public class ColorGradient
	{
        /// <summary>
        /// Create an object able to generate colors in a gradient based on
        /// values
        /// </summary>
        /// <param name="min">The lower bound of the value range. All values
        /// above this value will be normalized</param>
        /// <param name="max">The upper bound of the value range. All values
        /// lower than this value will be normalized</param>
        /// <param name="minColor">The color that is indicative of low
        /// values</param>
        /// <param name="maxColor">The color that is indicative of high
        /// values</param>
		public ColorGradient(double min, double max, FennodexColor minColor, FennodexColor maxColor)
		{
			this.min = min;
			this.max = max;
			this.minColor = minColor;
			this.maxColor = maxColor;

			// Despite its name, step holds the full span max - min. When min equals max, the
			// divisions below give infinity or NaN.
			this.step = max - min;

			this.rStep = Math.Abs((this.maxColor.R - this.minColor.R) / step);
			this.gStep = Math.Abs((this.maxColor.G - this.minColor.G) / step);
			this.bStep = Math.Abs((this.maxColor.B - this.minColor.B) / step);

            this.rMin = Math.Min(this.minColor.R, this.maxColor.R);
            this.gMin = Math.Min(this.minColor.G, this.maxColor.G);
            this.bMin = Math.Min(this.minColor.B, this.maxColor.B);
		}

        /// <summary>
        /// Retrieves a color from the gradient that maps to the supplied 
        /// value.
        /// </summary>
        /// <param name="val">The value by which to choose the color</param>
        /// <returns>Color associated to the supplied value</returns>
		public FennodexColor GetColor(double val)
		{
            if (val < min)
            {
                val = min;
            }
            if (val > max)
            {
                val = max;
            }

            // When min equals max, range is 0 and the division gives NaN. Casting NaN to int is
            // unspecified in C#, so the clamp below may not catch it.
            double range = (max - min);
            double current = val - min;
            int adjVal = (int)Math.Round(100 * current / range, 0);

            if (adjVal < 0) adjVal = 0;
            else if (adjVal > 100) adjVal = 100;

            // A red minimum reverses the scale, so low values map to the red end instead of the
            // blue one.
            if (minColor == FennodexColor.Red)
            {
                adjVal = 100 - adjVal;
            }
            
            // The sqrt of sin and cos keeps the midpoint bright. For adjVal 50 both channels are
            // about 255 × 0.84 = 214, and for adjVal 0 the first channel is 0 and the second is
            // 255.
            int r = (int)(255 * Math.Sqrt(Math.Sin(adjVal * Math.PI / 200)));
            int b = (int)(255 * Math.Sqrt(Math.Cos(adjVal * Math.PI / 200)));
            int g = 0;

            // The arguments are passed in the order r, b, g, 255; the meaning of each position
            // depends on FennodexColor.FromArgb.
            return FennodexColor.FromArgb(r, b, g, 255);
		}

        /// <summary>
        /// The lower bound of the value range. All values
        /// above this value will be normalized
        /// </summary>
        double min;

        /// <summary>
        /// The upper bound of the value range. All values
        /// lower than this value will be normalized
        /// </summary>
        double max;

        /// <summary>
        /// The color that is indicative of low
        /// values
        /// </summary>
        FennodexColor minColor;

        /// <summary>
        /// The color that is indicative of high
        /// values
        /// </summary>
        FennodexColor maxColor;

        double step;
        double rStep;
        double gStep;
        double bStep;

        double rMin;
        double gMin;
        double bMin;
	}
}
