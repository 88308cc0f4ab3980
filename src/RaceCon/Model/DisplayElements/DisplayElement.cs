namespace RaceCon.Model.DisplayElements
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using RaceCon.Model.Devices;
    using RaceCon.Model.Signals;

    using CoverageExcludeAttribute = System.Diagnostics.CodeAnalysis.ExcludeFromCodeCoverageAttribute;


    /// <summary>
    /// Abstract element class for display.
    /// </summary>
#pragma warning disable RCQUAL15
    [global::CoverageExcludeAttribute]
    public abstract class DisplayElement : SingleChannelReference, GuiLayer.IToolboxItem
    {
        #region Methods

        /// <summary>
        /// Determines whether the data can be exported to the element browser.
        /// </summary>
        public override bool canExport()
        {
            return true;
        }

        /// <summary>
        /// Sets the index of the category.
        /// </summary>
        /// <param name="index">The index.</param>
        void GuiLayer.IToolboxItem.setCategoryIndex(int index)
        {
        }
        #endregion // Methods

        #region public Methods

        int GuiLayer.IToolboxItem.getCategoryIndex()
        {
            // The category order is numeric fields, then bars, alarm and shift LEDs; -1 means any
            // other element.
            if(this is DisplayNumericElement || this is DisplayNumericLargeElement)
            {
                return 0;
            }
            if (this is DisplayBargraphElement || this is DisplayUnibarElement)
            {
                return 1;
            }
            if (this is DisplayAlarmElement)
            {
                return 2;
            }
            if (this is DisplayShiftLEDElement)
            {
                return 3;
            }
            return -1;      // other
        }

        /// <summary>
        /// Gets the tool tip text.
        /// </summary>
        /// <returns></returns>
        string GuiLayer.IToolboxItem.getToolTipText()
        {
            // Tooltip sizes are always measured in the grid units of display definition 1, using
            // integer division.
            var gridSize = GroupDisplay.mDisplayDefinition[1].sizeGrid;

            if (this is DisplayVisibleElement)
            {
                var disVisibleElem = (this as DisplayVisibleElement);
                // For example, a 120x40 element on a 10x8 grid is shown as "12x5".
                var sizeUnit = new Size(disVisibleElem.Size.Width / gridSize.Width, disVisibleElem.Size.Height / gridSize.Height);

                if (disVisibleElem is DisplayNumericElement || disVisibleElem is DisplayNumericLargeElement)
                {
                    string strText = string.Format("Size:\t\t{1}{0}Border:\t\t{2}{0}ForeColor:\t{3}{0}BackColor:\t{4}{0}"
                                            , Environment.NewLine
                                            , string.Format("{0}x{1}", sizeUnit.Width, sizeUnit.Height)
                                            , GuiLayer.EnumDesc.GetDescription(disVisibleElem.BorderType)
                                            , disVisibleElem.Foreground
                                            , disVisibleElem.Background);
                    return strText;
                }

                if (disVisibleElem is DisplayBargraphElement)
                {
                    string strText = string.Format("Size:\t\t{1}{0}Border:\t\t{2}{0}ForeColor:\t{3}{0}BackColor:\t{4}{0}"
                                            , Environment.NewLine
                                            , string.Format("{0}x{1}", sizeUnit.Width, sizeUnit.Height)
                                            , GuiLayer.EnumDesc.GetDescription(disVisibleElem.BorderType)
                                            , disVisibleElem.Foreground
                                            , disVisibleElem.Background);
                    return strText;
                }

                if (disVisibleElem is DisplayUnibarElement)
                {
                    string strText = string.Format("Size:\t\t{1}{0}Border:\t\t{2}{0}ForeColor:\t{3}{0}BackColor:\t{4}{0}"
                                            , Environment.NewLine
                                            , string.Format("{0}x{1}", sizeUnit.Width, sizeUnit.Height)
                                            , GuiLayer.EnumDesc.GetDescription(disVisibleElem.BorderType)
                                            , disVisibleElem.Foreground
                                            , disVisibleElem.Background);
                    return strText;
                }

                if (disVisibleElem is DisplayAlarmElement)
                {
                    // Only the alarm tooltip adds a message line, and it has no trailing newline.
                    string strText = string.Format("Size:\t\t{1}{0}Message:\t{2}{0}Border:\t\t{3}{0}ForeColor:\t{4}{0}BackColor:\t{5}"
                                            , Environment.NewLine
                                            , string.Format("{0}x{1}", sizeUnit.Width, sizeUnit.Height)
                                            , (disVisibleElem as DisplayAlarmElement).LimitString
                                            , GuiLayer.EnumDesc.GetDescription(disVisibleElem.BorderType)
                                            , disVisibleElem.Foreground
                                            , disVisibleElem.Background);
                    return strText;
                }
            }
            // Elements that are not visible elements, or are of other visible types, show just
            // their name.
            return mName;
        }

        /// <summary>
        /// Gets the tool tip title.
        /// </summary>
        /// <returns></returns>
        string GuiLayer.IToolboxItem.getToolTipTitle()
        {
            return string.Empty;
        }

        /// <summary>
        /// Gets the context menu items.
        /// </summary>
        /// <returns></returns>
        ToolStripMenuItem[] GuiLayer.IToolboxItem.getContextMenuItems()
        {
            return null;   //no specific context menu for display elements
        }

        /// <summary>
        /// Gets the tool tip icon.
        /// </summary>
        /// <returns></returns>
        ToolTipIcon GuiLayer.IToolboxItem.getToolTipIcon()
        {
            return ToolTipIcon.Info;    //default tooltip Icon
        }

        // Sets a valid name for the toolbox item
        public virtual void setToolboxItemName(string newName)
        {
            // The name is made valid and unique against its siblings under the same parent before
            // it is stored.
            mName = this.GetValidName(newName, this.Parent);
        }
        #endregion

        #region Locale Properties

        /// <summary>
        /// Gets or sets the name of the display element.
        /// </summary>
        /// <value>The name of the display element.</value>
        public override string Name
        {
            get => this.mName;
            set => this.mName = value;
        }

        /// <summary>
        /// Gets the type of the document the element is used in.
        /// </summary>
        /// <returns>The type of the document.</returns>
        public sealed override DocumentType getDocumentType()
        {
            return DocumentType.Unknown;
        }  

        /// <summary>
        /// Get the link type.
        /// </summary>
        /// <returns>The linkt type of the element.</returns>
        public sealed override LinkType getLinkType()
        {
            return LinkType.Destination;
        }

        [System.ComponentModel.Browsable(false)]
        [System.Xml.Serialization.XmlIgnore]
        public virtual int ElementId
        {
            // Elements without an element id always report -1, and assignments to it are ignored.
            get => -1;
            set { }
        }
        #endregion


        public Channel getLinkedChannel()
        {
            return this.getRefElement<Channel>();
        }

        #region Private Attributes

        /// <summary>
        /// Name (title) of the display element.
        /// </summary>
        protected string mName = string.Empty;

        #endregion
    }
#pragma warning restore RCQUAL15
}
