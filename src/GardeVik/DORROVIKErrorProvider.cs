namespace GardeVik
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Collections.Generic;

	using log4net;

	/**
	* implementiert einen IExtenderProvider
	* der das Markieren eines Eingabefeldes im Fehlerfall
	* ermöglicht. Zusätzlich kann in einem Tooltip eine Fehlermeldung
	* angezeigt werden.
	*/
	// - A value of true causes the component to be displayed in the toolbox.
	// - A value of false causes the component not to be displayed in the toolbox.
	[ToolboxItem(true)]

	// - A value of true causes visual representation of extended control to be
	//   displayed on the design surface at design time.
	// - A value of false causes no visual representation to be displayed on
	//   the design surface at design time.
	[DesignTimeVisible(true)]
	[ToolboxBitmap(typeof(System.Windows.Forms.ErrorProvider))]
	public sealed class MSRErrorProvider : System.ComponentModel.Component
										   , IExtenderProvider
	{
		// Private structure to store original control state and details
		// of blinking behaviour. We intentionally make this a structure
		// as we don't want the hassle of exception dispositions while
		// simply storing data
		private struct BlinkControlDetails
		{
			public readonly Color OriginalForeColor;
			public readonly Color BlinkForeColor;
			public readonly Color SettleForeColor;
			public string ErrorString;
			public int BlinkCount;

			public BlinkControlDetails(string errorString, Color originalForeColor, Color blinkForeColor,
				Color settleForeColor, int blinkCount)
			{
				ErrorString = errorString;
				OriginalForeColor = originalForeColor;
				BlinkForeColor = blinkForeColor;
				SettleForeColor = settleForeColor;
				BlinkCount = blinkCount;
			}
		};


		private string mErrorText; // last error string set by call to SetError.
		private readonly Dictionary<Control, BlinkControlDetails> mOriginalControlColors =
											new Dictionary<Control, BlinkControlDetails>();

		private readonly int mBlinkCount = 3;

		/// <summary>
		/// error indication blink interval time in milliseconds.
		/// </summary>
		private readonly int mBlinkInterval = 300; // milliseconds
		private readonly Color mDefaultBlinkColor = Color.Red;
		private readonly Color mDefaultSettleColor = Color.Red;
		private readonly Timer mTimer = new Timer();
		private readonly ToolTip mToolTip = new ToolTip();

		// create a new instance of the MSRErrorProvider and register it with the given container.
		// The blink timer and the error tool tip are set up here.
		public MSRErrorProvider(System.ComponentModel.IContainer container)
		{
			// container.Add (this) is required to support the wizards sophisticated/bizarre
			// default control/form layout habits
			container.Add(this);
			mTimer.Interval = mBlinkInterval;
			mTimer.Tick += this.OnTimerTick;

			// set the behaviour of the associated error tool tip (GUI pop-up)
			mToolTip.ShowAlways = true;
			// ShowAlways shows the message even when the form is inactive, and zero delays show it
			// as soon as the pointer hovers.
			mToolTip.InitialDelay = 0;
			mToolTip.ReshowDelay = 0;
		}

		/// <summary>The form or control whose children show the errors (set in the designer).</summary>
		public ContainerControl ContainerControl { get; set; }

		// IExtender provider interface
		public bool CanExtend(object extendee)
		{
			// Any Control can be extended.
			return extendee is Control;
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The timer and tooltip are created by this component, so it disposes them.
				mTimer.Dispose();
				mToolTip.Dispose();
			}

			base.Dispose(disposing);
		}

		private void OnTimerTick(object myObject, EventArgs myEventArgs)
		{
			var bBlinksLeft = false;

			// Link through our dictionary of affected controls
			foreach (var aControl in new List<Control>(mOriginalControlColors.Keys))
			{
				var aControlDetails = mOriginalControlColors[aControl];
				var MnemonicControl = aControl as IMnemonicControl;
				if (MnemonicControl.MnemonicControl != null)
				{
					if (aControlDetails.BlinkCount >= 1)
					{
						// Check/toggle blink
						if (MnemonicControl.MnemonicControl.ForeColor == aControlDetails.OriginalForeColor)
						{
							MnemonicControl.MnemonicControl.ForeColor = aControlDetails.BlinkForeColor;
						}
						else if (MnemonicControl.MnemonicControl.ForeColor == aControlDetails.BlinkForeColor)
						{
							MnemonicControl.MnemonicControl.ForeColor = aControlDetails.OriginalForeColor;
						}

						aControlDetails.BlinkCount -= 1;
						bBlinksLeft = true; // more to come on next tick
					}
					else if (aControlDetails.BlinkCount == 0)
					{
						// Last blink. Restore original if required
						MnemonicControl.MnemonicControl.ForeColor = aControlDetails.SettleForeColor;
						// At -1 the control is skipped. Once every entry is at -1 no tick sets
						// bBlinksLeft, and the timer stops.
						aControlDetails.BlinkCount -= 1; // gets us out the loop next timer tick
						bBlinksLeft = true; // more to come on next tick
					}
					else
					{
						continue;
					}

					// BlinkControlDetails is a struct, so aControlDetails is a copy. Without this
					// write-back the decremented count is lost and the label keeps blinking.
					mOriginalControlColors[aControl] = aControlDetails;
					MnemonicControl.MnemonicControl.Invalidate(); // For our control on the form
				}
			}

			if (!bBlinksLeft)
			{
				mTimer.Enabled = false;
			}
		}

		public string GetError(IMnemonicControl control)
		{
			var aControl = control as Control;
			BlinkControlDetails aControlDetails;
			return aControl != null && mOriginalControlColors.TryGetValue(aControl, out aControlDetails)
				? aControlDetails.ErrorString : string.Empty;
		}

		public void SetError(IMnemonicControl control, string value)
		{
			SetError(control, value, mDefaultBlinkColor, mBlinkCount, mDefaultSettleColor, App.Properties.Resources.exclamation);
		}

		public void SetError(IMnemonicControl control, string value, Image errorImage)
		{
			SetError(control, value, mDefaultBlinkColor, mBlinkCount, mDefaultSettleColor, errorImage);
		}

		/// <summary>
		/// Returns enough spaces for the label text to clear the error image in the label's font.
		/// For example, a 16 px image plus the caller's 4 px margin gives 20, and spaces are added
		/// one at a time until the measured width reaches 20. A width of 0 returns no padding.
		/// </summary>
		private static string calculateSpacesForImageLength(int imgWidth, IMnemonicControl cntrl)
		{
			if (imgWidth == 0) return string.Empty;

			Size s = new Size();
			string sRet = string.Empty;
			while (s.Width < imgWidth)
			{
				sRet += " ";
				// measured before a mark, less the mark: Mono leaves trailing spaces out of a measure
				s = TextRenderer.MeasureText(sRet + "|", cntrl.MnemonicControl.Font) - TextRenderer.MeasureText("|", cntrl.MnemonicControl.Font);
			}

			return sRet;
		}

		public void SetError(IMnemonicControl mnemonicControl, string value, Color blinkColor, int blinkCount, Color settleColor, Image errorImage)
		{
			var control = mnemonicControl as Control;

			// A null message counts as empty and clears the error.
			mErrorText = value == null ? string.Empty : value;
			if (mErrorText.Length == 0)
			{
				// clear the style information previously set for this control
				if (mOriginalControlColors.ContainsKey(control))
				{
					// Restore the colour before removing the entry, since the entry holds the only
					// copy of the pre-error colour.
					mnemonicControl.MnemonicControl.ForeColor = mOriginalControlColors[control].OriginalForeColor;
					mOriginalControlColors.Remove(control);
				}

				if (mnemonicControl.MnemonicControl != null)
				{
					// delete last error image
					mnemonicControl.MnemonicControl.Text = mnemonicControl.MnemonicControl.Text.TrimStart();
					mnemonicControl.MnemonicControl.Image = null; 
					mToolTip.SetToolTip(mnemonicControl.MnemonicControl, null);
					mnemonicControl.MnemonicControl.Invalidate(); // For our control on the form
				}
			}
			else
			{
				// Details are stored only on the first SetError for a control. A later call keeps
				// the colour saved before the first error, so clearing still restores that colour,
				// but it neither restarts the blink count nor changes the tooltip text.
				if (!mOriginalControlColors.ContainsKey(control))
				{
					if (mnemonicControl.MnemonicControl != null)
					{
						// if no error style information for this control was previously stored, create it now
						var aControlDetails = new BlinkControlDetails(value, mnemonicControl.MnemonicControl.ForeColor, blinkColor, settleColor, blinkCount * 2 - 1);
						mToolTip.SetToolTip(mnemonicControl.MnemonicControl, value);
						mOriginalControlColors.Add(control, aControlDetails);
					}
				}

				if (mnemonicControl.MnemonicControl != null)
				{
					mnemonicControl.MnemonicControl.ForeColor = blinkColor;
					mnemonicControl.MnemonicControl.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
					mnemonicControl.MnemonicControl.Image = errorImage; // load error image (! before calulation error image size!)
					mnemonicControl.MnemonicControl.Padding = new System.Windows.Forms.Padding(0, 0, 0, 2); // Left, Top, Right, Bottom
					var sErrImgSpaceText = calculateSpacesForImageLength(errorImage == null ? 0 : errorImage.Width + 4, mnemonicControl);
					// The StartsWith check keeps a repeated SetError from prepending the padding a
					// second time.
					if (!mnemonicControl.MnemonicControl.Text.StartsWith(sErrImgSpaceText))
						mnemonicControl.MnemonicControl.Text = sErrImgSpaceText + mnemonicControl.MnemonicControl.Text;

					mnemonicControl.MnemonicControl.Invalidate(); // For our control on the form
				}

				// One timer serves all controls. A new error while it runs simply joins the
				// current tick cycle.
				if (!mTimer.Enabled)
				{
					mTimer.Enabled = true;
				}
			}
		}

		public void Clear()
		{
			// First reset the color of all outstanding controls
			foreach (var aControl in mOriginalControlColors.Keys)
			{
				var MnemonicControl = aControl as IMnemonicControl;
				if (MnemonicControl.MnemonicControl != null)
				{
					var aControlDetails = mOriginalControlColors[aControl];
					MnemonicControl.MnemonicControl.ForeColor = aControlDetails.OriginalForeColor;
					MnemonicControl.MnemonicControl.Text = MnemonicControl.MnemonicControl.Text.TrimStart();
					MnemonicControl.MnemonicControl.Image = null;
				}
			}

			// Finally clear our tool tips and dictionary of original colors
			mToolTip.RemoveAll();
			// The timer is not stopped here. Its next tick finds no entries and disables itself.
			mOriginalControlColors.Clear();
		}
	}
}
