/*
 * Models a named page set of a display device and its child pages. The constructor builds one
 * plain page, an alarm page and an all page, filling the alarm page from the toolbox alarm areas
 * when the platform is a DDU10. SerializeTo writes the set as a PageSet element: plain pages are
 * numbered from 1 and capped by the parent's maximum, and the alarm and all pages follow. The
 * context menu adds pages up to that maximum and activates the set on a connected device.
 * Activation writes the name to a characteristic, pulses a trigger characteristic and then resets
 * the device over the remote shell.
 */
using eu.torvirix.DraroTorRaceCon.Repository.XmlFile.ToolBox.XeControls.AlarmTag;
using App.Properties;
using RaceCon.Common;
using RaceCon.DeviceLayer;
using RaceCon.FunctionLayer.BoxModel;
using RaceCon.GuiLayer;
using RaceCon.Model.Signals;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Xml;
using RaceCon.GuiLayer.Ribbon;

namespace RaceCon.Model.Devices
{
    public sealed class DisplayStyle : BoxElement, IDisplayXmlWriter, IDisplayPageHandler, IImportElement
    {
        /// <summary>
        /// Characteristic whose value holds the name of the active page set; its string form is
        /// compared with Name to check the menu item and to skip redundant writes.
        /// </summary>
        public const string DisplayPageSetCharacteristic = "DISP_PAGESET";
        /// <summary>
        /// Trigger characteristic that is driven to 1.0 and back to 0.0 after the page set name has
        /// been written.
        /// </summary>
        private const string DisplayPageSetWriteCharacteristic = "DISP_PAGESET_WRITE";
        /// <summary>
        /// Milliseconds slept after each trigger write, so a full pulse blocks the calling thread
        /// for up to three waits (750 ms).
        /// </summary>
        private const int WaitTimeBetweenPageSetValueWrite = 250;

        /// <summary>
        /// Backing field for Name; the constructor assigns it directly, bypassing the SetValue path
        /// used by the property setter.
        /// </summary>
        private string name;

        public DisplayStyle() { }

        /// <summary>
        /// Area strings go through int.Parse, so a non-numeric index, position or size throws
        /// FormatException here; for any platform that is not a DDU10 the alarm page stays empty.
        /// </summary>
        public DisplayStyle(Platform logger, string name)
        {
            this.name = name;
            var alarmpage = new DisplayAlarmPage();

            DDU10 ddu = logger as DDU10;
            if (ddu != null)
            {
                foreach (MxeArea area in ddu.GetToolbox().MxeAlarms.Areas)
                {
                    // Each toolbox area becomes one alarm area child carrying its index, name, X,
                    // Y, width and height.
                    alarmpage.AddBoxElement(new DisplayAlarmArea(int.Parse(area.MxaIdx), 
                                                                 area.MxaName,
                                                                 int.Parse(area.MxaX),
                                                                 int.Parse(area.MxaY),
                                                                 int.Parse(area.MxaWidth),
                                                                 int.Parse(area.MxaHeight)), false);
                }
            }

            // This single add call runs the overridden AddBoxElement once, so configurationChanged
            // fires once for all three children.
            AddBoxElement(new BoxElement[]
            {
                new DisplayPage(),
                alarmpage,
                new DisplayPageAll(),
            }, false);
        }

        /// <summary>
        /// Refuses the add with a log message when the parent's limit is reached; for example, with
        /// 3 pages and a maximum of 3 nothing is added.
        /// </summary>
        public void OnAddPage(object sender, EventArgs e)
        {
            var pages = getDirectBoxElementList<DisplayPage>();

            if (pages.Count >= GetMaxPages())
            {
                MessageModel.AddLogMessage(LogLevel.Message, Resources.strTooManyDisplayPagesDefined, this, false);
                return;
            }

            // The new page goes through the command stack rather than being added directly, at an
            // insertion index equal to the current page count.
            CmdStack.add(new CmdAddNode(this, new DisplayPage(), pages.Count), true);
        }

        public int GetMaxPages()
        {
            // Delegates to the parent; a parent that does not implement IDisplayPageHandler throws
            // InvalidCastException, and a null parent throws NullReferenceException.
            return ((IDisplayPageHandler) Parent).GetMaxPages();
        }

        /// <summary>
        /// The index argument is ignored and numbering restarts at 1. Example: with a maximum of 3
        /// and 5 pages, pages 1–3 are written, the alarm page gets 4 and the all page gets 5, and
        /// the last two plain pages are dropped.
        /// </summary>
        public void SerializeTo(XmlWriter tw, int index)
        {
            tw.WriteStartElement("PageSet");
            tw.WriteAttributeString("name", Name);

            int index1 = 1;
            var list = getDirectBoxElementList<DisplayPage>();
            foreach (DisplayPage displayPage in list)
            {
                // The counter only advances on a written page, so this stops once the maximum
                // number has been emitted.
                if (index1 > GetMaxPages())
                    break;
                if (displayPage is IDisplayXmlWriter displayXmlWriter)
                {
                    displayXmlWriter.SerializeTo(tw, index1++);
                }
            }

            ((IDisplayXmlWriter)getDirectBoxElement<DisplayAlarmPage>()).SerializeTo(tw, index1++);
            ((IDisplayXmlWriter)getDirectBoxElement<DisplayPageAll>()).SerializeTo(tw, index1++);
            tw.WriteEndElement();
        }

        protected override NameUniqueType NameUniqueType => NameUniqueType.OwnChildLevel;

        [Filter]
        public override string Name
        {
            get => name;
            // Renames go through SetValue with the display config part, unlike the constructor's
            // direct field assignment.
            set => SetValue(ref name, value, DeviceConfigPart.RecordingOrDisplayConfig);
        }

        protected override NameValidationType NameValidationType => NameValidationType.DisplayStyle;

        /// <summary>
        /// Every addition, imported or not, is followed by configurationChanged after the base
        /// class has inserted the elements.
        /// </summary>
        public override void AddBoxElement(BoxElement[] elements, bool isFromImport, int index = -1)
        {
            base.AddBoxElement(elements, isFromImport, index);
            configurationChanged();
        }

        /// <summary>
        /// A reorder raises configurationChanged at most once, and only when at least one moved
        /// element is a DisplayPage; the break prevents repeated notifications.
        /// </summary>
        public override void changedBoxElementIndex(BoxElement[] elements)
        {
            base.changedBoxElementIndex(elements);
            foreach (BoxElement element in elements)
            {
                if (element is DisplayPage)
                {
                    configurationChanged();
                    break;
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Any DisplayStyle argument is routed to the typed Equals, which compares the base
            // state and the name.
            return obj is DisplayStyle style && Equals(style);
        }

        public override int GetHashCode()
        {
            return 0;
        }

        public override VisibilityType getVisibilityType(bool testHidden = true)
        {
            // Any visibility other than None is reported as ProjectView.
            return base.getVisibilityType(testHidden) == VisibilityType.None
                ? VisibilityType.None
                : VisibilityType.ProjectView;
        }

        public static string getDisplayTypeName()
        {
            return Resources.strPageSetName;
        }

        public override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }

        /// <summary>
        /// Starts from the base items plus delete, cut, copy and paste, then appends the activation
        /// item and, when editable, puts the add-page item at the top.
        /// </summary>
        public override List<ToolStripItem> getCMItems(RibbonPageType ribbonView)
        {
            List<ToolStripItem> items = base.getCMItems(ribbonView);
            getBasicCMItems(BasicBoxElementTasks.Delete | BasicBoxElementTasks.CutAndCopy | BasicBoxElementTasks.Paste,
                items);

            // Stays null when there is no DDU10 ancestor or no such characteristic, which leaves
            // the activation item unchecked.
            var pageSetCharacteristic = getParent<DDU10>()?.GetByName<Characteristic>(DisplayPageSetCharacteristic);

            //Insert Menu for "active page set".
            ToolStripMenuItem activatePageSetMenuItem = new ToolStripMenuItem
            {
                Text = Resources.strActivePageSet,
                Enabled = getParent<Device>()?.ConnectionState == ConnectionState.Connected,
                Checked = pageSetCharacteristic != null &&
                          pageSetCharacteristic.ValueWP.ToString().Equals(Name),
            };

            // Registrieren des Ereignishändlers
            activatePageSetMenuItem.Click += SetActiveStyleMenuItemClick;

            items.Add(activatePageSetMenuItem);

            // The add-page entry appears only when the set is unprotected and the parent can
            // report a page limit; at the limit it is shown but disabled.
            if (!IsProtected(false))
            {
                IDisplayPageHandler displayPageHandler = Parent as IDisplayPageHandler;
                if (displayPageHandler != null)
                {
                    int count = getDirectBoxElementList<DisplayPage>().Count;
                    int maxPages = displayPageHandler.GetMaxPages();
                    // The separator is inserted at index 0 first, so the menu item inserted next
                    // at index 0 ends up above it.
                    items.Insert(0, new ToolStripSeparator());
                    items.Insert(0, new ToolStripMenuItem(Resources.strAddDisplayPage, Resources.add_page, OnAddPage)
                    {
                        Enabled = count < maxPages
                    });
                }
            }
            return items;
        }

        public override Image getImageSmall2D()
        {
            return Resources.DisplayStyle;
        }

        public override bool canDelete()
        {
            // Deletion requires a parent and an unprotected set, and keeps at least one
            // DisplayStyle under that parent.
            return Parent != null && !IsProtected(false) && Parent.getDirectBoxElementList<DisplayStyle>().Count > 1;
        }

        public override void BeforeCorrespondingDocumentOpen()
        {
            // Opening the document makes this set the active page set of the enclosing group
            // display, if there is one.
            GroupDisplayDDU10 groupDisplayDdU10 = getParent<GroupDisplayDDU10>();
            if (groupDisplayDdU10 != null)
                groupDisplayDdU10.ActivePageSet = this;
        }

        public override bool canCopy()
        {
            return true;
        }

        public bool Equals(DisplayStyle other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Equality needs matching base state and identical name fields, using an ordinal
            // string comparison.
            return base.Equals(other) && string.Equals(name, other.name);
        }

        private void SetActiveStyleMenuItemClick(object sender, EventArgs e)
        {
            // The device is reset even when ActivateWithoutReset returned early because the
            // characteristic already held this name.
            ActivateWithoutReset();

            var ddu = getParent<DDU10>();
            var shellService = ddu?.RemoteShellService;
            if (shellService == null)
            {
                RcLogger.Error(this, "Remote shell service is not configured.");
                return;
            }

            // A failed connect logs the error text from ForceError; a successful one is unwrapped
            // with Force, and the using block disposes the connection after Reset.
            var telnet = shellService.Connect();
            if (telnet.IsSuccess)
            {
                using (var connection = telnet.Force())
                {
                    connection.Reset();
                }
            }
            else
            {
                RcLogger.Error(this, "An error occurred while trying to connect to the device over telnet while activating display style. " + telnet.ForceError());
            }
        }

        /// <summary>
        /// Runs only with both a group display and a DDU10 ancestor, and returns early when the
        /// page set characteristic is missing or already equals Name. The name is written as a
        /// physical value; only after that write succeeds is the trigger pulsed.
        /// </summary>
        public void ActivateWithoutReset()
        {
            GroupDisplayDDU10 groupDisplayDdU10 = getParent<GroupDisplayDDU10>();
            if (groupDisplayDdU10 != null)
            {
                DDU10 ddu10 = getParent<DDU10>();
                if (ddu10 != null)
                {
                    Characteristic finding = ddu10.GetByName<Characteristic>(DisplayPageSetCharacteristic);
                    if (finding == null || finding.ValueWP.ToString().Equals(Name))
                        return;
                    if (finding.ValueWP.setValues(ValueObjectFormat.Physical, ValueRequestType.FncValues, Name, false) && finding.write2ECU(null))
                    {
                        // When the trigger characteristic is absent, the name write stands alone
                        // with no pulse.
                        finding = ddu10.GetByName<Characteristic>(DisplayPageSetWriteCharacteristic);
                        if (finding != null)
                        {
                            try
                            {
                                Cursor.Current = Cursors.WaitCursor;
                                // object.Equals only matches a boxed double 0.0; any other value,
                                // including a boxed integer 0, first forces the trigger to 0.0,
                                // followed by a wait, so the next step is a 0-to-1 change.
                                if (
                                    !object.Equals(finding.ValueWP.getValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, true), 0.0))
                                {
                                    if (!finding.ValueWP.setValues(ValueObjectFormat.Raw,
                                        ValueRequestType.FncValues, 0.0, false) || !finding.write2ECU(null))
                                    {
                                        RcLogger.Error(this, string.Format("Unable to set the characteristic \"{0}\" to false.", finding.Name));
                                        return;
                                    }
                                    Thread.Sleep(WaitTimeBetweenPageSetValueWrite);
                                }

                                // Raises the trigger to 1.0 and waits; any failure logs the error
                                // and leaves the pulse unfinished.
                                if (!finding.ValueWP.setValues(ValueObjectFormat.Raw, ValueRequestType.FncValues, 1.0, false) || !finding.write2ECU(null))
                                {
                                    RcLogger.Error(this, string.Format("Unable to set the characteristic \"{0}\" to true.", finding.Name));
                                    return;
                                }
                                Thread.Sleep(WaitTimeBetweenPageSetValueWrite);

                                // Returns the trigger to 0.0 so it rests at zero after the pulse.
                                if (!finding.ValueWP.setValues(ValueObjectFormat.Raw,
                                    ValueRequestType.FncValues, 0.0, false) || !finding.write2ECU(null))
                                {
                                    RcLogger.Error(this, string.Format("Unable to set the characteristic \"{0}\" to false.", finding.Name));
                                    return;
                                }

                                Thread.Sleep(WaitTimeBetweenPageSetValueWrite);
                            }
                            finally
                            {
                                // Runs on every exit, including the early returns, so the wait
                                // cursor is always cleared.
                                Cursor.Current = Cursors.Default;
                            }
                        }
                    }
                    else
                        RcLogger.Error(this, "Unable to set the characteristic \"" + finding.Name + "\" to \"" + Name +
                                         "\".");
                }
            }
        }

        public T Accept<T>(IImportVisitor<T> visitor)
        {
            // Double dispatch: the visitor's overload for DisplayStyle produces the result.
            return visitor.Visit(this);
        }
    }
}
