/*
 * Turns a selected box element into display data (titles, description, channel and source images)
 * that ChannelInfoCtrl.UpdateChannelInfo reads. The static getInfos picks a subclass by the
 * element's type and calls its visit, which resolves the element to the data element behind it: a
 * linked channel, characteristic, logger or referenced channel. visit then fills the properties
 * through buildDefaultInfos or buildDefaultBasicInfos. Each getInfos call builds a fresh
 * collector, so properties that no path sets stay null. The chart collector merges the data of
 * several channels into one title, description and source list.
 */
namespace RaceCon.GuiLayer
{
    using App.Properties;
    using RaceCon.Common;
    using RaceCon.Model;
    using RaceCon.Model.DisplayElements;
    using RaceCon.Model.Signals;
    using System;
    using System.Drawing;
    using System.Linq;
    using MeasurementElements = RaceCon.Model.MeasurementElements;
    using Devices = RaceCon.Model.Devices;

    /// <summary>
    /// Setters are protected, so only a subclass's visit fills an instance.
    /// </summary>
    public abstract class InfoCollector
    {
        #region Current ChannelInfos 
        public String ChannelTitle { get; protected set; }

        public String ChannelDescr { get; protected set; } 

        private Image mChannelmage;
        public Image ChannelImage
        {
            get { return mChannelmage; }
            protected set
            {
                // The previously held image is disposed before it is replaced, because the
                // collector owns its copy; assigning null only clears it.
                if (mChannelmage != null)
                {
                    mChannelmage.Dispose();
                    mChannelmage = null;
                }
                // A new Bitmap copy is stored, so the collector's image does not depend on the
                // element's image object.
                if (value != null) mChannelmage = new Bitmap(value);
            }
        }
        #endregion

        #region Current ChannelInfos 
        public String SourceTitle { get; protected set; }

        private Image mSourceImage;
        public Image SourceImage
        {
            get { return mSourceImage; }
            protected set
            {
                // Same ownership rule as ChannelImage: the old copy is disposed and a new Bitmap
                // copy is held.
                if (mSourceImage != null)
                {
                    mSourceImage.Dispose();
                    mSourceImage = null;
                }
                if (value != null) mSourceImage = new Bitmap(value);
            }
        }
        #endregion

        #region public interface
        /// <summary>
        /// Get the information collecter for the given box element.
        /// </summary>
        /// <param name="element">Element to get the infos for.</param>
        /// <returns>InfoCollector or <b>null</b></returns>
        public static InfoCollector getInfos(BoxElement element)
        {
            // element must not be null, because its property is read first. The method returns
            // null when the element provides no data infos or when no type branch below matches.
            if (!element.ProvidesDataInfos)
                return null;
            InfoCollector cInfoColl = null;
            // Branches are tested in order and the first match wins, so an element that passes
            // several checks gets the earlier collector.
            if (element is MeasurementElements.MeasurementElement)
            {
                cInfoColl = new MeasurementInfoCollector();
                cInfoColl.visit(element);
            }
            else if (element is XmlDisplayElementBase)
            {
                cInfoColl = new XMLDisplayInfoCollector();
                cInfoColl.visit(element);
            }
            else if (element is Devices.LoggingChannelBase)
            {
                cInfoColl = new LoggingInfoCollector();
                cInfoColl.visit(element);
            }
            else if (element is Channel || element is Characteristic || element is Devices.Macro)
            {
                cInfoColl = new ChannelInfoCollector();
                cInfoColl.visit(element);
            }
            else if (element is SingleChannelReference)
            {
                cInfoColl = new RefChannelInfoCollector();
                cInfoColl.visit(element);
            }
            return cInfoColl;
        }
        #endregion

        #region protected help methods
        protected String getDefaultTitle(BoxElement element)
        {
            if (element == null)
                return String.Empty;

            String cDisplayName = element.DisplayName;
            IDragDropChannelType chn = element as IDragDropChannelType;
            // Only channel-like elements whose unit differs from the configured default unit get a
            // unit suffix, and then Name is used instead of DisplayName. For example, Name "Speed"
            // with unit "km/h" gives "Speed [km/h]".
            if(chn != null && chn.Unit != RcSettings.Default.strDefUnitDefault)
                cDisplayName = String.Format("{0} [{1}]", element.Name, chn.Unit);

            return cDisplayName;
        }
        
        protected String getDefaultDescr(BoxElement element)
        {
            // Elements whose data is not visible get the blocked text before any tooltip is built.
            // A null element skips this check and, not being an IDragDropType, falls through to
            // the no-details text.
            if (element != null && !element.isDataVisible(false))
                return Resources.strDataInfoBlockedDetails;

            if (element is IDragDropType)
                return ((IDragDropType)element).toToolTipText();

            return Resources.strDataInfoNoDetails;
        }

        protected void buildDefaultInfos(BoxElement element)
        {
            if (element == null)
                return;

            ChannelTitle = getDefaultTitle(element);
            ChannelDescr = getDefaultDescr(element);
            ChannelImage = element.getImageSmall2D();
            BoxElement device = element.getDevice();
            // Source title and image are set only when a device exists; otherwise they keep their
            // previous values, which are null on a fresh collector.
            if (device != null)
            {
                SourceTitle = String.Format(Resources.strDataInfoSource, device.Name);
                SourceImage = device.getImageSmall2D();
            }
        }

        protected void buildDefaultBasicInfos(BoxElement element)
        {
            if (element == null)
                return;

            // No images are set here, so ChannelImage and SourceImage remain null on this path.
            ChannelTitle = (!String.IsNullOrEmpty(element.Name)) ? element.Name : Resources.strNoTitleName;
            ChannelDescr = Resources.strDataInfoNoDetails;
            SourceTitle = Resources.strDataInfoViewNoProvider;
        }

        #endregion
        #region abstract methods
        protected abstract void visit(BoxElement element);
        #endregion
    }

    public sealed class ChannelInfoCollector : InfoCollector
    {
        protected override void visit(BoxElement element)
        {
            // The type is checked again, so any other element leaves every property unset.
            if (element is Channel || element is Characteristic || element is Devices.Macro)
            {
                buildDefaultInfos(element);
            }
        }
    }

    public sealed class MeasurementInfoCollector : InfoCollector
    {
        protected override void visit(BoxElement element)
        {
            // Elements without channels, and null, go to basic infos; for null that method returns
            // at once and nothing is set.
            if (!hasChannels(element))
            {
                buildDefaultBasicInfos(element);
                return;
            }

            // The casts pick the private overloads by static type; calling visit with the
            // BoxElement-typed argument would re-enter this method. The specific types are tested
            // before MeasurementElement, so an element that also passes that later check still
            // gets its dedicated handling.
            if (element is MeasurementElements.MeasurementCharsContainer)
            {
                this.visit((MeasurementElements.MeasurementCharsContainer)element);
                return;
            }

            if (element is MeasurementElements.MeasurementZGChartElement)
            {
                this.visit((MeasurementElements.MeasurementZGChartElement)element);
                return;
            }

            if (element is MeasurementElements.MeasurementElement)
            {
                this.visit((MeasurementElements.MeasurementElement)element);
                return;
            }
        }

        private bool hasChannels(BoxElement element)
        {
            return 
                element != null &&
                !(element is MeasurementElements.MeasurementImageElement) &&
                !(element is MeasurementElements.MeasurementLabelElement) &&
                !(element is MeasurementElements.MeasurementContainerListElement) &&
                !(element is MeasurementElements.MeasurementContainerElement);
        }

        private void visit(MeasurementElements.MeasurementElement element)
        {
            // When the linked element is missing or is not a BoxElement, the measurement itself
            // gets basic infos.
            BoxElement linkedDragDropElement = element.getLinkedDragDropElement() as BoxElement;
            if (linkedDragDropElement != null)
            {
                buildDefaultInfos(linkedDragDropElement);
                return;
            }
            buildDefaultBasicInfos(element);
        }

        private void visit(MeasurementElements.MeasurementCharsContainer element)
        {
            // Both bounds are checked, so -1 or an index past the end leaves everything unset. For
            // example, with 3 characteristics an index of 3 is skipped. Count and ElementAt each
            // enumerate the sequence.
            if (element.SelectedIndex > -1 &&
                element.SelectedIndex < element.LinkedCharacteristics.Count())
            {
                BoxElement characteristic = element.LinkedCharacteristics.ElementAt(element.SelectedIndex).Characteristic;
                if (characteristic != null)
                {
                    buildDefaultInfos(characteristic);
                }
            }
        }

        private void visit(MeasurementElements.MeasurementZGChartElement element)
        {
            System.Text.StringBuilder sbChnTitle = new System.Text.StringBuilder();
            System.Text.StringBuilder sbDeviceName = new System.Text.StringBuilder();
            System.Text.StringBuilder sbChnDscr = new System.Text.StringBuilder();
            System.Collections.Generic.List<BoxElement> lstDevices = new System.Collections.Generic.List<BoxElement>();
            System.Collections.Generic.List<BoxElement> lstChannels = new System.Collections.Generic.List<BoxElement>();
            // chartCount includes measurements whose Measurement is null, and the separator tests
            // below compare against it.
            int chartCount = element.ChartMeasurements.Count();
            foreach (var valueTuple in element.ChartMeasurements.Select((value, i) => (value, i)))
            {
                var chn = valueTuple.Item1;
                var indx = valueTuple.Item2;

                Channel refChn = chn.Measurement;
                if (refChn != null)
                {
                    sbChnTitle.Append(this.getDefaultTitle(refChn));
                    if (chartCount > 1 && chartCount - 1 != indx) { sbChnTitle.Append(", "); }

                    // Per-channel headings with a dashed rule appear only when the chart has more
                    // than one measurement. Example: channels A and B on device D give the title
                    // "A, B", a description of A, dashes, descA, a blank line, then B, dashes,
                    // descB, and the source "D".
                    if (chartCount > 1)
                    {
                        sbChnDscr.AppendLine(refChn.Name);
                        sbChnDscr.AppendLine("----------------------------------");
                    }

                    sbChnDscr.AppendLine(this.getDefaultDescr(refChn));
                    if (chartCount > 1 && chartCount - 1 != indx) { sbChnDscr.AppendLine(); }

                    BoxElement refProvider = refChn.getDevice();
                    // Devices are deduplicated, so two channels on the same device list it once;
                    // channels are kept in order, duplicates included.
                    if (refProvider != null && !lstDevices.Contains(refProvider)) { lstDevices.Add(refProvider); }
                    lstChannels.Add(refChn);
                }
            }

            // Device names are joined with ", ", with no trailing separator after the last one.
            for (int i = 0; i < lstDevices.Count; i++)
            {
                sbDeviceName.Append(lstDevices[i].Name);
                if (lstDevices.Count - 1 != i) { sbDeviceName.Append(", "); }
            }

            ChannelTitle = sbChnTitle.ToString();
            SourceTitle = sbDeviceName.ToString();
            ChannelDescr = sbChnDscr.ToString();

            // A channel's own image is used only when exactly one channel contributed; zero or
            // several get the generic resource image. The same rule applies to devices below.
            if (lstChannels.Count == 1)
            {
                ChannelImage = lstChannels[0].getImageSmall2D();
            }
            else
            {
                ChannelImage = Resources.ChnInfoChn;
            }

            if (lstDevices.Count == 1)
            {
                SourceImage = lstDevices[0].getImageSmall2D();
            }
            else
            {
                SourceImage = Resources.ChnInfoDevice;
            }
        }
    }

    public sealed class XMLDisplayInfoCollector : InfoCollector
    {
        protected override void visit(BoxElement element)
        {
            // Labels, pictures and null have no channels and get basic infos (nothing for null).
            if (!hasChannels(element))
            {
                buildDefaultBasicInfos(element);
                return;
            }

            // The alarm type is tested before XmlDisplayElementBase, and the casts select the
            // private overloads rather than recursing here.
            if (element is XmlDisplayAlarmElement)
            {
                this.visit((XmlDisplayAlarmElement)element);
                return;
            }

            if (element is XmlDisplayElementBase)
            {
                this.visit((XmlDisplayElementBase)element);
                return;
            }
        }

        private bool hasChannels(BoxElement element)
        {
            return
                element != null &&
                !(element is XmlDisplayLabelElement) &&
                !(element is XmlDisplayPictureElement);
        }

        /// <summary>
        /// Alarm element have two channels assigned (Value and Limit). The infos are built
        /// for each assigned channel in this order.
        /// </summary>
        private void visit(XmlDisplayAlarmElement elementAlarm)
        {
            System.Collections.Generic.List<Channel> lstChannels = new System.Collections.Generic.List<Channel>();
            lstChannels.Add(elementAlarm.ValChannelRef.Channel);
            lstChannels.Add(elementAlarm.LimitChannel);
            // Each non-null channel overwrites title, description and image in turn, so with both
            // present the Limit channel's data is shown. The source is replaced only if the Limit
            // channel has a device; otherwise the Value channel's source remains.
            for (int i = 0; i < lstChannels.Count; i++)
            {
                if (lstChannels[i] != null)
                    buildDefaultInfos(lstChannels[i]);
            }
        }

        private void visit(XmlDisplayElementBase element)
        {
            BoxElement dataEl = element.getLinkedChannel();
            // With no linked channel, the display element itself supplies the infos.
            if (dataEl == null)
                dataEl = element;

            buildDefaultInfos(dataEl);
        }
    }

    public sealed class LoggingInfoCollector : InfoCollector
    {
        protected override void visit(BoxElement element)
        {
            Devices.LoggingChannelBase cLogChn = element as Devices.LoggingChannelBase;
            if (cLogChn != null)
            {
                // The logger's linked channel is used when present; otherwise the logging channel
                // itself.
                BoxElement linkedLogger = (BoxElement)cLogChn.getLinkedChannel() ?? element;
                this.buildDefaultInfos(linkedLogger);
                return;
            }
            // Reached only for elements that are not logging channels; they get their own default
            // infos.
            this.buildDefaultInfos(element);
        }
    }

    public sealed class RefChannelInfoCollector : InfoCollector
    {
        protected override void visit(BoxElement element)
        {
            SingleChannelReference cRefChn = element as SingleChannelReference;
            if (cRefChn != null)
            {
                // The referenced Channel is used when it resolves; otherwise the reference element
                // itself supplies the infos.
                BoxElement refChn = cRefChn.getRefElement<Channel>() ?? element;
                this.buildDefaultInfos(refChn);
                return;
            }
            this.buildDefaultInfos(element);
        }
    }
}
