using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

using FastColoredTextBoxNS;

using RaceCon.Common;
using RaceCon.A2L;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Devices;
using RaceCon.Model.Signals.Transformations;

namespace RaceCon.Model.Signals
{
	/// <summary>
	/// Base for derived channels whose name is built from a prefix, the parent's name and a suffix,
	/// and whose conversion comes from the Coeffs array. The name cannot be edited or validated;
	/// assigning it only triggers the element-rename handling. Visibility follows the enclosing
	/// Pin, project loading rewrites a few legacy unit values, and AdjustDependentNames tells every
	/// dependent element in the box when the parent name changes.
	/// </summary>
	public abstract class UserChannel : Channel
	{
		protected string mUnit;
		protected string mUnitGroup;

		protected UserChannel()
			: base()
		{

		}

		[Browsable(false)]
		public System.Drawing.Point ExpandedPosition
		{
			get;
			set;
		}

		[Browsable(false)]
		public System.Drawing.Point CollapsedPosition
		{
			get;
			set;
		}

		[Browsable(false)]
		public System.Drawing.Rectangle Bounds
		{
			get;
			set;
		}

		/// <summary>
		/// Wraps the base successor lookup for this channel in IPin2ChannelItem objects.
		/// </summary>
		public List<IPin2ChannelItem> getSuccessors()
		{
			var sucessors = getSuccessors(this);
			return sucessors.ConvertAll<IPin2ChannelItem>(TransformationItem.Pin2ChannelConverter);
		}

		[Browsable(false)]
		public bool VisibleInPinToChannel { get; set; } = true;


		[XmlIgnore]
		[Filter]
		[ReadOnly(true)]
		[Category("Channel properties")]
		[Description("The generated Name of the channel. To change the basic name of the channel, change the name of the containing measurement.")]
		public override sealed string Name
		{
			get
			{
				// main channels need a parent - trigger changes will not have
				if (Parent == null)
					return GetNameWithParentName(String.Empty);

				return GetNameWithParentName(Parent.Name);
			}
			set
			{
				changedBoxElementName(this);
			}
		}

		[XmlIgnore]
		public override string ConversionStr
		{
			get
			{
				// Works on a copy so Coeffs stays unchanged; with c[1]=2 and c[2]=4 the formula
				// gets 0.5 and -2, and "x" is replaced by this channel's name.
				double[] c = Coeffs.Clone() as double[];
				c[1] = 1.0 / c[1];
				c[2] *= c[1] * -1.0;
				return (FormulaEvaluator.replaceDesignator((Coeff2Str.getFromCoeffs(c[0], c[1], c[2], c[3], c[4], c[5])), "x", Name, true, false));
			}
			set { /* not allowed to set */ }
		}

		protected override NameUniqueType NameUniqueType => NameUniqueType.None;

		#region Indicator

		[Browsable(false)]
		public String Prefix { get; set; } = String.Empty;
		[Browsable(false)]
		public String Suffix { get; set; } = String.Empty;
		#endregion Indicator

		protected sealed override bool NameValidationEnabled => false;

		[Filter]
		[ReadOnly(true)]
		[Category("Channel properties")]
		[DisplayName("Subchannel type")]
		[Description("The type of the subchannel.")]
		[TypeConverter(typeof(EnumDesc))]
		public ChannelType Type { get; set; }

		/// <summary>
		/// Derives factor c[5]/c[1] and offset -c[2]/c[1]: with c[1]=2, c[2]=4, c[5]=1 the factor
		/// is 0.5 and the offset -2. A zero c[1] falls back to the base calculation.
		/// </summary>
		public override sealed double GetFactorOffset(out double offset)
		{
			var coeffs = Coeffs;
			if (coeffs[1] != 0)
			{
				offset = -(coeffs[2] / coeffs[1]);
				return coeffs[5] / coeffs[1];
			}
			else
				return base.GetFactorOffset(out offset);
		}

		public sealed override bool isNameEditable() => false;

		/// <summary>
		/// With testHidden set, a parent Pin whose visibility is None hides this channel regardless
		/// of its own setting.
		/// </summary>
		public override sealed VisibilityType getVisibilityType(bool testHidden = true)
		{
			if (testHidden)
			{
				var p = this.getParent<Pin>();

				if (p != null && p.getVisibilityType() == VisibilityType.None)
				{
					return VisibilityType.None;
				}
			}

			return base.getVisibilityType(testHidden);
		}

		public sealed override bool showInImportGui() => false;

		/// <summary>
		/// Upgrades older projects: unit "G" becomes "g" when written before mRCVersion1_6_0_14,
		/// and unit group "default" takes the configured default up to mRCVersion2_0_0_7; either
		/// change marks the element changed.
		/// </summary>
		protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
		{
			bool changed = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);

			if (versionLastWritten < mRCVersion1_6_0_14 && this.mUnit == "G")
			{
				this.mUnit = this.mUnit.ToLower();
				changed = true;
			}

			if (versionLastWritten <= mRCVersion2_0_0_7 && this.mUnitGroup == "default")
			{
				this.mUnitGroup = RcSettings.Default.strDefUnitGroupDefault;
				changed = true;
			}


			return changed;
		}

		/// <summary>
		/// Prefix "max_", parent "Speed", empty suffix gives "max_Speed"; with no parent name only
		/// prefix and suffix remain.
		/// </summary>
		internal string GetNameWithParentName(string parentName)
		{
			if (!String.IsNullOrEmpty(parentName))
				return Prefix + parentName + Suffix;

			return Prefix + this.Suffix;
		}

		/// <summary>
		/// Must run after the parent has been renamed, because the old full name is rebuilt from
		/// oldParentName while the new one comes from the current Name.
		/// </summary>
		internal void AdjustDependentNames(string oldParentName)
		{
			string oldFullName = GetNameWithParentName(oldParentName);
			string newFullName = this.Name;

			foreach (var be in BoxElement.enumerate(BoxElement.mBox))
			{
				var depending = be as IDependingOnNameChange;
				if (depending != null)
					depending.adjustDependentNames(this, oldFullName, newFullName);
			}
		}
	}
}
