/*
 * Defines a titled container for measurement elements, plus a sealed list variant that turns
 * dropped channels, single values and strings into child elements. Both keep the title apart from
 * the name and hide several inherited properties from the property grid. Drop handling fills a
 * caller-supplied command list and, when asked, wraps it into one grouped undoable action on the
 * command stack. Load checks upgrade older projects: the container repairs titles and
 * descriptions, and the list moves label children out to its parent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using RaceCon.Common;
using RaceCon.GuiLayer;
using RaceCon.Licensing;
using RaceCon.Model.Signals;
using static RaceCon.Model.BoxElement;
using BorderStyle = System.Windows.Forms.BorderStyle;

namespace RaceCon.Model.MeasurementElements
{
  public class MeasurementContainerElement : MeasurementElementTitled
  {
    /// <summary>
    /// Starts as two zeros and is exposed unchanged through AutoCellWidth, whose setter can replace
    /// it with an array of any length or null.
    /// </summary>
    private int[] mAutoCellWidth = new int[2];
    public static string getDisplayTypeName() => App.Properties.Resources.strMuVContainer;

    public MeasurementContainerElement()
      : this(App.Properties.Resources.strMuVContainer)
    { }
    /// <summary>
    /// Sets fields directly rather than through the base constructor, placing the element at the
    /// origin with the default control width and four control heights.
    /// </summary>
    public MeasurementContainerElement(string name)
    {
      mName = name;
      mTitle = name;
      mTitleVisible = true;
      mBorderStyle = BorderStyle.FixedSingle;
      mBoundsPixel = new Rectangle(Point.Empty, getInitialSize());
    }
    /// <summary>
    /// The base constructor takes name, description and bounds; only the border and title
    /// visibility are forced here, and the title is not copied from the name.
    /// </summary>
    public MeasurementContainerElement(string name, string description, Rectangle bounds)
      : base(name, description, bounds)
    {
      mBorderStyle = BorderStyle.FixedSingle;
      mTitleVisible = true;
    }

    protected override bool SynchronizeTitleWithName => false;

    [XmlIgnore, Browsable(false)]
    public override bool FontAutoSize { get => base.FontAutoSize; set => base.FontAutoSize = value; }
    [Browsable(false)]
    public override string Description { get => base.Description; set => base.Description = value; }
    [Browsable(false)]
    public override string Name { get => base.Name; set { base.Name = value; if (SynchronizeTitleWithName) SetValue(ref mTitle, value); } }
    [XmlIgnore, Browsable(false)]
    public override IDragDropType LinkedDragDropElement { get => base.LinkedDragDropElement; set => base.LinkedDragDropElement = value; }
    [Browsable(false)]
    public sealed override BorderStyle BorderStyle { get => base.BorderStyle; set => base.BorderStyle = value; }
    public override string GetDeleteMessageName() => App.Properties.Resources.strMuVContainer + " (" + Name + ")";
    /// <summary>
    /// The testHidden argument is ignored; the result is ProjectView in every case.
    /// </summary>
    public override VisibilityType getVisibilityType(bool testHidden = true)
    {
      return VisibilityType.ProjectView;
    }
    public override Image getImageSmall2D() => App.Properties.Resources.container_16x16;
    public override Size getInitialSize() => new Size(MeasurementElement.DefaultCtrlSize.Width, MeasurementElement.DefaultCtrlSize.Height * 4);
    public override void createElements(BoxElementSet elementLabels, Point preferredPosition, Type preferredContainer, List<ICmd> cmds,
      object groupTag, bool executeCommands)
    {
      // Passes this container's current Size and null for one of the page routine's arguments, so
      // dropped elements are laid out inside this container.
      MeasurementPage.createElements(this, Size, elementLabels, preferredPosition, preferredContainer, null, groupTag, cmds, executeCommands);
    }
    protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
    {
      bool result = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
      // Only projects last written by mRCVersion1_7_0_18 or earlier are upgraded, and a true
      // result marks the project as changed; for example a title of "Container" on an element
      // named "Engine" becomes "Engine".
      if (versionLastWritten <= mRCVersion1_7_0_18)
      {
        //default container titles to name
        if (mTitle == "Container")
        {
          mTitle = mName;
          result = true;
        }
        if (string.IsNullOrEmpty(mTitle))
        {
          mTitle = mName;
          result = true;
        }
        if (mDescription == strNoEntry)
        {
          mDescription = string.Empty;
          result = true;
        }
      }
      return result;
    }
    public override void adjustDependentNames(BoxElement sourceElement, string oldName, string newName)
    {
    }
    public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);

    [Browsable(false)]
    public int[] AutoCellWidth { get => mAutoCellWidth; set => mAutoCellWidth = value; }
  }

  public sealed class MeasurementContainerListElement : MeasurementContainerElement
  {
    /// <summary>
    /// These are exactly the three drag types that createElements turns into child elements.
    /// </summary>
    private static readonly DragType[] mSupportedTypes = { DragType.Channel, DragType.SingleValue, DragType.String };

    public MeasurementContainerListElement() : this(App.Properties.Resources.strMuVMeasList) { }
    public MeasurementContainerListElement(string name) : base(name) { }

    /// <summary>
    /// Deleting the list's last child also removes the list.
    /// </summary>
    public override bool RemoveWhenRemovingLastChild => true;

    [Browsable(false), XmlIgnore]
    public override string Name { get => base.Name; set => base.Name = value; }

    [FilterAttribute(FilterKind.Project)]
    [Browsable(true)]
    public override bool FontAutoSize { get => base.FontAutoSize; set => base.FontAutoSize = value; }

    /// <summary>
    /// The font is persisted through DFont; the Font property only converts to and from this
    /// serializer.
    /// </summary>
    private MeasurementElement.FontSerializer mDFont = new MeasurementElement.FontSerializer("Microsoft Sans Serif", FontStyle.Regular, 8.25f);
    private HorizontalAlignment mTextAlignment = HorizontalAlignment.Right;
    private ContentAlignment mUnitAlignment = ContentAlignment.MiddleLeft;
    public override DragType[] getSupportedDragDropTypes() => mSupportedTypes;
    public override string GetDeleteMessageName() => App.Properties.Resources.strMuVMeasList + " (" + Name + ")";
    public override void addCommandsOnDelete(List<ICmd> commandList, BoxElementList selectedElements)
    {
      //set size to original 4 element size FIRST in the delete command list (then do whatever is needed to delete the children)
      commandList.Add(new CmdValueChanged(this, "Size", Size, getInitialSize()));
      base.addCommandsOnDelete(commandList, selectedElements);
    }
    //4 label sizes as default
    public override Size getInitialSize() => new Size(DefaultCtrlSize.Width, DefaultCtrlSize.Height * 4);
    public override void createElements(BoxElementSet elementLabels, Point preferredPosition, Type preferredContainer, List<ICmd> cmds,
      object groupTag, bool executeCommands)
    {
      // Keys that do not implement IDragDropType are skipped without any command.
      foreach (var dragDrop in elementLabels.Keys.OfType<IDragDropType>())
      {
        MeasurementElement newElem;
        switch (dragDrop.getDragType())
        {
          case DragType.Channel:
            newElem = new MeasurementChannelElement(dragDrop.Name);
            cmds.Add(new CmdAddNode(this, newElem));
            break;

          case DragType.SingleValue:
            var charac = dragDrop as Characteristic;
            newElem = new MeasurementNumericUpDownElement(dragDrop.Name, charac.IsVerbal);
            cmds.Add(new CmdAddNode(this, newElem));
            break;

          case DragType.String:
            newElem = new MeasurementStringElement(dragDrop.Name);
            cmds.Add(new CmdAddNode(this, newElem));
            break;

          default:
            // Unsupported drag types skip the link and user defaults below, so they add nothing to
            // cmds.
            continue;
        }
        //Add the link to the command.
        cmds.Add(new CmdAddLink(newElem, dragDrop as BoxElement));
        //Set basic user default settings
        newElem.setUserDefaults();
      }

      //Create compound command for the entire drag/drop operation and add into stack
      if (cmds.Count > 0 & executeCommands == true)
      {
        // Each handled item adds two commands, a node and a link, so halving the count gives the
        // element count; three dropped channels give six commands and "Added 3 elements". When
        // executeCommands is false the commands stay in cmds for the caller to run.
        var cmd = new CmdActionList(cmds, string.Format("Added {0} elements to {1}.", (cmds.Count / 2), mName)) { Group = groupTag };
        CmdStack.add(cmd, true);
      }
    }
    protected override bool checkProjectLoadState(ApplicationVersion versionLastWritten, BoxElement parentElement, bool calledFromImport)
    {
      bool setAsChanged = base.checkProjectLoadState(versionLastWritten, parentElement, calledFromImport);
      // move label elements out of the list into its parent
      for (int i = mChildElements.Count - 1; i >= 0; i--)
      {
        if (mChildElements[i] is MeasurementLabelElement child)
        {
          // The label is added to the parent's children, dropped from this list, and then given
          // the new parent, so it ends up attached to exactly one owner.
          Parent.ChildElements.Add(child);
          mChildElements.RemoveAt(i);
          child.Parent = Parent;
          setAsChanged = true;
        }
      }

      return setAsChanged;
    }

    [Browsable(false)]
    public MeasurementElement.FontSerializer DFont
    {
      get => mDFont;
      set => mDFont = value;
    }

    [XmlIgnore]
    [FilterAttribute(FilterKind.Project)]
    [Description("The font used for the data text of the control.")]
    [Category("Appearance "), DisplayName("Data Font")]
    [TypeConverter(typeof(MeasurementElement.FontTypeConverter))]
    public Font Font
    {
      // Builds a new Font on each read from the serialized name, size and style.
      get => new Font(this.mDFont.Name, this.mDFont.Size, this.mDFont.Style);
      // Stores only name, style and size, in the order the serializer constructor takes them.
      set => SetValue(ref mDFont, new MeasurementElement.FontSerializer(value.Name, value.Style, value.Size));
    }

    [FilterAttribute(FilterKind.Project)]
    [DefaultValue(ContentAlignment.MiddleLeft)]
    [Editor(typeof(ContentAlignmentEditor), typeof(UITypeEditor))]
    [Category("Appearance ")]
    [DisplayName("Description alignment")]
    [Description("Modify the text alignment of the description.")]
    public ContentAlignment DescriptionTextAlignment
    {
      // Reads and writes the inherited TextAlign, so the description alignment has no field of its
      // own here.
      get => TextAlign;
      set => TextAlign = value;
    }

    [FilterAttribute(FilterKind.Project)]
    [DefaultValue(ContentAlignment.MiddleLeft)]
    [Editor(typeof(ContentAlignmentEditor), typeof(UITypeEditor))]
    [Category("Appearance ")]
    [DisplayName("Unit alignment")]
    [Description("Modify the text alignment of the unit.")]
    public ContentAlignment UnitTextAlignment
    {
      get => mUnitAlignment;
      set => SetValue(ref mUnitAlignment, value);
    }

    [FilterAttribute(FilterKind.Project)]
    [DefaultValue(HorizontalAlignment.Right)]
    [Category("Appearance ")]
    [DisplayName("Value alignment")]
    [Description("Modify the text alignment of the value.")]
    public HorizontalAlignment TextAlignment
    {
      get => mTextAlignment;
      set => SetValue(ref mTextAlignment, value);
    }

    protected override bool SynchronizeTitleWithName => false;
    /// <summary>
    /// Writes the bounds directly and keeps the location, without going through the Size property
    /// or SetValue, so no change command is recorded.
    /// </summary>
    public void SetSize(Size size) => mBoundsPixel = new Rectangle(mBoundsPixel.Location, size);

    /// <summary>
    /// Overridden again so the visitor receives the list type rather than the base container.
    /// </summary>
    public override T Accept<T>(IImportVisitor<T> visitor) => visitor.Visit(this);
  }
}
