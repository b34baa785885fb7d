/*
 * Pairs a numeric stepper with a horizontal slider so that either one can set a single decimal
 * value and the other follows. Each property writes to both controls, and each control's change
 * handler copies its value into the other. The shared processEvents flag stops that copying until
 * the panel has loaded, and it suppresses the echo event while one control updates the other.
 */
using System;
using Eto.Drawing;
using Eto.Forms;

namespace BrameVel.EtoFormGui.Controls
{
	public class NumericPicker : Panel
	{
		NumericStepper nud;
		Slider trackBar;
		/// <summary>
		/// Starts false so value changes made while setting up, before OnLoad, are not copied
		/// between the two controls.
		/// </summary>
		bool processEvents = false;

		public NumericPicker()
		{
			InitializeComponent();

			nud.ValueChanged += nud_ValueChanged;
			trackBar.ValueChanged += trackBar_ValueChanged;
		}

		#region Overrides
		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad( e );
			processEvents = true;
		}
		#endregion
		#region Designer Stuff
		private void InitializeComponent()
		{
			var layout = new StackLayout
			{
				Orientation = Orientation.Horizontal,
				Items =
				{
					{ nud = new NumericStepper { Width = 85 } },
					new StackLayoutItem(trackBar = new Slider(), true)
				},
				Spacing = 5
			};
			Content = layout;

		}
		#endregion

		#region Properties
		public decimal Value
		{
			get
			{
				return (decimal)nud.Value;
			}
			set
			{
				// Both controls are set directly here, so no handler needs to run. The slider is
				// integer-only, so 3.7 puts the stepper at 3.7 and the slider at 3.
				nud.Value = (double)value;
				trackBar.Value = (int)value;
			}
		}

		public decimal Minimum
		{
			get
			{
				return (decimal)nud.MinValue;
			}
			set
			{
				nud.MinValue = (double)value;
				trackBar.MinValue = (int)value;
			}
		}

		public decimal Maximum
		{
			get
			{
				return (decimal)nud.MaxValue;
			}
			set
			{
				nud.MaxValue = (double)value;
				trackBar.MaxValue = (int)value;
			}
		}

		public decimal Increment
		{
			get
			{
				return (decimal)nud.Increment;
			}
			set
			{
				nud.Increment = (double)value;
				// The stepper's step size becomes the slider's tick spacing, truncated the same
				// way: an increment of 0.5 gives a tick frequency of 0.
				trackBar.TickFrequency = (int)value;
			}
		}

		public int DecimalPlaces
		{
			get
			{
				return nud.DecimalPlaces;
			}
			set
			{
				nud.DecimalPlaces = value;
			}
		}

		public int MaximumDecimalPlaces
		{
			get
			{
				return nud.MaximumDecimalPlaces;
			}
			set
			{
				nud.MaximumDecimalPlaces = value;
			}
		}

		public Color SliderBackColor
		{
			get
			{
				return trackBar.BackgroundColor;
			}
			set
			{
				trackBar.BackgroundColor = value;
			}
		}

		#endregion
		#region Events

		void nud_ValueChanged( object sender, EventArgs e )
		{
			if ( !processEvents ) return;
			// Clearing the flag before the copy makes the slider's own ValueChanged return at
			// once, instead of writing the truncated integer back into the stepper.
			processEvents = false;
			trackBar.Value = (int)nud.Value;
			processEvents = true;
		}

		void trackBar_ValueChanged( object sender, EventArgs e )
		{
			if ( !processEvents ) return;
			processEvents = false;
			// Copying from the slider always gives the stepper a whole number.
			nud.Value = trackBar.Value;
			processEvents = true;
		}
		#endregion
	}
}
