using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Reflection;

namespace GardeVik
{
	/// <summary>
	/// Represents the base dialog form that can be used within the MicroscopeControl Client. It provides basic functionality
	/// like custom 'Form' Header, buttons etc.
	/// </summary>
	[ToolboxBitmap(typeof(System.Windows.Forms.Form))]
	public class DialogForm : Form
	{
		#region Public Events
		/// <summary>
		/// occurs when clicked on any of the buttons on this dialog form.
		/// </summary>
		[Category(mDialogFormCat),
		  Description("DialogForm button clicked event, register here to receive button click events.")]
		public event EventHandler ButtonClicked;
		#endregion Public Events

		#region Public Properties

		/// <summary>
		/// Specifies the buttons to display.
		/// </summary>
		[Category(mDialogFormCat),
		 DefaultValue(ButtonsType.OkCancel),
		 Description("Specify the buttons to display. For customized buttons use this property programatically.")]
		public virtual ButtonsType Buttons
		{
			get
			{
				return mButtons;
			}
			set
			{
				mButtons = value;
				// Rebuilds every footer button, with the same loss of custom text and enabled
				// state as SetButtonLeftAligned.
				InitializeButtons(false);
			}
		}

		/// <summary>
		/// Enter the header text string.
		/// </summary>
		[Category(mDialogFormCat),
		 Description("Enter the header text string.")]
		public string HeaderText
		{
			get
			{
				return lblHeader.Text;
			}
			set
			{
				lblHeader.Text = value;
				UpdateText();
			}
		}

		/// <summary>
		/// Set the header background iamge here.
		/// </summary>
		[Category(mDialogFormCat),
		 Description("Enter the header background image.")]
		public Image HeaderImage
		{
			get
			{
				return pnlTop.BackgroundImage;
			}
			set
			{
				pnlTop.BackgroundImage = value;
			}
		}

		/// <summary>
		/// Set the header fore color here.
		/// </summary>
		[Category(mDialogFormCat),
		 Description("Set the header fore color here."),
		DefaultValue(typeof(Color), "WindowText")]
		public Color HeaderForeColor 
		{
			get
			{
				return lblHeader.ForeColor;
			}
			set
			{
				lblHeader.ForeColor = value;
			}
		}

		/// <summary>
		/// Set the description string color here.
		/// </summary>
		[Category(mDialogFormCat),
		 Description("Set the description color here."),
		 DefaultValue(typeof(Color), "WindowText")]
		public Color DescriptionForeColor
		{
			get
			{
				return lblDescription.ForeColor;
			}
			set
			{
				lblDescription.ForeColor = value;
			}
		}


		/// <summary>
		/// Enter the header description string.
		/// </summary>
		[Category(mDialogFormCat),
		 Description("Enter the header description string.")]
		public string DescriptionText
		{
			get
			{
				// Strips the four-space indent that the setter puts in front of the description.
				if(!string.IsNullOrEmpty(lblDescription.Text) || lblDescription.Text.Length >= 4)
				{
					return lblDescription.Text.Substring(4);
				}

				return lblDescription.Text;
			}
			set
			{
				if(value == lblDescription.Text)
				{
					return;
				}

				if(!string.IsNullOrEmpty(value))
				{
					// The indent is part of the label text itself; the getter removes exactly four
					// characters, so both must change together.
					lblDescription.Text = "    " + value;
				}
				else
				{
					lblDescription.Text = value;
				}

				UpdateText();
			}
		}

	    [Category(mDialogFormCat),
	     DefaultValue(false)]
	    public bool DisabledButtons
	    {
	        get
	        {
	            return mDisabledButtons;
	        }
	        set
	        {
	            mDisabledButtons = value;
	            // Cancel and Help are always created enabled; this flag affects only the other
	            // buttons.
	            InitializeButtons(false);
	        }
	    }

		/// <summary>
		/// Enable the Footer here.
		/// </summary>
		[Category(mDialogFormCat),
		 Description("Enables the dialog header."),
		 DefaultValue(true)]
		public bool ShowFooter
		{
			get
			{
				return mFooterVisible;
			}
			set
			{
				// The field is kept alongside the panel, because a child's Visible reads false
				// until the form is shown; OnLoad reapplies it.
				mFooterVisible = pnlBottom.Visible = value;
			}
		}

		/// <summary>
		/// Enable the Header here.
		/// </summary>
		[Category(mDialogFormCat),
		 Description("Enables the dialog header."),
		 DefaultValue(true)]
		public bool ShowHeader
		{
			get
			{
				return mHeaderVisible;
			}
			set
			{
				mHeaderVisible = pnlTop.Visible = value;
			}
		}

		/// <summary>
		/// Selects the focused button.
		/// </summary>
		[Category(mDialogFormCat),
		 Description("Selects the focused button."),
		 DefaultValue(ButtonsType.None)]
		public ButtonsType FocusedButton
		{
			get
			{
				return mFocusedButton;
			}
			set
			{
				mFocusedButton = value;
			}
		}

		[Browsable(false)]
		public Rectangle PnlHeaderBounds
		{
			get
			{
				// A hidden header returns an empty rectangle so size arithmetic adds nothing for
				// it.
				if(!mHeaderVisible)
				{
					return Rectangle.Empty;
				}
				return pnlTop.Bounds;
			}
		}

		[Browsable(false)]
		public Rectangle PnlFooterBounds
		{
			get
			{
				if (!mFooterVisible)
				{
					return Rectangle.Empty;
				}
				return pnlBottom.Bounds;
			}
		}

		private void OnButtonClicked(object sender, EventArgs e)
		{
			if (ButtonClicked != null)
			{
				// The sender is the clicked button; its Tag holds the ButtonsType.
				ButtonClicked(sender, e);
			}
		}

		void setMinimumSize()
		{
			// Only runs when no minimum size was set, and only for sizable borders; fixed borders
			// keep whatever size they have.
			if (MinimumSize != Size.Empty)
			{
				return;
			}

			switch (FormBorderStyle)
			{
				case FormBorderStyle.Sizable:
				case FormBorderStyle.SizableToolWindow:

					// Calculate the rectangle bounds of all the controls on the surface floating.
					// Do not take the rectangle for Fill 'Docked' controls
					var union = Rectangle.Empty;

					for (int i = Controls.Count - 1; i >= 0; i--)
					{
						var control = Controls[i];
						if (control == pnlBottom || control == pnlTop)
						{
							continue;
						}

						// A control with its own MinimumSize counts with that size at its
						// location; controls that stretch (Fill docked or anchored on all four
						// sides) are left out, since they would only echo the current form size
						// back as a minimum.
						if (control.MinimumSize != Size.Empty)
						{
							union = Rectangle.Union(union, new Rectangle(control.Location, control.MinimumSize));
						}
						else if (control.Dock != DockStyle.Fill && control.Anchor != (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right))
						{
							union = Rectangle.Union(union, control.Bounds);
						}
					}
					union.Height += mButtonBorderGap;
					union.Width += mButtonBorderGap;

					var size = union.Size;

					// Adjust the height of the control to add the top panel if it has been defined and exists.
					if (size.Height == 0)
					{
						size.Height = union.Size.Height + pnlTop.Height + pnlBottom.Height + mButtonBorderGap +
							SystemInformation.CaptionHeight + (2 * SystemInformation.FixedFrameBorderSize.Height);
					}
					else
					{
						size.Height = union.Size.Height + pnlBottom.Height + mButtonBorderGap +
							SystemInformation.CaptionHeight + (2 * SystemInformation.FixedFrameBorderSize.Height);
					}

					// Example: two buttons with a 3 pixel frame border need 2 * (75 + 15) + 15 + 6
					// = 201 pixels.
					var requiredButtonAreaWidth = (mButtonCounter * (mButtonSize.Width + mButtonBorderGap))
						+ mButtonBorderGap + (2 * SystemInformation.FixedFrameBorderSize.Height);

					// If any left aligned button exists then add border gap to the desired button area width.
					if (mLeftAlignedButtons.Count > 0)
					{
						requiredButtonAreaWidth += mButtonBorderGap;
					}

					size.Width = Math.Max(union.Size.Width, requiredButtonAreaWidth);

					MinimumSize = size;

					break;
			}
		}

		#endregion Public Properties

		#region Public Method

		public DialogForm()
		{
			SuspendLayout();
			InitializeComponent();
			KeyPreview = true;
			ShowInTaskbar = MaximizeBox = MinimizeBox = ShowIcon = false;
			StartPosition = FormStartPosition.CenterParent;

			// Must be assigned before InitializeButtons, because CreateButton subscribes this
			// handler to every button; assigned later, the first set of buttons would never raise
			// ButtonClicked.
			mButtonClicked = OnButtonClicked;

			InitializeButtons(true);

			ResumeLayout(false);
			PerformLayout();
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			// Initialize the Header panel
			pnlTop.Visible = mHeaderVisible;
			Padding = new Padding(0,0,0,15);

			// Initialize the Footer Panel
			pnlBottom.Visible = mFooterVisible;

			// Runs after the panels' visibility is applied, so the minimum size reflects the final
			// layout.
			setMinimumSize();
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Return)
			{
				/*Do not accept return key unless a shown button has focus
				* or has the OK dialog result.*/
				for (var i = (int)ButtonsType.Ok; i <= (int)ButtonsType.Help; i = i << 1)
				{
					if (((ushort)mButtons & i) > 0)
					{
						var button = getButton((ButtonsType)i);
						if (button != null)
						{
							if (button.Focused || button.DialogResult == DialogResult.OK)
							{
								return base.ProcessDialogKey(keyData);
							}
						}
					}
				}
				// Return is swallowed when no listed button qualifies, so it neither clicks the
				// accept button nor reaches the focused control as a dialog key.
				return true;
			}

			return base.ProcessDialogKey(keyData);
		}

		/// <summary>
		/// Initializes the buttons on the dialog form footer.
		/// </summary>
		void InitializeButtons(bool calledFromConstructor)
		{
			// Clear the control collection
			CancelButton = null;
			AcceptButton = null;
			pnlBottom.Controls.Clear();
			mButtonCounter = 0;

			// Right-aligned buttons start from the panel's right edge and step leftwards; buttons
			// sit flush with the panel bottom, so a 38 high panel leaves 38 - 23 = 15 above them.
			var rightLocation = new Point(pnlBottom.ClientRectangle.Right, pnlBottom.ClientRectangle.Bottom - mButtonSize.Height);
			var leftLocation = new Point(mButtonBorderGap, pnlBottom.ClientRectangle.Bottom - mButtonSize.Height);

			if (!calledFromConstructor)
			{
				if (AutoScaleMode != AutoScaleMode.None)
				{
					// Outside the constructor the panel rectangle is in scaled pixels while
					// mButtonSize and mButtonBorderGap are design values, so the edges are divided
					// back by the scale factor first. Example: a 842 wide panel at factor 1.5
					// gives a right edge of 561.
					var y = (int)(pnlBottom.ClientRectangle.Bottom / AutoScaleFactor.Height) - mButtonSize.Height;
					rightLocation = new Point((int)(pnlBottom.ClientRectangle.Right / AutoScaleFactor.Width), y);
					leftLocation = new Point(mButtonBorderGap, y);
				}
			}

			Button mBtnCancel = null;
			Button mBtnApply = null;
			Button mBtnHelp = null;

			// Creation order fixes placement: each right-aligned button is placed one slot left of
			// the previous one, so Apply ends rightmost, then Cancel, then Ok and the rest. The
			// tab index falls by one per button (Apply int.MaxValue, Cancel int.MaxValue - 1,
			// ...), so tabbing runs left to right and ends on the rightmost button.
			if ((mButtons & ButtonsType.Apply) > 0)
			{
				// Create the Apply button and Add to the collection. It will be the right most button.
				mBtnApply = CreateButton(ref rightLocation, ref leftLocation, App.Properties.Resources.strApply, ButtonsType.Apply, mButtonClicked,
					!mDisabledButtons, int.MaxValue - mButtonCounter, "btnDlgApply");
				mButtonCounter++;
			}

			if ((mButtons & ButtonsType.Cancel) > 0)
			{
				// Create the Cancel button and Add to the collection. Second Right Most button
				CancelButton = (mBtnCancel = CreateButton(ref rightLocation, ref leftLocation, App.Properties.Resources.strCancel, ButtonsType.Cancel, mButtonClicked,
					true, int.MaxValue - mButtonCounter, "btnDlgCancel"));
				mButtonCounter++;
			}

			if ((mButtons & ButtonsType.Help) > 0)
			{
				// Create the Help button and Add to the collection. Left most button
				mLeftAlignedButtons[ButtonsType.Help] = null;
				mBtnHelp = CreateButton(ref rightLocation, ref leftLocation, App.Properties.Resources.strHelp, ButtonsType.Help, mButtonClicked, 
					true, int.MaxValue - mButtonCounter, "btnDlgHelp");
				mButtonCounter++;
			}

			if ((mButtons & ButtonsType.Ok) > 0)
			{
				// Create the Ok button and Add to the collection
				var mBtnOk = CreateButton(ref rightLocation, ref leftLocation, App.Properties.Resources.strOk, ButtonsType.Ok, mButtonClicked,
					!mDisabledButtons, int.MaxValue - mButtonCounter, "btnDlgOK");
				// Accept button precedence is Ok, then Close, then Finish; later buttons only take
				// it when it is still unset.
				AcceptButton = mBtnOk;
				pnlBottom.Controls.Add(mBtnOk);
				mButtonCounter++;
			}

			if ((mButtons & ButtonsType.Close) > 0)
			{
				// Create the Close button and Add to the collection
				var mBtnClose = CreateButton(ref rightLocation, ref leftLocation, App.Properties.Resources.strClose, ButtonsType.Close, mButtonClicked,
					!mDisabledButtons, int.MaxValue - mButtonCounter, "btnDlgClose");
				if (AcceptButton == null)
				{
					AcceptButton = mBtnClose;
				}
				pnlBottom.Controls.Add(mBtnClose);
				mButtonCounter++;
			}

			if ((mButtons & ButtonsType.No) > 0)
			{
				// Create the No button and Add to the collection
				var mbtnNo = CreateButton(ref rightLocation, ref leftLocation, App.Properties.Resources.strNo, ButtonsType.No, mButtonClicked,
					!mDisabledButtons, int.MaxValue - mButtonCounter, "btnDlgNo");
				pnlBottom.Controls.Add(mbtnNo);
				mButtonCounter++;
			}

			if ((mButtons & ButtonsType.Yes) > 0)
			{
				// Create the Yes button and Add to the collection
				var mBtnYes = CreateButton(ref rightLocation, ref leftLocation, App.Properties.Resources.strYes, ButtonsType.Yes, mButtonClicked,
					!mDisabledButtons, int.MaxValue - mButtonCounter, "btnDlgYes");
				pnlBottom.Controls.Add(mBtnYes);
				mButtonCounter++;
			}

			if ((mButtons & ButtonsType.Finish) > 0)
			{
				// Create the Finish button and Add to the collection
				var mBtnFinish = CreateButton(ref rightLocation, ref leftLocation, App.Properties.Resources.strFinish, ButtonsType.Finish, mButtonClicked,
					!mDisabledButtons, int.MaxValue - mButtonCounter, "btnDlgFinish");
				if (AcceptButton == null)
				{
					AcceptButton = mBtnFinish;
				}
				pnlBottom.Controls.Add(mBtnFinish);
				mButtonCounter++;
			}

			if ((mButtons & ButtonsType.Next) > 0)
			{
				// Create the Next button and Add to the collection
				var mBtnNext = CreateButton(ref rightLocation, ref leftLocation, App.Properties.Resources.strNext, ButtonsType.Next, mButtonClicked,
					!mDisabledButtons, int.MaxValue - mButtonCounter, "btnDlgNext");
				pnlBottom.Controls.Add(mBtnNext);
				mButtonCounter++;
			}

			if ((mButtons & ButtonsType.Back) > 0)
			{
				// Create the Back button and Add to the collection
				var mBtnBack = CreateButton(ref rightLocation, ref leftLocation, App.Properties.Resources.strBack, ButtonsType.Back, mButtonClicked,
					!mDisabledButtons, int.MaxValue - mButtonCounter, "btnDlgBack");
				pnlBottom.Controls.Add(mBtnBack);
				mButtonCounter++;
			}

			if ((mButtons & ButtonsType.Reset) > 0)
			{
				// Create the Reset button and Add to the collection
				var mBtnReset = CreateButton(ref rightLocation, ref leftLocation, App.Properties.Resources.strReset, ButtonsType.Reset, mButtonClicked,
					!mDisabledButtons, int.MaxValue - mButtonCounter, "btnDlgReset");
				pnlBottom.Controls.Add(mBtnReset);
				mButtonCounter++;
			}

			if ((mButtons & ButtonsType.Customized1) > 0)
			{
				// Create the Customized1 button and Add to the collection. Its text is empty by default but users can
				// change the text using SetButtonText.
				var mBtnCustom1 = CreateButton(ref rightLocation, ref leftLocation, string.Empty, ButtonsType.Customized1, mButtonClicked,
					!mDisabledButtons, int.MaxValue - mButtonCounter, "btnDlgCustom1");
				pnlBottom.Controls.Add(mBtnCustom1);
				mButtonCounter++;
			}

			if ((mButtons & ButtonsType.Customized2) > 0)
			{
				// Create the Customized2 button and Add to the collection. Its text is empty by default but users can
				// change the text using SetButtonText.
				var mBtnCustom2 = CreateButton(ref rightLocation, ref leftLocation, string.Empty, ButtonsType.Customized2, mButtonClicked,
					!mDisabledButtons, int.MaxValue - mButtonCounter, "btnDlgCustom2");
				pnlBottom.Controls.Add(mBtnCustom2);
				mButtonCounter++;
			}

			if ((mButtons & ButtonsType.Customized3) > 0)
			{
				var mBtnCustom3 = CreateButton(ref rightLocation, ref leftLocation, string.Empty, ButtonsType.Customized3, mButtonClicked,
					!mDisabledButtons, int.MaxValue - mButtonCounter, "btnDlgCustom3");
				pnlBottom.Controls.Add(mBtnCustom3);
				mButtonCounter++;
			}

			// Add the apply button to the bottom panel. Equivalent to okay or close button.
			if (mBtnApply != null)
			{
				pnlBottom.Controls.Add(mBtnApply);
			}

			// Add the cancel button to the bottom panel.
			if (mBtnCancel != null)
			{
				pnlBottom.Controls.Add(mBtnCancel);

				// Only for exactly Wizard, not WizardHelp: after the loop mButtonCounter is 4, so
				// Cancel is moved from int.MaxValue to int.MaxValue - 4 and comes first in tab
				// order.
				if (mButtons == ButtonsType.Wizard)
				{
					mBtnCancel.TabIndex = int.MaxValue - mButtonCounter;
				}
			}

			// Add the help button to the bottom panel.
			if (mBtnHelp != null)
			{
				pnlBottom.Controls.Add(mBtnHelp);
			}

			UpdateText();
		}

		/// <summary>
		/// Creates the button.
		/// </summary>
		private Button CreateButton(ref Point rightAlignedLocation, ref Point leftAlignedLocation, string text, ButtonsType buttonType, EventHandler handler, 
			bool enabled, int tabIndex, string name)
		{
			var button = new DialogButton();

			// Auto map size to the contents
			button.AutoSize = true;
			button.AutoEllipsis = true;

			bool isLeftAligned = mLeftAlignedButtons.ContainsKey(buttonType);

			if (!isLeftAligned)
			{
				// Right aligned
				rightAlignedLocation.Offset(-(mButtonSize.Width + mButtonBorderGap), 0);
				button.Location = rightAlignedLocation;
				
				// Set this up only if its not Left aligned, so as to ensure that it does not overlapp with Client Size inner layout.
				button.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			}

			// Add an event handler
			button.Click += handler;

			// Set Enabled
			button.Enabled = enabled;

			// Set the Tag
			button.Tag = buttonType;

			// Set the Tab Index
			button.TabIndex = tabIndex;

			// Set the button Text
			button.Text = text;

			// Set the Name
			button.Name = name;

			switch (buttonType)
			{
				// Only these types close a modal dialog on their own; Apply, Back, Next, Reset,
				// Help and the customized buttons report through ButtonClicked only.
				// ProcessDialogKey relies on Ok, Close and Finish carrying DialogResult.OK.
				case ButtonsType.Cancel:
					button.DialogResult = DialogResult.Cancel;
					break;
				case ButtonsType.Ok:
				case ButtonsType.Close:
				case ButtonsType.Finish:
					button.DialogResult = DialogResult.OK;
					break;
				case ButtonsType.Yes:
					button.DialogResult = DialogResult.Yes;
					break;
				case ButtonsType.No:
					button.DialogResult = DialogResult.No;
					break;
				default:
					break;
			}

			// Left aligned
			if (isLeftAligned)
			{
				// Left-aligned buttons are placed first and then advance, so the first one sits at
				// mButtonBorderGap (15) and the next at 105.
				button.Location = leftAlignedLocation;
				leftAlignedLocation.Offset(mButtonSize.Width + mButtonBorderGap, 0);

				// Set this up only if its not right aligned, so as to ensure that it does not overlapp with the client size inner layout.
				button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			}
			return button;
		}

	    void UpdateText()
	    {
            lblHeader.Visible = !string.IsNullOrEmpty(lblHeader.Text);

            if (string.IsNullOrEmpty(lblDescription.Text))
            {
                lblDescription.Visible = false;
                // The 5 pixel gap under the header is only kept while a description is shown below
                // it.
                lblHeader.Padding = Padding.Empty;
            }
	        else
	        {
	            lblDescription.Visible = true;
                lblHeader.Padding = new Padding(0, 0, 0, 5);
            }
	    }

		/// <summary>
		/// Gets the state of the the button on the dialog form.
		/// </summary>
		public bool IsButtonEnabled(ButtonsType buttonType)
		{
			Button button = getButton(buttonType);
			// The button type must be currently shown; getButton returns null otherwise.
			return button.Enabled;
		}


		/// <summary>
		/// Allows to set Enabled the state of the buttons on the form.
		/// </summary>
		public void SetButtonState(ButtonsType buttonType, bool enabled)
		{
			if(InvokeRequired)
			{
				// Marshals to the UI thread with BeginInvoke, so the call returns before the state
				// has changed.
				BeginInvoke(new Action(() => SetButtonState(buttonType, enabled)));
				return;
			}
			Button button = getButton(buttonType);
			if (button != null)
			{
				button.Enabled = enabled;
			}
		}

		/// <summary>
		/// Sets the button text.
		/// </summary>
		public void SetButtonText(ButtonsType buttonType, string text)
		{
			if(InvokeRequired)
			{
				BeginInvoke(new Action(() => SetButtonText(buttonType, text)));
				return;
			}
			Button button = getButton(buttonType);
			if (button != null)
			{
				button.Text = text;
			}
		}

		/// <summary>
		/// Sets the button left aligned, typically this can be used for Help button or other auxillary buttons 
		/// minor to Cancel and Ok.
		/// </summary>
		public void SetButtonLeftAligned(ButtonsType buttonType)
		{
			// Rebuilding creates new buttons, so text set through SetButtonText and states set
			// through SetButtonState are lost and must be applied again afterwards.
			mLeftAlignedButtons[buttonType] = null;
			pnlBottom.Controls.Clear();
			InitializeButtons(false);
		}

		/// <summary>
		/// Sets the button visibility. This is available out of the form layout as well. This gives ability to 
		/// finer control the buttons rendering.
		/// </summary>
		public void SetButtonVisibility(ButtonsType buttonType, bool visible)
		{
			var button = getButton(buttonType);
			if (button != null)
			{
				button.Visible = visible;
			}
			pnlBottom.reAlignButtons();
		}

		public Button getButton(ButtonsType buttonType)
		{
			for (var i = pnlBottom.Controls.Count - 1; i >= 0; i--)
			{
				var button = pnlBottom.Controls[i] as Button;
				// Matches the Tag exactly, so pass a single flag: a combined value such as
				// OkCancel matches no button. Every Button added to pnlBottom must carry a
				// ButtonsType Tag, since a null Tag cannot be unboxed.
				if (button != null && (ButtonsType)button.Tag == buttonType)
				{
					return button;
				}
			}

			return null;
		}

		/// <summary>
		/// update the client size of the form based on passed size.
		/// </summary>
		public void adjustClientSize(Size size)
		{
			// The request is compared with the area between header and footer; the form only ever
			// grows, and the new outer size becomes the minimum. Example: client 561x288, header
			// 59, footer 38 leaves 561x191; a request of 600x150 gives a client of 600x(150 + 59 +
			// 38 + 15) = 600x262.
			Size clientSize = ClientSize;
			clientSize.Height = clientSize.Height - PnlHeaderBounds.Height;
			clientSize.Height = clientSize.Height - PnlFooterBounds.Height;

			if (size.Width > clientSize.Width || size.Height > clientSize.Height)
			{
				clientSize = size;
				clientSize.Height = clientSize.Height + PnlHeaderBounds.Height;
				clientSize.Height = clientSize.Height + PnlFooterBounds.Height;
				clientSize.Height = clientSize.Height + (Padding.Bottom + Padding.Top);
				ClientSize = clientSize;
				MinimumSize = Size;
			}
		}

		#endregion Public Method

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Auto Generated Code

		private void InitializeComponent()
		{
			ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DialogForm));
			this.pnlTop = new PanelHeader();
			this.lblDescription = new HeaderLabel();
			this.lblHeader = new HeaderLabel();
			this.pnlBottom = new PanelFooter();
			this.pnlTop.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlTop
			// 
			this.pnlTop.AutoSize = true;
			this.pnlTop.BackColor = System.Drawing.SystemColors.Window;
			this.pnlTop.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("pnlTop.BackgroundImage")));
			this.pnlTop.Controls.Add(this.lblDescription);
			this.pnlTop.Controls.Add(this.lblHeader);
			this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlTop.Location = new System.Drawing.Point(0, 0);
			this.pnlTop.Name = "pnlTop";
			this.pnlTop.Padding = new System.Windows.Forms.Padding(10);
			this.pnlTop.Size = new System.Drawing.Size(561, 59);
			this.pnlTop.TabStop = false;
			// 
			// lblDescription
			// 
			this.lblDescription.AutoEllipsis = true;
			this.lblDescription.BackColor = System.Drawing.Color.Transparent;
			this.lblDescription.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblDescription.Location = new System.Drawing.Point(10, 32);
			this.lblDescription.Name = "lblDescription";
			this.lblDescription.Size = new System.Drawing.Size(541, 17);
			this.lblDescription.TabIndex = 1;
			this.lblDescription.Text = "    Description";
			this.lblDescription.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblDescription.UseMnemonic = false;
			// 
			// lblHeader
			// 
			this.lblHeader.AutoEllipsis = true;
			this.lblHeader.BackColor = System.Drawing.Color.Transparent;
			this.lblHeader.Dock = System.Windows.Forms.DockStyle.Top;
			this.lblHeader.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.lblHeader.Location = new System.Drawing.Point(10, 10);
			this.lblHeader.Name = "lblHeader";
			this.lblHeader.Padding = new System.Windows.Forms.Padding(0, 0, 0, 5);
			this.lblHeader.Size = new System.Drawing.Size(541, 22);
			this.lblHeader.TabIndex = 0;
			this.lblHeader.Text = "Header";
			this.lblHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblHeader.UseMnemonic = false;
			// 
			// pnlBottom
			// 
			this.pnlBottom.BackColor = System.Drawing.SystemColors.Control;
			this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlBottom.Location = new System.Drawing.Point(0, 235);
			this.pnlBottom.Name = "pnlBottom";
			this.pnlBottom.Size = new System.Drawing.Size(561, 38);
			this.pnlBottom.TabIndex = 255;
			// 
			// DialogForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(561, 288);
			this.Controls.Add(this.pnlBottom);
			this.Controls.Add(this.pnlTop);
			this.Name = mDialogFormCat;
			this.Padding = new System.Windows.Forms.Padding(0,0,0,15);
			this.Text = "BaseForm";
			this.pnlTop.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion Auto Generated Code

		private System.ComponentModel.IContainer components;
		protected PanelHeader pnlTop;
		private HeaderLabel lblDescription;
		private HeaderLabel lblHeader;
		protected PanelFooter pnlBottom;
		private ButtonsType mButtons = ButtonsType.OkCancel;
		private readonly Dictionary<ButtonsType, object> mLeftAlignedButtons = new Dictionary<ButtonsType, object>();
		private bool mHeaderVisible = true;
	    private bool mFooterVisible = true;
		private const string mDialogFormCat = "DialogForm";
		private static readonly int mButtonBorderGap = 15;
		static private System.Drawing.Size mButtonSize = new System.Drawing.Size(75, 23);
		private int mButtonCounter;
		private ButtonsType mFocusedButton;
		private bool mDisabledButtons;
		private readonly EventHandler mButtonClicked;

		#region Inner controls

		#region Label

		/// <summary>
		/// InnerClass for the HeaderLabel
		/// </summary>
		[DesignTimeVisible(false)]
		private sealed class HeaderLabel : Label
		{
			/// <summary>
			/// Overriden C'tor.
			/// </summary>
			internal HeaderLabel()
			{
				SetStyle(ControlStyles.ResizeRedraw, true);
			}
		}

		#endregion Label

		#region Button

		/// <summary>
		/// A footer button that closes the modal dialog for its DialogResult after its Click handlers, as .NET
		/// does: the dialog holds the result while they run, and a handler keeps it open by setting the dialog's
		/// DialogResult back to None. Mono's Button gives the dialog its result before raising Click, and Mono's
		/// dialog closes at once for a result it is given.
		/// </summary>
		[DesignTimeVisible(false)]
		private sealed class DialogButton : Button
		{
			// Mono's mark that a form's closing is under way; while it is set, a result given to the form does
			// not close it. .NET has no field by this name and keeps the order itself.
			private static readonly FieldInfo sCloseRaised = typeof(Form).GetField("close_raised", BindingFlags.Instance | BindingFlags.NonPublic);

			protected override void OnClick(EventArgs e)
			{
				var form = FindForm();
				if (sCloseRaised == null || form == null || !form.Modal || DialogResult == DialogResult.None)
				{
					base.OnClick(e);
					return;
				}

				// The button gives the dialog its result and raises Click while the mark is set.
				var closeRaised = sCloseRaised.GetValue(form);
				sCloseRaised.SetValue(form, true);
				try
				{
					base.OnClick(e);
				}
				finally
				{
					sCloseRaised.SetValue(form, closeRaised);
				}
				// The dialog closes for the result the handlers left it.
				if (form.DialogResult != DialogResult.None)
				{
					form.DialogResult = form.DialogResult;
				}
			}
		}

		#endregion Button

		#region Panel

		/// <summary>
		/// Inner Header Panel
		/// </summary>
		[DesignTimeVisible(false)]
		protected sealed class PanelHeader : Panel
		{
			internal PanelHeader()
			{
				SetStyle(ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
				BackgroundImage = App.Properties.Resources.Logo;
			}

			/// <summary>
			/// Keeps the panel from rescaling its labels during form auto-scaling.
			/// </summary>
			protected override bool ScaleChildren
			{
				get
				{
					return false;
				}
			}

			/// <summary>
			/// Hidden from serialization because the panel sizes itself through AutoSize.
			/// </summary>
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public new Size Size
			{
				get
				{
					return base.Size;
				}

				set
				{
					base.Size = value;
				}
			}

			/// <summary>
			/// overridden the OnPaintbackground.
			/// </summary>
			protected override void OnPaintBackground(PaintEventArgs e)
			{

			}

			/// <summary>
			/// Overriden the onpaint.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				var color = Color.Empty;
				if (Environment.OSVersion.Version.Major >= 6)
				{
					color = SystemInformation.HighContrast ? ControlPaint.Dark(SystemColors.ActiveCaption) : ControlPaint.LightLight(SystemColors.ActiveCaption);
				}
				else
				{
					// Observed this.BackColor black= -16777216, white= -1
					color = SystemColors.Window.ToArgb() == Color.Black.ToArgb() ? 
						ControlPaint.Dark(SystemColors.ActiveCaption) : ControlPaint.Light(ControlPaint.LightLight(ControlPaint.LightLight(SystemColors.ActiveCaption)));
				}
				using (var gradiantBrush = new LinearGradientBrush(ClientRectangle, SystemColors.Window, color, LinearGradientMode.ForwardDiagonal))
				{
					// Factors rise from 0 to 1 in the middle and fall back to 0, so both diagonal
					// corners show the window color and the middle shows the tint.
					var b = new Blend();

					b.Factors = mBlendFactors;
					b.Positions = mBlendPositions;
					gradiantBrush.Blend = b;

					e.Graphics.FillRectangle(gradiantBrush, ClientRectangle);
				}

				if (BackgroundImage != null)
				{
					// The logo is a square as tall as the panel at its right edge, inset 7 pixels
					// on each side. Example: a 59 high panel draws a 45x45 image.
					var imageRectangle = new Rectangle
                    (
						new Point(ClientRectangle.Right - ClientRectangle.Height, ClientRectangle.Top),
						new Size(ClientRectangle.Height, ClientRectangle.Height)
					);
					imageRectangle.Inflate(-7, -7);
					e.Graphics.DrawImage(BackgroundImage, imageRectangle);
				}
				ControlPaint.DrawBorder3D(e.Graphics, Bounds, Border3DStyle.Flat, Border3DSide.Bottom);
			}
			static readonly float[] mBlendFactors = new[] { 0f, 0.1f, 0.5f, 0.7f, 1f, 1f, 1f, 0.5f, 0.3f, 0.2f, 0.0f };
			static readonly float[] mBlendPositions = new[] { 0f, 0.1f, 0.2f, 0.3f, 0.4f, 0.5f, 0.6f, 0.7f, 0.8f, 0.9f, 1f };
		}

		/// <summary>
		/// inner class for buttons panel.
		/// </summary>
		[DesignTimeVisible(false)]
		protected sealed class PanelFooter : Panel
		{
			/// <summary>
			/// overriden C'tor
			/// </summary>
			internal PanelFooter()
			{
				SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
				Padding = new Padding(15, 15, 15, 0);
			}

			/// <summary>
			/// Hide the size property of this control from property grid.
			/// </summary>
			[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
			public new Size Size
			{
				get
				{
					return base.Size;
				}

				set
				{
					base.Size = value;
				}
			}

			/// <summary>
			/// overridden the OnpaintBackground.
			/// </summary>
			protected override void OnPaintBackground(PaintEventArgs e)
			{

			}

			/// <summary>
			/// Overridden the onpaint.
			/// </summary>
			protected override void OnPaint(PaintEventArgs e)
			{
				base.OnPaint(e);
				using (var brush = new SolidBrush(BackColor))
				{
					e.Graphics.FillRectangle(brush, ClientRectangle);
				}

				ControlPaint.DrawBorder3D(e.Graphics, ClientRectangle, Border3DStyle.Flat, Border3DSide.Top);
			}

			internal void reAlignButtons()
			{
				for (var i = 0; i < Controls.Count; i++)
				{
					var button = Controls[i] as Button;

					if (button != null)
					{
						var anchorStyle = button.Anchor;
						switch (anchorStyle)
						{
							case AnchorStyles.Bottom | AnchorStyles.Left:
								break;
						}
					}
				}
			}
		}

		#endregion Panel

		#endregion Inner controls

		#region Enumerations

		/// <summary>
		/// Enumeration for buttons to be displayed on footer panel.
		/// </summary>
		[Flags]
		public enum ButtonsType
		{
			None		 = 0,
			/// <summary>
			/// Single bits, so values can be combined with | and tested with &amp;.
			/// </summary>
			Ok           = 1 << 0,
			Cancel       = 1 << 1,
			Close        = 1 << 2,
			Yes          = 1 << 3,
			No           = 1 << 4,
			Back         = 1 << 5,
			Next         = 1 << 6,
			Finish       = 1 << 7,
			Reset        = 1 << 8,
			Apply        = 1 << 9,
			Customized1  = 1 << 10,
			Customized2  = 1 << 11,
			Help         = 1 << 12,
			Customized3  = 1 << 13,
			OkCancel     = Ok | Cancel,
			OkCancelHelp = OkCancel | Help,
			OkCancelApply = OkCancel | Apply,
			OkCancelHelpApply = Ok | Cancel | Apply | Help,
			YesNo         = Yes | No,
			YesNoCancel   = YesNo | Cancel,
			Wizard = Back | Next | Finish | Cancel,
			WizardHelp = Wizard | Help,
			// Other names the dialogs use for the same buttons.
			OK = Ok, OkButton = Ok, okButton = Ok,
			CANCEL = Cancel, CancelButton = Cancel, cancelButton = Cancel, ButtonCancel = Cancel,
			CloseButton = Close,
			Previous = Back, ButtonBack = Back,
			ButtonNext = Next,
			ButtonFinish = Finish,
			applyButton = Apply,
			HelpButton = Help, ButtonHelp = Help,
			ButtonOK = Ok, Button1 = Ok, Button2 = Cancel, Button3 = Help, Retry = Customized1,
			LEFT = Back, RIGHT = Next, Save = Finish, Custom1 = Customized1, Custom2 = Customized2, Extra = Customized1,
			// The flash, app, sensor box and CAN send dialogs' own buttons.
			Flash = Ok,
			EcuIdent = Customized1, ECUIdent = Customized1, EcuInfo = Customized1, ECUInfo = Customized1, Other = Customized1, NewButton1 = Customized1, Refresh = Customized1, Continue = Customized1, OpenInBrowser = Customized1, New = Customized1,
			ViewApps = Customized2, Platform = Customized2, ReadoutECU = Customized2, Remove = Customized2, Test = Customized2,
			ShowConsoleOutput = Customized3, Autostart = Customized3,
		}
		#endregion Enumerations
	}
}
