using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.ComponentModel;
using NORREFEN.Ixdalin.Controls;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals;

namespace RaceCon.Model.MeasurementElements
{
  /// <summary>
  /// This is the MeasurementElement class for MeasurementElements which
  /// need an TitleVisible to be defended.
  /// </summary>
  public abstract class MeasurementElementTitled : MeasurementElement, IDependingOnNameChange
  {
    /// <summary>
    /// Are caption lines visible?
    /// </summary>
    protected bool mTitleVisible;

    /// <summary>
    /// The caption text foreground color.
    /// </summary>
    protected int mTitleForeColor = Color.White.ToArgb();

    /// <summary>
    /// The caption background color.
    /// </summary>
    protected int mTitleBackColor = Color.LightSlateGray.ToArgb();

    /// <summary>
    /// Initializes a new instance of the <see cref="MeasurementElementTitled"/> class.
    /// </summary>
    public MeasurementElementTitled() : base() { }

    /// <summary>
    /// Default constructor with a parameter signaling whether an ID is 
    /// necessary; used for element duplication/cloning.
    /// </summary>
    /// <param name="doNotCreateId">If <b>True</b> no ID will be created.</param>
    private protected MeasurementElementTitled(bool doNotCreateId) : base(doNotCreateId) { }

    /// <summary>
    /// Constructor for the MeasurementElement box which is required by
    /// the implemented IPositionable interface.
    /// </summary>
    /// <param name="name">New name of this MeasurementElement.</param>
    /// <param name="location">Initial upper left location of this box.</param>
    private protected MeasurementElementTitled(string name, Point location)
      : base(name, location) { }

    /// <summary>
    /// Constructor setting the Name and Bounds of this Box.
    /// </summary>
    /// <param name="name">New name of this MeasurementElement.</param>
    /// <param name="bounds">Dimension of this element.</param>
    private protected MeasurementElementTitled(string name, String description, Rectangle bounds) : base(name, description, bounds) { }

    #region Data access for designer properties

    #region MeasurementElement overrides
    /// <summary>
    /// Checks if an operation needs to be done specifically having a project load state.
    /// E.g. update local values to an alternating property.
    /// </summary>
    /// <param name="versionLastWritten">Application version which the project was saved with.<br/>
    /// Use extension method <see cref="ApplicationVersion.undefined(ApplicationVersion?)">undefined</see> 
    /// to check whether this value could not be read from the project file.</param>
    /// <param name="parentElement">Parent element of this object, if any.</param>
    /// <param name="calledFromImport">If <see langword="true"/>, this method is called from object import.</param>
    /// <returns>Flag indicating it the project load state has been changed.</returns>
    protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
    {
      // Base state runs first; this override can only add a change, never clear one reported by
      // the base.
      bool ret = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
      if (versionLastWritten <= mRCVersion1_7_0_18)
      {
        mTitleForeColor = Color.White.ToArgb();
        mTitleBackColor = Color.LightSlateGray.ToArgb();
        // Forcing true marks the element as changed even when the colours already matched.
        ret = true; // in any case the element has changed state (because all other properties were factory property)
      }
      return ret;
    }

    #endregion
    #region IDependingOnName Members

    /// <summary>
    /// Called whenever a measelement object gets a new name.
    /// This is for the object referenced in a target
    /// to adjust its target member to the new name.
    /// </summary>
    /// <param name="sourceElement">Source of this change</param>
    /// <param name="oldName">Previous name of source</param>
    /// <param name="newName">The signal's new name</param>
    public virtual void adjustDependentNames(BoxElement sourceElement, string oldName, string newName)
    {
      // The link may be absent or not a drag-drop type, so linked can be null; Equals on a null
      // argument returns false rather than throwing.
      IDragDropType linked = getLinkedElement<BoxElement>() as IDragDropType;

      // Renames of the linked element itself or of its parent device both take the name from the
      // source again; sourceElement must not be null.
      if (sourceElement.Equals(linked)
       || sourceElement.Equals((linked as BoxElement)?.getParent<IDevice>()))
        SetNameFromSource(linked, true);
    }
    #endregion
    #region Element properties
    /// <remarks/>
    [FilterAttribute(FilterKind.xmlSerialize)]
    [Description("Should the title bar be visible?")]
    [CategoryAttribute("Appearance "), DisplayName("Title visible")]
    [XmlElement("TitleBarVisible")]
    public bool TitleVisible
    {
      get
      {
        return mTitleVisible;
      }
      set
      {
        SetValue(ref mTitleVisible, value);
      }
    }

    /// <remarks/>
    [FilterAttribute(FilterKind.xmlSerialize)]
    [XmlIgnore]
    [Description("The foreground color of the text in the title area.")]
    [CategoryAttribute("Colors"), DisplayName("Title foreground")]
    public Color TitleForeColor
    {
      get
      {
        return Color.FromArgb(mTitleForeColor);
      }
      set
      {
        SetValue(ref mTitleForeColor, value.ToArgb());
      }
    }

    /// <remarks/>
    [FilterAttribute(FilterKind.xmlSerialize)]
    [XmlIgnore]
    [Description("The background color of the title area.")]
    [CategoryAttribute("Colors"), DisplayName("Title background")]
    public Color TitleBackColor
    {
      get
      {
        return Color.FromArgb(mTitleBackColor);
      }
      set
      {
        SetValue(ref mTitleBackColor, value.ToArgb());
      }
    }

    /// <remarks/>
    [Browsable(false)]
    [DefaultValue(-1)]
    public int CaptionForeColorArgb
    {
      // Raw ARGB used for XML; -1 is Color.White. Like the alarm colours, the setter skips
      // SetValue.
      get { return mTitleForeColor; }
      set { mTitleForeColor = value; }
    }

    /// <remarks/>
    [Browsable(false)]
    [DefaultValue(-8943463)]
    public int CaptionBackColorArgb
    {
      // -8943463 is Color.LightSlateGray as ARGB, the same as the field default.
      get { return mTitleBackColor; }
      set { mTitleBackColor = value; }
    }

    /// <summary>
    /// Indicates whether the title value is to be transferred to the
    /// <see cref="MeasurementElement.Name"/> property.
    /// </summary>
    virtual protected bool SynchronizeTitleWithName { get { return true; } }
    #endregion

    #endregion

    /// <summary>
    /// The TitleFont may be changed by client.
    /// </summary>
    [FilterAttribute(FilterKind.xmlSerialize)]
    [XmlIgnore()]
    public override Font TitleFont
    {
      // Overridden only to add XmlIgnore and the filter attribute; getting and setting go straight
      // to the base.
      get
      {
        return base.TitleFont;
      }
      set
      {
        base.TitleFont = value;
      }
    }
  }
}
