/*
 * Shows the properties of a curve or map characteristic as pairs of caption and value labels on a
 * scrolling user control. The constructor saves each movable label's designer position in its Tag.
 * Refresh calls FillControl, which restores those positions, moves them for maps, and fills every
 * value from the assigned Characteristic. Characteristic must be set before Refresh, or nothing is
 * filled. The other properties only store and return their values here.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using NORREFEN.Ixdalin.Controls;

namespace NORREFEN.A2L.Design
{
	/// <summary>
	/// CurveDescription
	/// </summary>
  public sealed partial class CurveDescription : DescriptionControl, ICharacteristicViewer
	{
    #region Tag-Constant

    /// <summary>
    /// Passed to DetailView.SetTopPositionOfLabel for each label below the axis panel when a map is
    /// shown, because maps hide that panel.
    /// </summary>
    private const int LabelPositionOffset = -90;

    #endregion //TAG-Constant

    #region Events

    #region CompareRequired

    /// <summary>
    /// Event CompareRequired.
    /// </summary>
    public event EventHandler<CompareRequiredEventArgs> CompareRequired
		{
			// Adding or removing a handler does nothing, so handlers attached to this event are
			// never stored or called.
			add { }
			remove { }
		}

		#endregion //CompareRequired

		#endregion //Events

		#region Fields

		private int mDataSetIndex;
		/// <summary>
		/// Source of every value FillControl shows; while it or its Module is null, FillControl
		/// returns at once and the labels keep their previous texts.
		/// </summary>
		private Characteristic mCharacteristic;
		private bool mReadOnly;
		private CopyModes mCopyMode;
		private bool mFormattedValue;
		private int mFormattedValueDecimalPlaces;
		
		#endregion


		#region Properties

		#region DataSetIndex

		/// <summary>
		/// Gets and sets the DataSetIndex property for the data view.
		/// Must be -1 if not defined.
		/// </summary>
		public int DataSetIndex
		{
			get { return this.mDataSetIndex; }
			set { this.mDataSetIndex = value; }
		}

		#endregion //DataSetIndex

		#region Characteristic

		/// <summary>
		/// Gets and sets the Characteristic property for the detail view.
		/// </summary>
		public Characteristic Characteristic
		{
			get { return this.mCharacteristic; }
			set { this.mCharacteristic = value; }
		}

		#endregion //Characteristic

    #region ReadOnly

    /// <summary>
    /// Gets and sets the Reaonly Property for the Control
    /// </summary>
    public bool ReadOnly
    {
      get { return this.mReadOnly; }
      set { this.mReadOnly = value; }
    }

    #endregion //ReadOnly

    #region CopyMode

    /// <summary>
    /// Gets and sets the CopyMode property for the control.
    /// </summary>
    public CopyModes CopyMode
    {
      get { return this.mCopyMode; }
      set { this.mCopyMode = value; }
    }

    #endregion //CopyMode

    #region FormattedValue

    /// <summary>
    /// Gets and sets the Formatted Value Property for the Control
    /// </summary>
    public bool FormattedValue
    {
      get { return mFormattedValue; }
      set { mFormattedValue = value; }
    }

    #endregion //FormattedValue

    #region FormattedValueDecimalPlaces

    /// <summary>
    /// Gets and sets the FormattedValueDecimalPlaces Property for the Control
    /// </summary>
    public int FormattedValueDecimalPlaces
    {
      get { return mFormattedValueDecimalPlaces; }
      set { mFormattedValueDecimalPlaces = value; }
    }

    #endregion //FormattedValueDecimalPlaces

		#endregion //Properties


		#region Constructor

		/// <summary>
		/// Initializes a new instance of the <see cref="CurveDescription"/> class.
		/// </summary>
		public CurveDescription()
		{
			InitializeComponent();
			// Each Tag keeps the label's designer location as a boxed Point. FillControl casts
			// these Tags back to Point on every fill, so storing anything else in them breaks that
			// cast.
			this.lQuantisation.Tag = lQuantisation.Location;
			this.lQuantisationValue.Tag = lQuantisationValue.Location;
			this.lSoftLimits.Tag = lSoftLimits.Location;
			this.lSoftLimitsValue.Tag = lSoftLimitsValue.Location;
			this.lHardLimits.Tag = lHardLimits.Location;
			this.lHardLimitsValue.Tag = lHardLimitsValue.Location;
			this.lCompuMethod.Tag = lCompuMethod.Location;
			this.lCompuMethodValue.Tag = lCompuMethodValue.Location;
			this.lFormat.Tag = lFormat.Location;
			this.lFormatValue.Tag = lFormatValue.Location;
			this.lConversion.Tag = lConversion.Location;
			this.lConversionValue.Tag = lConversionValue.Location;
			this.lDataType.Tag = lDataType.Location;
			this.lDataTypeValue.Tag = lDataTypeValue.Location;
			this.lAddress.Tag = lAddress.Location;
			this.lAddressValue.Tag = lAddressValue.Location;
			this.lFunctions.Tag = this.lFunctions.Location;
			this.lFunctionsValue.Tag = this.lFunctionsValue.Location;
			this.lAnnotation.Tag = lAnnotation.Location;
			this.lAnnotationValue.Tag = lAnnotationValue.Location;
		}

	  #endregion //Constructor

		#region Refresh

		/// <summary>
		/// The labels are filled before the base repaint so the repaint shows the new texts.
		/// FillControl's result is ignored, so on an early exit the old texts stay on screen.
		/// </summary>
		public override void Refresh()
		{
			this.FillControl();
			base.Refresh();
		}

		#endregion //Refresh

		#region FillControl

		/// <summary>
		/// Returns true only when a Curve or Map was fully shown. It returns false for a missing
		/// characteristic or module, for data-invisible values, and for other characteristic types.
		/// </summary>
		private bool FillControl()
		{
			// Test, whether Control is corrupt.
			if (this.mCharacteristic == null || this.mCharacteristic.Module == null)
				return false;

      // Visibility is reset on every fill so a hidden state left by an earlier data-invisible
      // characteristic does not carry over to this one.
      this.SetChildControlVisibility(true);

      if (mCharacteristic.Visibility == VisibilityState.DataInvisible)
      {
        SetChildControlVisibility(false);
        this.lDescription.Visible = true;
        // The resource message receives Environment.NewLine as its format argument, and
        // lDescription is the only label left visible.
        this.lDescription.Text = String.Format(Properties.Resources.ValueInvisibleMsg, Environment.NewLine);
        return false;
      }
			
			if (mCharacteristic.CharacteristicType != CharacteristicTypes.Curve && mCharacteristic.CharacteristicType != CharacteristicTypes.Map)
				return false;

      // AutoScroll stays off while labels are moved and texts change; it is set back to true only
      // on the successful path at the end.
      this.AutoScroll = false;

			// Starting each fill from the saved designer positions means the map shift below is
			// always applied to the original layout, not to a layout moved by an earlier refresh.
			this.lQuantisation.Location = (Point)this.lQuantisation.Tag;
			this.lQuantisationValue.Location = (Point)this.lQuantisationValue.Tag;
      this.lSoftLimits.Location = (Point)this.lSoftLimits.Tag;
			this.lSoftLimitsValue.Location = (Point)this.lSoftLimitsValue.Tag;
      this.lHardLimits.Location = (Point)this.lHardLimits.Tag;
			this.lHardLimitsValue.Location = (Point)this.lHardLimitsValue.Tag;
      this.lCompuMethod.Location = (Point)this.lCompuMethod.Tag;
			this.lCompuMethodValue.Location = (Point)this.lCompuMethodValue.Tag;
      this.lFormat.Location = (Point)this.lFormat.Tag;
			this.lFormatValue.Location = (Point)this.lFormatValue.Tag;
      this.lConversion.Location = (Point)this.lConversion.Tag;
			this.lConversionValue.Location = (Point)this.lConversionValue.Tag;
      this.lDataType.Location = (Point)this.lDataType.Tag;
			this.lDataTypeValue.Location = (Point)this.lDataTypeValue.Tag;
      this.lAddress.Location = (Point)this.lAddress.Tag;
			this.lAddressValue.Location = (Point)this.lAddressValue.Tag;
			this.lFunctions.Location = (Point)this.lFunctions.Tag;
			this.lFunctionsValue.Location = (Point)this.lFunctionsValue.Tag;
      this.lAnnotation.Location = (Point)this.lAnnotation.Tag;
			this.lAnnotationValue.Location = (Point)this.lAnnotationValue.Tag;

			if(this.mCharacteristic.CharacteristicType == CharacteristicTypes.Map)
			{
				DetailView.SetTopPositionOfLabel(lQuantisation, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lQuantisationValue, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lSoftLimits, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lSoftLimitsValue, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lHardLimits, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lHardLimitsValue, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lCompuMethod, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lCompuMethodValue, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lFormat, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lFormatValue, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lConversion, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lConversionValue, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lDataType, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lDataTypeValue, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lAddress, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lAddressValue, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lFunctions, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lFunctionsValue, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lAnnotation, LabelPositionOffset);
				DetailView.SetTopPositionOfLabel(lAnnotationValue, LabelPositionOffset);
			}

			// The value count is shown only for maps and the X-axis panel only for curves.
			this.lCounter.Visible = this.lCounterValue.Visible = (this.mCharacteristic.CharacteristicType == CharacteristicTypes.Map);
			this.pAxisDescription.Visible = (mCharacteristic.CharacteristicType == CharacteristicTypes.Curve);

			this.lDescription.Text = mCharacteristic.Description;
			this.lTypeValue.Text = Globals.GetEnumDescription(mCharacteristic.CharacteristicType);
			if (mCharacteristic.Value != null)
				this.lCounterValue.Text = ((Array)this.mCharacteristic.Value).GetLength(0).ToString(System.Globalization.CultureInfo.CurrentCulture);
			else
				this.lCounterValue.Text = null;


			if (this.mCharacteristic.XAxisDescription != null)
			{
				this.lXAxisTypeValue.Text = Globals.GetEnumDescription(this.mCharacteristic.XAxisDescription.Attribute);

				// The size text is "points/maximum": 5 stored points with a maximum of 16 gives
				// "5/16", and a null point array gives "0/16". Unlisted axis types show only the
				// maximum.
				switch (this.mCharacteristic.XAxisDescription.Attribute)
				{
					// Group and rescale axes keep their points in the referenced axis points; standard and fixed axes hold their own.
					case AxisDescriptionTypes.GroupAxis:
					case AxisDescriptionTypes.RescaleAxis:
						AxisPoints axisPoints = this.mCharacteristic.XAxisDescription.GetAxisPointsReference();
						if (axisPoints.Value == null)
							this.lXAxisSizeValue.Text = "0/";
						else
							this.lXAxisSizeValue.Text = axisPoints.Value.Length.ToString(System.Globalization.CultureInfo.CurrentCulture) + "/";
						this.lXAxisSizeValue.Text += axisPoints.MaximumAxisPoints.ToString(System.Globalization.CultureInfo.CurrentCulture);
						break;
					case AxisDescriptionTypes.CurveAxis:
						// A curve axis takes both its point count and its maximum from the X axis
						// of the referenced curve characteristic.
						Characteristic curveAxis = this.mCharacteristic.XAxisDescription.GetCurveAxisReference();
						if (curveAxis.XAxisDescription.Value == null)
							this.lXAxisSizeValue.Text = "0/";
						else
							this.lXAxisSizeValue.Text = curveAxis.XAxisDescription.Value.Length.ToString(System.Globalization.CultureInfo.CurrentCulture) + "/";
						this.lXAxisSizeValue.Text += curveAxis.XAxisDescription.MaximumAxisPoints.ToString(System.Globalization.CultureInfo.CurrentCulture);
						break;
					case AxisDescriptionTypes.StandardAxis:
					case AxisDescriptionTypes.FixedAxis:
						if (this.mCharacteristic.XAxisDescription.Value == null)
							this.lXAxisSizeValue.Text = "0/";
						else
							this.lXAxisSizeValue.Text = this.mCharacteristic.XAxisDescription.Value.Length.ToString(System.Globalization.CultureInfo.CurrentCulture) + "/";
						this.lXAxisSizeValue.Text += this.mCharacteristic.XAxisDescription.MaximumAxisPoints.ToString(System.Globalization.CultureInfo.CurrentCulture);
						break;
					default:
						this.lXAxisSizeValue.Text = this.mCharacteristic.XAxisDescription.MaximumAxisPoints.ToString(System.Globalization.CultureInfo.CurrentCulture);
						break;
				}

				this.lXAxisMethodValue.Text = this.mCharacteristic.XAxisDescription.Conversion;
				this.lXAxisChannelValue.Text = this.mCharacteristic.XAxisDescription.InputQuantity;
			}

			CompuMethod rConversion = this.mCharacteristic.GetConversion();

			if (rConversion != null)
			{
	    	// A quantisation of 0.1 with unit "rpm" shows "0.1 [rpm]/inc", formatted in the
	    	// current culture. NaN leaves the label empty.
	    	double quantisation = rConversion.Quantisation;

				if(Double.IsNaN(quantisation))
				  this.lQuantisationValue.Text = null;
				else
				  this.lQuantisationValue.Text = quantisation.ToString(System.Globalization.CultureInfo.CurrentCulture) + " [" + rConversion.Unit + "]/inc";

        this.lConversionValue.Text = rConversion.ToString(mCharacteristic.Name);
			}
			else
			{
				// Without a conversion, both conversion-derived labels are cleared so no text from
				// a previous characteristic remains.
				this.lQuantisationValue.Text = null;
				this.lConversionValue.Text = null;
			}

      this.lSoftLimitsValue.Text = this.mCharacteristic.LowerLimit.ToString(System.Globalization.CultureInfo.CurrentCulture) + "..." + this.mCharacteristic.UpperLimit.ToString(System.Globalization.CultureInfo.CurrentCulture);
      double lowerLimit = 0.0;
      double upperLimit = 0.0;
      // Hard limits come from GetHardLimits(true, ...). When it returns false, the soft limits are
      // used instead, so both lines then show the same range.
      if (!this.mCharacteristic.GetHardLimits(true, ref lowerLimit, ref upperLimit))
      {
        lowerLimit = this.mCharacteristic.LowerLimit;
        upperLimit = this.mCharacteristic.UpperLimit;
      }
      this.lHardLimitsValue.Text = lowerLimit.ToString(System.Globalization.CultureInfo.CurrentCulture) + "..." + upperLimit.ToString(System.Globalization.CultureInfo.CurrentCulture);
      this.lCompuMethodValue.Text = this.mCharacteristic.Conversion;
      this.lFormatValue.Text = this.mCharacteristic.GetFormat();
      // Eight upper-case hex digits with leading zeros, so an address of 0x1A2B shows
      // "0x00001A2B".
      this.lAddressValue.Text = "0x" + this.mCharacteristic.Address.ToString("X8", System.Globalization.CultureInfo.CurrentCulture);

		  var theRecordLayout = this.mCharacteristic.GetDeposit();

			// The data type comes from the record layout's function values and is blank when
			// either is missing.
			if (theRecordLayout != null && theRecordLayout.FunctionValues != null)
				this.lDataTypeValue.Text = theRecordLayout.FunctionValues.DataType.ToString();
			else
				this.lDataTypeValue.Text = null;

			// Keys are joined with ", ". For keys F1 and F2 the text "F1, F2, " becomes "F1, F2,"
			// after Trim and then "F1, F2" after TrimEnd(',').
			string functions = string.Empty;
			foreach (var function in this.mCharacteristic.GetFunctions(true))
				functions += function.Key + ", ";
			this.lFunctionsValue.Text = functions.Trim().TrimEnd(',');
			if(!string.IsNullOrEmpty(this.lFunctionsValue.Text))
			{
				lFunctions.Visible = lFunctionsValue.Visible = true;
				// The annotation row sits 8 pixels below the bottom of the functions value, which
				// can grow taller than one line.
				lAnnotation.Top = lAnnotationValue.Top = lFunctionsValue.Top + lFunctionsValue.Height + 8;
			}
			else
			{
				// With no functions, the annotation row takes the functions row's place, 21 pixels
				// below the address, which matches the designer's row spacing.
				lAnnotation.Top = lAnnotationValue.Top = lAddress.Top + 21;
				lFunctions.Visible = lFunctionsValue.Visible = false;
			}
			this.lAnnotationValue.Text = Globals.GetAnnotation(mCharacteristic);
			// The annotation pair is shown only when GetAnnotation returns text.
			lAnnotation.Visible = lAnnotationValue.Visible = !string.IsNullOrEmpty(lAnnotationValue.Text);

      this.AutoScroll = true;
      return true;
		}

		#endregion //FillControl

    /// <summary>
    /// On Mouse Enter
    /// </summary>
    /// <param name="e"></param>
    protected override void OnMouseEnter(EventArgs e)
    {
      base.OnMouseEnter(e);
      // The control takes focus whenever the pointer enters it, so keyboard input reaches it
      // without a click.
      this.Focus();
    }

	}
}
