/*
 * Builds the DevExpress ribbon for the main window: pages, page categories, page groups, bar
 * items, the application menu, the quick-access toolbar and the help menu in the page header. Each
 * object is kept in a public field so other code can reach it. A caller passes a RibbonControl to
 * initialize, which stores it in mRibbon, creates the items through the factory helpers, links
 * many of them into groups or sub-menus, wires up the application button, and ends with
 * initializeOrder, which assigns MergeOrder values. The static factories take the ribbon as a
 * parameter. The instance overloads forward to them with mRibbon, so they only work once
 * initialize has set that field. Every factory registers its item, and any repository editor it
 * creates, with the ribbon before returning it.
 */
#region Imports

using System;
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using App.Properties;
using DevExpress.Utils;
using System.Windows.Forms;

#endregion

namespace RaceCon.GuiLayer.Ribbon
{
    /// <summary>
    /// Each instance holds one ribbon's worth of objects: its public fields are null until
    /// initialize fills them, and initializeOrder reads most of them. The two static fields below
    /// are the only state shared between instances.
    /// </summary>
    public sealed class RibbonResource
    {
        /// <summary>
        /// Static, so every instance and caller shares this one category object. It is created with
        /// no caption or colour, and nothing in this class adds it to a ribbon.
        /// </summary>
        public static readonly RibbonPageCategory DummyCategory = new RibbonPageCategory();
        /// <summary>
        /// Static and disabled from the start, so all instances see the same item. initializeOrder
        /// gives it MergeOrder 99, higher than any other value set in this class, which sorts it
        /// after the others wherever it is merged.
        /// </summary>
        public static BarButtonItem btnEmpty = new BarButtonItem { Enabled = false };

        #region Fields

        /// <summary>
        /// CreateCheckButton writes the numeric value of a member into BarButtonItem.GroupIndex.
        /// DevExpress treats check buttons that share a nonzero GroupIndex as a radio set, so
        /// checking one unchecks the others, while 0 leaves a check button independent. For
        /// example, the three visibility buttons all get 1 and exclude each other, whereas
        /// btnShowGrid gets None (0) and toggles on its own.
        /// </summary>
        public enum RibbonGroup
        {
            None = 0,
            Visibility = 1,
            Recording = 2,
            /// <summary>
            /// Shared by btnCMDataWP and btnCMDataRP, which both receive GroupIndex 3.
            /// </summary>
            WpRp = 3
        }

        /// <summary>
        /// Every public field from here on stays null until initialize assigns it. initializeOrder
        /// dereferences most of them, so calling it before initialize throws NullReferenceException
        /// on the first unset field.
        /// </summary>
        public RibbonPageCategory categoryCM;
        public RibbonPageCategory categoryDisplay;
        public RibbonPageCategory categorySystem;
        /// <summary>
        /// Pages and categories are created in initialize, but the shown code neither adds them to
        /// mRibbon nor places them in a category. Only their captions and MergeOrder values are set
        /// in this class.
        /// </summary>
        public RibbonPage pageSystem;
        public RibbonPage pageStatus;
        public RibbonPage pageTools;
        public RibbonPage pageLogger;
        public RibbonPage pageDisplay;
        public RibbonPage pageCM;
        public RibbonPage pageWindow;
        public RibbonPage pageDisplayFormat;
        public RibbonPage pageCMFolderSheets;
        public RibbonPage pageCMFormat;
        public RibbonPage pageToolbox;
        public RibbonPage pageEmpty;
        /// <summary>
        /// Some groups receive item links inside initialize, but this class does not place any
        /// group on a page, so group membership in a page is decided elsewhere.
        /// </summary>
        public RibbonPageGroup groupStatus;
        public RibbonPageGroup groupSystemSpecial;
        public RibbonPageGroup groupSystemDeviceSync;
        public RibbonPageGroup groupSystemDevicePin;
        public RibbonPageGroup groupSystemArrangement;
        public RibbonPageGroup groupSystemProjectSecurity;
        public RibbonPageGroup groupToolsExtras;
        public RibbonPageGroup groupLoggerRecording;
        public RibbonPageGroup groupLoggerCommunication;
        public RibbonPageGroup groupLoggerGroup;
        public RibbonPageGroup groupLoggerChannel;
        public RibbonPageGroup groupLoggerConditions;
        public RibbonPageGroup groupDisplayCommunication;
        public RibbonPageGroup groupDisplayPages;
        public RibbonPageGroup groupDisplayArrangement;
        public RibbonPageGroup groupDisplayStyle;
        public RibbonPageGroup groupDisplayData;
        public RibbonPageGroup groupDisplayFormat;
        public RibbonPageGroup groupDisplayCondFormatUpper;
        public RibbonPageGroup groupDisplayCondFormatLower;
        public RibbonPageGroup groupCMMeasuring;
        public RibbonPageGroup groupCMData;
        public RibbonPageGroup groupCMMeasFolder;
        public RibbonPageGroup groupCMMeasSheet;
        public RibbonPageGroup groupMode;
        public RibbonPageGroup groupCMArrangment;
        public RibbonPageGroup groupWindowsWindow;
        public RibbonPageGroup groupSettings;
        public RibbonPageGroup groupLoggerLogging;
        /// <summary>
        /// Built in initialize and assigned as the ribbon's application button drop-down. Its right
        /// pane hosts ctrlApplPane and its bottom pane hosts the Options and Exit buttons.
        /// </summary>
        public ApplicationMenu menuMain;
        public BarAndDockingController controllerRibbon;
        public ImageCollection imagesLarge;
        public ImageCollection imagesSmall;
        public BarButtonItem btnStatus;
        public BarButtonItem btnLicense;
        public BarButtonItem btnShowAll;
        public BarButtonItem btnRaceMode; 
        public BarButtonItem btnUndo;
        public BarButtonItem btnRedo;
        public BarSubItem btnUpdateFirmware;
        public BarButtonItem btnUpdateFirmware_MS3_4;
        public BarButtonItem btnUpdateFirmware_MS24_5;
        public BarButtonItem btnUpdateFirmware_MS15;
        public BarButtonItem btnUpdateFirmware_CANDevice;
        public BarButtonItem btnUploadSyslog;
        public BarButtonItem btnFormatUSBStick;
        public BarButtonItem btnCreate_Edit_Sensors;
        public BarButtonItem btnOptions;
        public BarSubItem btnClone;
        public BarButtonItem btnCloneExtract;
        public BarButtonItem btnCloneApply;
        public BarButtonItem btnConfigUpload;
        /// <summary>
        /// Built by createSplitMenuButton, so btnConfigUpload appears inside this button's
        /// drop-down rather than as a separate ribbon button.
        /// </summary>
        public BarButtonItemEx btnConfigDownload;
        public BarButtonItem btnChangeArchiv;
        public BarButtonItem btnChangeA2L;
        public BarButtonItem btnChangeFirmware;
        public BarButtonItem btnPbxManager;
        public BarButtonItem btnSetDate;
        public BarButtonItem btnWriteFileTo;
        public BarButtonItem btnReadFileFrom;
        public BarButtonItem btnSetSystemLogger;
        public BarButtonItem btnEnableLogging;
        public BarButtonItem btnSaveWPRP;        
        public BarButtonItem btnUnlock;
        /// <summary>
        /// A sub-menu whose entries are btnPinModify and btnPinDelete. Those two must already be
        /// assigned when btnPin is built, because createMenuButton links whatever the items array
        /// holds at call time, and a null entry would be linked as nothing useful.
        /// </summary>
        public BarSubItem btnPin;
        public BarSubItem btnSuperPin;
        public BarButtonItem btnPinModify;
        public BarButtonItem btnPinDelete;
        public BarButtonItem btnSuperPinModify;
        public BarButtonItem btnPinEmergencyUnlock;
        public BarButtonItem btnTurnLeft90;
        public BarButtonItem btnTurnRight90;
        public BarButtonItem btnTurn180;
        public BarStaticItem lblWorkspace;
        public BarButtonItem btnShowGrid;
        public BarButtonItem btnSnapToGrid;
        public BarSubItem btnVisiblity;
        public BarButtonItem btnVisiblityVisible;
        public BarButtonItem btnVisiblityDataInvisible;
        public BarButtonItem btnVisiblityObjectInvisible;
        /// <summary>
        /// Created through createSplitMenuButton, with btnProtectionSet and btnProtectionReset as
        /// its drop-down entries.
        /// </summary>
        public BarButtonItemEx btnProtection;
        public BarButtonItem btnProtectionSet;
        public BarButtonItem btnProtectionReset;
        public BarButtonItem btnProtectMeasurementSheet;
        public BarButtonItem btnRecordingAdd;
        public BarButtonItem btnRecordingRename;
        public BarButtonItem btnRecordingDelete;
        public BarSubItem btnRecordingDataFile;
        public BarButtonItem btnRecordingDataFileM01;
        public BarButtonItem btnRecordingDataFileM03;
        public BarButtonItem btnGroupAdd;
        public BarButtonItem btnGroupRename;
        public BarButtonItem btnGroupDelete;
        public BarButtonItem btnChannelAdd;
        public BarButtonItem btnChannelEdit;
        public BarButtonItem btnChannelDelete;
        public BarButtonItem btnConditionsAdd;
        public BarButtonItem btnConditionsRename;
        public BarButtonItem btnConditionsDelete;
        public BarButtonItem btnDisplayPagesAdd;
        public BarButtonItem btnDisplayPagesRename;
        public BarButtonItem btnDisplayPagesDelete;
        public BarEditItem<RepositoryItemColorEdit> btnDisplayPagesBackground;
        public BarSubItem btnDisplayArrangementCopyTo;
        public BarSubItem btnDisplayArrangementMoveTo;
        public BarSubItem btnDisplayArrangementChangeTo;
        public BarButtonItem btnDisplayArrangementShowAlarms;
        public BarButtonItem btnDisplayArrangementBringToFront;
        public BarButtonItem btnDisplayArrangementSendToBack;
        public BarButtonItem btnDisplayArrangementShowIDs;
        public BarButtonItem btnDisplayArrangementShowGrid;
        public BarButtonItem btnDisplayArrangementSnapToGrid;
        public BarButtonItem btnDisplayArrangementShowAllPages;
        public BarButtonItem btnCMMeasurementMeasuring;
        public BarButtonItem btnCMMeasurementRates;
        public BarButtonItemEx btnCMMeasurementRecording;
        public BarButtonItem btnCMMeasurementRecordingOptions;
        public BarStaticItem lblCMDataProject;
        public BarSubItem btnCMDataECU;
        public BarStaticItem lblCMDataDataset;
        public BarButtonItemEx btnCMDataWP;
        public BarButtonItem btnCMDataWPLoadFromFile;
        public BarButtonItem btnCMDataWPSaveToFile;
        public BarButtonItem btnCMDataWPImportParameterFile;
        public BarButtonItem btnCMDataWPExportParameterFile;
        public BarButtonItem btnCMDataWPToRP;
        public BarButtonItem btnCMDataWPRPDiff;
        public BarButtonItem btnCMDataRPToWP;
        public BarButtonItem btnCMDataRP;
        public BarButtonItem btnCMDataUpdateFirmware;
        public BarButtonItem btnCMDataChangeA2L;
        public BarButtonItem btnCMDataCreateDataset;
        public BarButtonItem btnCMDataOpenDataset;
        public BarButtonItem btnCMDataMergeCompareDataset;
        public BarButtonItem btnWindowsHideAll;
        public BarButtonItem btnWindowsProjectTree;
        public BarButtonItem btnWindowsDataView;
        public BarButtonItem btnWindowsToolbox;
        public BarButtonItem btnWindowsProperties;
        public BarButtonItem btnWindowsCANLog;
        public BarButtonItem btnWindowsSYSLog;
        public BarButtonItem btnWindowsInfoLog;
        public BarButtonItem btnWindowsDefault;
        public BarSubItem btnCMFSFolderOpen;
        public BarButtonItem btnCMFSFolderAdd;
        public BarButtonItem btnCMFSFolderDelete;
        public BarButtonItem btnCMFSSheetAdd;
        public BarButtonItem btnCMFSSheetDelete;
        public BarButtonItem btnCMFSSheetRename;
        public BarEditItem<RepositoryItemPopupContainerEdit> btnDisplayDataLinkedElement;
        public BarEditItem<RepositoryItemTextEdit> btnDisplayDataText;
        public BarButtonItem btnDisplayFormatSettings;
        public BarEditItem<RepositoryItemComboBox> btnDisplayFormatFontSize;
        public BarEditItem<RepositoryItemComboBox> btnDisplayFormatAlignment;
        public BarEditItem<RepositoryItemComboBox> btnDisplayFormatBorderStyle;
        public BarEditItem<RepositoryItemColorEdit> btnDisplayFormatForeground;
        public BarEditItem<RepositoryItemColorEdit> btnDisplayFormatBackground;
        public BarEditItem<RepositoryItemComboBox> btnDisplayFormatDisplaytype;
        public BarEditItem<RepositoryItemSpinEdit> btnDisplayFormatCFULimit;
        public BarEditItem<RepositoryItemColorEdit> btnDisplayFormatCFUForecolor;
        public BarEditItem<RepositoryItemColorEdit> btnDisplayFormatCFUBackcolor;
        public BarEditItem<RepositoryItemComboBox> btnDisplayFormatCFUBorderStyle;
        public BarEditItem<RepositoryItemSpinEdit> btnDisplayFormatCFLLimit;
        public BarEditItem<RepositoryItemColorEdit> btnDisplayFormatCFLForeColor;
        public BarEditItem<RepositoryItemColorEdit> btnDisplayFormatCFLBackColor;
        public BarEditItem<RepositoryItemComboBox> btnDisplayFormatCFLBorderStyle;
        public BarEditItem<RepositoryItemPopupContainerEdit> btnDisplayStyleItemContainer;
        public BarButtonItem btnDisplayFormatUseUpperLimit;
        public BarButtonItem btnDisplayFormatUseLowerLimit;

        public BarSubItem btnCMArrangementAlignment;
        public BarSubItem btnCMArrangementSpacing;
        public BarSubItem btnCMArrangementSizing;
        public BarButtonItem btnCMArrangementBringToFront;
        public BarButtonItem btnCMArrangementSendToBack;
        public BarSubItem btnCMArrangementChangeTo;
        public BarButtonItem btnCMArrangementShowGrid;
        public BarButtonItem btnCMArrangementSnapToGrid;
        public BarButtonItem btnCMArrangementDefaultSize;

        public BarButtonItem btnCMAlignmentLeft;
        public BarButtonItem btnCMAlignmentRight;
        public BarButtonItem btnCMAlignmentTop;
        public BarButtonItem btnCMAlignmentBottom;
        public BarButtonItem btnCMAlignmentHorizCenter;
        public BarButtonItem btnCMAlignmentVertiCenter;

        public BarButtonItem btnCMHorizontalEqual;
        public BarButtonItem btnCMHorizontalIncrease;
        public BarButtonItem btnCMHorizontalDecrease;
        public BarButtonItem btnCMHorizontalNoGap;
        public BarButtonItem btnCMVerticalEqual;
        public BarButtonItem btnCMVerticalIncrease;
        public BarButtonItem btnCMVerticalDecrease;
        public BarButtonItem btnCMVerticalNoGap;

        public BarButtonItem btnCMSizingSameHeight;
        public BarButtonItem btnCMSizingSameWidth;
        public BarButtonItem btnCMSizingSameSize;

        public BarButtonItem btnCMChangeToCircular;
        public BarButtonItem btnCMChangeToHorzBarGraph;
        public BarButtonItem btnCMChangeToTemperatur;
        public BarButtonItem btnCMChangeToVertBarGraph;
        public BarButtonItem btnCMChangeToNumeric;
        public BarButtonItem btnCMChangeToChannel;
        public BarButtonItem btnCMChangeToValue;
        public BarButtonItem btnCMChangeToBit;
        public BarButtonItem btnCMChangeToKnob;
        public BarButtonItem btnCMChangeToChart;
        public BarSubItem btnCMArrangementCopyToNew;
        public BarSubItem btnCMArrangementMLMoveTo;
        public BarButtonItem btnApplMenuNew;
        public BarButtonItem btnApplMenuOpen;
        public BarButtonItem btnApplMenuSave;
        public BarButtonItem btnApplMenuSaveAs;
        public BarButtonItem btnApplMenuPrint;
        public BarButtonItem btnApplMenuCloseProject;
        public ApplicationPane ctrlApplPane;
        /// <summary>
        /// Plain controls, not bar items: they live in menuMain's bottom pane container and are not
        /// registered in the ribbon's Items collection.
        /// </summary>
        public SimpleButtonEx btnApplMenuOptions;
        public SimpleButtonEx btnApplMenuExit;
        public BarSubItem btnHelp;
        public BarButtonItem btnHelpDocument;
        public BarButtonItem btnLogFolder;
        public BarButtonItem btnSendFeedback;
        public BarButtonItem btnAboutRacecon;
        /// <summary>
        /// The ribbon that every instance helper registers items and repository editors with. Only
        /// initialize sets it, so createComboButton, CreateColorButton, CreateTextBox or any other
        /// instance overload called earlier dereferences null.
        /// </summary>
        private RibbonControl mRibbon;
        
        #endregion

        #region Methods

        #region Creator

        /// <summary>
        /// Erstellt einen Menu Button ohne SuperTooltip
        /// </summary>
        public static BarSubItem createMenuButton(string caption, Image imageSmall, Image imageLarge, BarItem[] items, RibbonControl ribbon)
        {
            // Every caller in this class passes order 0 to CreateButton, so the item starts at
            // MergeOrder 0 until initializeOrder overwrites it.
            BarSubItem button = CreateButton<BarSubItem>(caption, imageSmall, imageLarge, ribbon, 0);

            // A null or empty array is accepted and yields a sub-item with no entries;
            // btnUpdateFirmware and btnClone are built this way in initialize.
            if (items == null || items.Length == 0)
            {
                return button;
            }

            // AddItems links each item into the sub-menu. The items were already added to the
            // ribbon's Items collection when they were created, so the sub-menu only holds links
            // to them and the same item can also be linked elsewhere.
            button.AddItems(items);

            return button;
        }
        
        /// <summary>
        /// Erstellt einen Dropdown-Button ohne Tooltip
        /// </summary>
        /// <param name="caption">Buttonbeschriftung</param>
        /// <param name="imageSmall">Buttonbild klein</param>
        /// <param name="imageLarge">Buttonbild groß</param>
        /// <param name="items">Untermenüpunkte</param>
        /// <param name="ribbon">Menu</param>
        /// <returns></returns>
        public static BarButtonItemEx createSplitMenuButton(string caption, Image imageSmall, Image imageLarge, RibbonControl ribbon, BarItem[] items)
        {
            // Unlike createMenuButton, this gives a button that has its own click action plus an
            // arrow that opens a popup. DropDown style is set before the items are checked, so a
            // null or empty list still yields an arrow-style button, just with no popup attached.
            BarButtonItemEx button = CreateButton<BarButtonItemEx>(caption, imageSmall, imageLarge, ribbon, 0);
            button.ButtonStyle = BarButtonStyle.DropDown;

            if (items == null || items.Length == 0)
            {
                return button;
            }

            PopupMenu menu = new PopupMenu();
            // The popup is tied to the same ribbon that owns the items, so it uses that ribbon's
            // bar manager when shown.
            menu.Ribbon = ribbon;

            // Items are added in array order, so the popup lists them top to bottom as passed; for
            // btnCMDataWP that means load, save, import and then export.
            foreach (BarItem item in items)
            {
                menu.AddItem(item);
            }

            // Assigning the popup as DropDownControl is what makes the arrow part of the button
            // open it.
            button.DropDownControl = menu;

            return button;
        }

        /// <summary>
        /// Erstellt einen einfachen BarButton mit einem großen Bild ohne Rand
        /// </summary>
        public static BarEditItem createImageButton(string caption, Image image, RibbonControl ribbon)
        {
            // The item gets an empty caption and no glyphs; the picture is shown by the embedded
            // button editor instead of by the bar item itself.
            BarEditItem button = CreateButton<BarEditItem>(String.Empty, null, null, ribbon, 0);

            RepositoryItemButtonEdit buttonEdit = new RepositoryItemButtonEdit();
            // A repository editor has to be in the RepositoryItems of the ribbon that shows the
            // item, which is why each factory that builds an editor adds it to the ribbon before
            // or right after assigning it.
            ribbon.RepositoryItems.Add(buttonEdit);
            button.Edit = buttonEdit;

            // The size is derived from the image with a fixed margin: a 32x32 image gives Width 42
            // and EditHeight 36. A null image throws here, so callers must always pass one.
            button.Width = image.Width + 10;
            button.EditHeight = image.Height + 4;
            // Click mode activates the editor on a single click instead of requiring it to be
            // focused first.
            button.EditorShowMode = EditorShowMode.Click;

            // With AutoHeight off, the EditHeight set above is kept instead of being recomputed
            // from the font.
            buttonEdit.AutoHeight = false;
            buttonEdit.Buttons.Add(new EditorButton(ButtonPredefines.Glyph));
            // Hiding the text part leaves only the editor buttons visible, so the item looks like
            // a bare image button.
            buttonEdit.TextEditStyle = TextEditStyles.HideTextEditor;
            buttonEdit.UseParentBackground = true;
            // No border plus the parent background lets the image sit flush with the ribbon.
            buttonEdit.BorderStyle = BorderStyles.NoBorder;

            // Index 1 targets the Glyph button added above, so this relies on that button being
            // second in Buttons, after the one button the editor holds on creation.
            buttonEdit.Buttons[1].Image = image;

            return button;
        }
        /// <summary>
        /// Builds the linked-element picker: an edit item whose popup container opens a
        /// PopupContainerChannelControl. The item is created with an empty caption, and the real
        /// caption is assigned after Edit. Only btnDisplayDataLinkedElement is built with it.
        /// </summary>
        private BarEditItem<RepositoryItemPopupContainerEdit> createChannelButton(string caption, Image imageSmall)
        { 
            BarEditItem<RepositoryItemPopupContainerEdit> button = CreateButton<BarEditItem<RepositoryItemPopupContainerEdit>>(string.Empty, imageSmall, null, mRibbon, 0);

            // Popup-Control für SelectButton
            RepositoryItemPopupContainerEdit container = new RepositoryItemPopupContainerEdit();
            mRibbon.RepositoryItems.Add(container);

            // Default mode raises EditValueChanged as soon as the value changes, not after the
            // delay that Buffered mode would add.
            container.EditValueChangedFiringMode = EditValueChangedFiringMode.Default;
            container.PopupControl = new PopupContainerChannelControl();

            button.Edit = container;
            button.Caption = caption;

            return button;
        }
        /// <summary>
        /// Same construction as createChannelButton, but the popup is an empty
        /// PopupContainerControl whose close button is hidden; its content is not filled here.
        /// btnDisplayStyleItemContainer is the only item built with it.
        /// </summary>
        private BarEditItem<RepositoryItemPopupContainerEdit> createStyleButtonDDU10(string caption, Image imageSmall)
        {
            BarEditItem<RepositoryItemPopupContainerEdit> button = CreateButton<BarEditItem<RepositoryItemPopupContainerEdit>>(string.Empty, imageSmall, null, mRibbon, 0);

            RepositoryItemPopupContainerEdit container = new RepositoryItemPopupContainerEdit();
            mRibbon.RepositoryItems.Add(container);

            container.EditValueChangedFiringMode = EditValueChangedFiringMode.Default;
            container.PopupControl = new PopupContainerControl();
            container.ShowPopupCloseButton = false;

            button.Edit = container;
            button.Caption = caption;

            return button;
        }

        /// <summary>
        /// An instance method that registers its combo box with mRibbon, so it needs initialize to
        /// have run. The drop-down list starts empty; no entries are added here.
        /// </summary>
        public BarEditItem<RepositoryItemComboBox> createComboButton(string caption, Image imageSmall)
        {
            BarEditItem<RepositoryItemComboBox> button = CreateButton<BarEditItem<RepositoryItemComboBox>>(string.Empty, imageSmall, null, mRibbon, 0);

            RepositoryItemComboBox combo = new RepositoryItemComboBox();
            mRibbon.RepositoryItems.Add(combo);

            button.Edit = combo;

            // DisableTextEditor makes the box select-only: the user can pick one of the list
            // entries but cannot type a value.
            button.Edit.TextEditStyle = TextEditStyles.DisableTextEditor;

            button.Caption = caption;
            
            return button;
        }

        /// <summary>
        /// Used for the upper and lower limit fields; the spin editor keeps its default range, step
        /// and format.
        /// </summary>
        private BarEditItem<RepositoryItemSpinEdit> createNumericButton(string caption, Image imageSmall)
        {
            BarEditItem<RepositoryItemSpinEdit> button = CreateButton<BarEditItem<RepositoryItemSpinEdit>>(string.Empty, imageSmall, null, mRibbon, 0);

            RepositoryItemSpinEdit spinner = new RepositoryItemSpinEdit();
            mRibbon.RepositoryItems.Add(spinner);

            button.Edit = spinner;

            button.Caption = caption;

            return button;
        }

        /// <summary>
        /// Erstellt einen Button mit dem entsprechendem MultistateImage
        /// </summary>
        public static BarEditItem createPictureButton(string caption, Image image, RibbonControl ribbon)
        {
            // Same sizing rule as createImageButton (a 32x32 image gives 42 by 36), but here the
            // picture is the edit value of a picture editor rather than a glyph on an editor
            // button.
            BarEditItem button = CreateButton<BarEditItem>(String.Empty, null, null, ribbon, 0);

            RepositoryItemPictureEdit editor = new RepositoryItemPictureEdit();
            ribbon.RepositoryItems.Add(editor);
            button.Edit = editor;

            button.Width = image.Width + 10;
            button.EditHeight = image.Height + 4;
            button.EditorShowMode = EditorShowMode.Click;

            // The image is stored as the item's EditValue, which is what the picture editor
            // displays, so assigning a new EditValue later swaps the picture.
            button.EditValue = image;

            // The transparent back colour only takes effect because UseBackColor is set. Together
            // with UseParentBackground and no border, the picture blends into the ribbon
            // background.
            editor.Appearance.BackColor = Color.Transparent;
            editor.Appearance.Options.UseBackColor = true;
            editor.UseParentBackground = true;
            editor.BorderStyle = BorderStyles.NoBorder;

            return button;
        }
        
        /// <summary>
        /// Erstellt einen beschrifteten, per default mit SuperToolTip ausgestattenten Button
        /// </summary>
        public static BarButtonItem CreateCheckButton(string caption, Image imageSmall, Image imageLarge, RibbonResource.RibbonGroup group, RibbonControl ribbon)
        {
            // Check style makes the item toggle its Down state on each click. The group value
            // becomes GroupIndex, so buttons created with the same nonzero RibbonGroup act as a
            // radio set. No SuperTip is set here; callers such as the code building
            // btnCMMeasurementMeasuring assign one afterwards.
            BarButtonItem button = CreateButton<BarButtonItem>(caption, imageSmall, imageLarge, ribbon, 0);
            button.ButtonStyle = BarButtonStyle.Check;
            button.GroupIndex = (int) group;
            return button;
        }
        
        public static RibbonGalleryBarItem createGallery(string caption, RibbonControl ribbon)
        {
            // The gallery is added to the ribbon's Items but not to any group, and it starts with
            // no gallery items.
            RibbonGalleryBarItem gallery = new RibbonGalleryBarItem();
            gallery.Caption = caption;
            ribbon.Items.Add(gallery);
            return gallery;
        }

        /// <summary>
        /// Schnittstelle für den Erstellen eines Toolbar-Buttons
        /// </summary>
        public static T CreateButton<T>(string caption, Image imageSmall, Image imageLarge, RibbonControl ribbon, int order) where T : BarItem
        {
            // The generic factory that every other creator ends in. Activator.CreateInstance<T>
            // needs T to have a public parameterless constructor; the BarItem constraint does not
            // enforce that, so a type without one fails at run time rather than at compile time.
            T item = Activator.CreateInstance<T>();
            item.Caption = caption;
            // Glyph is the small image and LargeGlyph the large one; a null leaves that size
            // without a picture, which is how many items here show only a small or only a large
            // glyph.
            item.Glyph = imageSmall;
            item.LargeGlyph = imageLarge;
            item.MergeOrder = order;
            // Adding to ribbon.Items registers the item with the ribbon. Links in groups, menus
            // and toolbars all point back to this one item, so one item can appear in several
            // places, as btnApplMenuSave does in the application menu and the quick-access
            // toolbar.
            ribbon.Items.Add(item);
            return item;
        }
        
        public static SuperToolTip CreateSuperToolTip(string text)
        {
            // The title is empty, so only the content text is shown.
            return CreateSuperToolTip(string.Empty, text);
        }

        public static SuperToolTip CreateSuperToolTip(string title, string text)
        {
            // With an empty footer, the three-argument overload adds no footer and no separator.
            return CreateSuperToolTip(
                title,
                text,
                string.Empty
            );
        }
        
        public static RibbonPageGroup CreateRibbonPageGroup(string groupName, Image smallImage, SuperToolTip superToolTip, bool showCaptionButton)
        {
            RibbonPageGroup group = new RibbonPageGroup();
            group.Text = groupName;
            group.ShowCaptionButton = showCaptionButton;
            // With text clipping off, the group caption is not cut short, so the group is sized to
            // show its whole caption.
            group.AllowTextClipping = false;
            group.SuperTip = superToolTip;
            group.Glyph = smallImage;
            return group;
        }

        public static RibbonPageGroup CreateRibbonPageGroup(string groupName)
        {
            // Every group built in initialize goes through this overload, so none has a glyph, a
            // tooltip or a caption button.
            return CreateRibbonPageGroup(
                    groupName,
                    null,
                    null,
                    false
                );
        }
        
        public static SuperToolTip CreateSuperToolTip(string title, string text, string footer)
        {
            SuperToolTip tooltip = new SuperToolTip();
            SuperToolTipSetupArgs args = new SuperToolTipSetupArgs();

            // Each part is set only when it is non-empty, so CreateSuperToolTip("", "") yields a
            // tooltip with no text at all. For example, ("Open (Ctrl+O)", "Opens a project") gives
            // a title and a body with no footer.
            if (!string.IsNullOrEmpty(title))
            {
                args.Title.Text = title;
            }
            if (!string.IsNullOrEmpty(text))
            {
                args.Contents.Text = text;
            }
            if (!string.IsNullOrEmpty(footer))
            {
                // The separator line is turned on only together with a footer, so it appears only
                // between the body and a non-empty footer.
                args.ShowFooterSeparator = true;
                args.Footer.Text = footer;
            }
            // Setup turns the args into tooltip items; without this call the returned tooltip
            // would be empty.
            tooltip.Setup(args);

            return tooltip;
        }

        #endregion

        #region Initializer

        /// <summary>
        /// Meant to run once per instance before any instance factory is used. A second call builds
        /// a fresh set of items and overwrites every field, while the items from the first call
        /// stay in the ribbon's Items collection.
        /// </summary>
        public void initialize(RibbonControl ribbon)
        {
            mRibbon = ribbon;

            // A null ribbon is replaced only when UnitTestDetector reports a unit test. Otherwise
            // mRibbon stays null, and the BeginInit call below throws NullReferenceException.
            if (mRibbon == null)
            {
                if (UnitTestDetector.IsRunningFromUnitTest)
                {
                    mRibbon = new RCRibbonControl();
                }
            }

            // BeginInit and SuspendLayout hold back layout work while the many items are added.
            // They are undone in reverse order by ResumeLayout and EndInit at the end of this
            // method.
            mRibbon.BeginInit();
            mRibbon.SuspendLayout();

            // Removes any categories already on the ribbon before the new ones are created; the
            // new categories themselves are not added back here.
            mRibbon.Categories.Clear();

            #region Init Pages, Categories, Groups

            // pageEmpty is the only page created without a caption.
            pageEmpty = new RibbonPage();

            pageSystem      = new RibbonPage(Resources.strPageSystemName);
            pageStatus      = new RibbonPage(Resources.strPageStatusName);
            pageTools       = new RibbonPage(Resources.strPageToolsName);
            pageLogger      = new RibbonPage(Resources.strPageLoggerName);
            pageDisplay     = new RibbonPage(Resources.strPageDisplayName);
            pageCM          = new RibbonPage(Resources.strPageCMName);
            pageWindow      = new RibbonPage(Resources.strPageWindowsName);

            // Both format pages use the same caption resource, so the two pages can be told apart
            // only by their field.
            pageCMFormat    = new RibbonPage(Resources.strPageFormat);
            pageDisplayFormat =new RibbonPage(Resources.strPageFormat);
            pageCMFolderSheets = new RibbonPage(Resources.strPageCMFolderSheetsName);


            // The Toolbox page caption and the System category caption are literal text rather
            // than values from Resources.
            pageToolbox     = new RibbonPage("Toolbox");
            
            // All three categories share Color.Orange as their colour.
            categorySystem  = new RibbonPageCategory("System", Color.Orange);
            categoryCM      = new RibbonPageCategory(Resources.strPageCMName, Color.Orange);
            categoryDisplay = new RibbonPageCategory(Resources.strPageDisplayName, Color.Orange);

            // Several captions repeat across groups (Communication, Arrangement and Data each
            // appear more than once). Groups with the same text are still separate objects, kept
            // apart only by their field.
            groupStatus                 = CreateRibbonPageGroup(Resources.strGroupStatusName);
            groupSystemSpecial          = CreateRibbonPageGroup(Resources.strGroupSpecialName);
            groupSystemDeviceSync       = CreateRibbonPageGroup(Resources.strGroupDeviceSyncName);
            groupSystemDevicePin        = CreateRibbonPageGroup(Resources.strGroupDevicePinName);
            groupSystemArrangement      = CreateRibbonPageGroup(Resources.strGroupArrangementName);
            groupSystemProjectSecurity  = CreateRibbonPageGroup(Resources.strGroupProjectSecurityName);
            
            groupToolsExtras            = CreateRibbonPageGroup(Resources.strGroupExtrasName);
            
            groupLoggerRecording        = CreateRibbonPageGroup(Resources.strGroupRecordingName);
            groupLoggerCommunication    = CreateRibbonPageGroup(Resources.strGroupCommunicationName);
            groupLoggerGroup            = CreateRibbonPageGroup(Resources.strGroupGroupName);
            groupLoggerChannel          = CreateRibbonPageGroup(Resources.strGroupChannelName);
            groupLoggerConditions       = CreateRibbonPageGroup(Resources.strGroupConditionsName);
            
            groupDisplayCommunication   = CreateRibbonPageGroup(Resources.strGroupCommunicationName);
            groupDisplayPages           = CreateRibbonPageGroup(Resources.strGroupPagesName);
            groupDisplayArrangement     = CreateRibbonPageGroup(Resources.strGroupArrangementName);
            groupDisplayStyle           = CreateRibbonPageGroup(Resources.strGroupStyleName);
            groupDisplayFormat          = CreateRibbonPageGroup(Resources.strGroupFormatName);
            groupDisplayData            = CreateRibbonPageGroup(Resources.strGroupDataName);
            groupDisplayCondFormatUpper = CreateRibbonPageGroup(Resources.strGroupConFormatUpperName);
            groupDisplayCondFormatLower = CreateRibbonPageGroup(Resources.strGroupConFormatLowerName);
            
            groupCMMeasuring            = CreateRibbonPageGroup(Resources.strGroupMeasuringName);
            groupCMData                 = CreateRibbonPageGroup(Resources.strGroupDataName);
            groupCMMeasFolder           = CreateRibbonPageGroup(Resources.strGroupMeasFolderName);
            groupCMMeasSheet            = CreateRibbonPageGroup(Resources.strGroupMeasSheetName);
            groupMode                   = CreateRibbonPageGroup(Resources.strGroupModeName);
            groupCMArrangment           = CreateRibbonPageGroup(Resources.strGroupArrangementName);
            groupWindowsWindow          = CreateRibbonPageGroup(Resources.strGroupWindowName);
            
            groupSettings               = CreateRibbonPageGroup(Resources.strGroupSettings);

            groupLoggerLogging          = CreateRibbonPageGroup(Resources.strLogging);


            #endregion

            #region Init Commands


            #region Toolbar

            #region System

            // Special

            btnConfigUpload = createButton<BarButtonItem>(Resources.strButtonUpload, Resources.rcfl_missing_px16, null);
            // btnConfigUpload must be created before this call, because its current reference goes
            // into the items array; it appears only inside btnConfigDownload's drop-down. Download
            // has a large glyph and no small one.
            btnConfigDownload = createSplitMenuButton(Resources.strButtonDownload, null, Resources.rcfl_device_all_32px, new BarItem[] { btnConfigUpload });

            // A check button with no caption and no images, and the only item linked into
            // groupStatus.
            btnStatus = CreateCheckButton(null,null,null);
            groupStatus.ItemLinks.Add(btnStatus);

            btnLicense = createButton<BarButtonItem>(Resources.strButtonLicense, Resources.rcfl_special_licence_16px, null);
            groupSystemSpecial.ItemLinks.Add(btnLicense);

            btnShowAll = createButton<BarButtonItem>(Resources.strButtonShowAll, Resources.rcfl_special_show_all_16px, null);
            groupSystemSpecial.ItemLinks.Add(btnShowAll);

            btnRaceMode = createButton<BarButtonItem>(Resources.strButtonRaceMode, Resources.rcfl_race_mode_16px, Resources.rcfl_race_mode_32px);
            // Concatenating Keys.F11 uses the enum name, so the tooltip title is the caption
            // followed by " (F11)". The key is only shown in the text; no ItemShortcut is bound to
            // this item here.
            btnRaceMode.SuperTip = CreateSuperToolTip(Resources.strButtonRaceMode +" (" + Keys.F11 +")", string.Empty);
            groupMode.ItemLinks.Add(btnRaceMode);

            // Device Sync
            btnChangeArchiv = createButton<BarButtonItem>(Resources.strButtonChangeArchive, Resources.rcfl_devsync_chg_archive_16px, null);
            // btnChangeArchiv and btnChangeA2L are registered with the ribbon but not linked into
            // a group in this method; initializeOrder still assigns both a MergeOrder.
            btnChangeA2L = createButton<BarButtonItem>(Resources.strButtonChangeA2L, Resources.rcfl_devsync_chg_archive_16px, null);

            btnChangeFirmware = createButton<BarButtonItem>(Resources.strButtonUpdateFirmware, Resources.rcfl_tools_extras_update_firmware_16px, null);
            groupSystemDeviceSync.ItemLinks.Add(btnChangeFirmware);

            btnSetDate = createButton<BarButtonItem>(Resources.strButtonSetDate, Resources.rcfl_devsync_set_date_16px, null);
            groupSystemDeviceSync.ItemLinks.Add(btnSetDate);

            btnWriteFileTo = createButton<BarButtonItem>(Resources.strButtonWriteFileTo, Resources.rcfl_devsync_writefile_save_16px, null);
            groupSystemDeviceSync.ItemLinks.Add(btnWriteFileTo);

            btnReadFileFrom = createButton<BarButtonItem>(Resources.strButtonReadFileFrom, Resources.rcfl_devsync_readfile_save_16px, null);
            groupSystemDeviceSync.ItemLinks.Add(btnReadFileFrom);

            btnSetSystemLogger = CreateCheckButton(Resources.strButtonSetSystemLogger, Resources.rcfl_devsync_set_syslogger_16px, Resources.rcfl_devsync_set_syslogger_32px);
            // LargeWidth 64 fixes the item's width when it is shown with its large glyph.
            btnSetSystemLogger.LargeWidth = 64;
            groupSystemDeviceSync.ItemLinks.Add(btnSetSystemLogger);

            btnEnableLogging = CreateCheckButton(Resources.strButtonEnableLogging, Resources.imgEnableLogging16px, null);
            // A check button with RibbonGroup.None, so logging toggles independently of the
            // system-logger button above.
            groupSystemDeviceSync.ItemLinks.Add(btnEnableLogging);

            btnSaveWPRP = createButton<BarButtonItem>(Resources.strButtonSaveWPRP, Resources.rcfl_devsync_wprp_save_16px, Resources.rcfl_devsync_wprp_save_32px);
            groupSystemDeviceSync.ItemLinks.Add(btnSaveWPRP);

            // Device Pin
            btnUnlock = createButton<BarButtonItem>(Resources.strButtonUnlock, Resources.FeatUnlocked, null);
            // The unlock item shows the FeatUnlocked image as its small glyph.
            groupSystemDevicePin.ItemLinks.Add(btnUnlock);

            btnPinModify = createButton<BarButtonItem>(Resources.strButtonPinModify, Resources.rcfl_devpin_pin_modify_16px, null);
            btnPinDelete = createButton<BarButtonItem>(Resources.strButtonPinDelete, Resources.rcfl_devpin_pin_delete_16px, null);
            btnSuperPinModify = createButton<BarButtonItem>(Resources.strButtonSuperPinModi, Resources.rcfl_devpin_superpin_modify_16px, null);
            groupSystemDevicePin.ItemLinks.Add(btnSuperPinModify);
            // The Pin menu wraps btnPinModify and btnPinDelete, and btnSuperPin wraps
            // btnSuperPinModify, all created just above. Of these two sub-menus only btnPin is
            // linked into the group here.
            btnPin = createMenuButton(Resources.strButtonPins, Resources.rcfl_devpin_pin_16px, null, new BarItem[] { btnPinModify, btnPinDelete });
            btnSuperPin = createMenuButton(Resources.strSuperPin, Resources.rcfl_devpin_superpin_16px, null, new BarItem[] { btnSuperPinModify });
            groupSystemDevicePin.ItemLinks.Add(btnPin);

            btnPinEmergencyUnlock = createButton<BarButtonItem>(Resources.strButtonEmergencyUnlock, Resources.rcfl_devpin_emergency_unlock_16px, null);
            groupSystemDevicePin.ItemLinks.Add(btnPinEmergencyUnlock);

            // Arrangement
            btnTurnLeft90 = createButton<BarButtonItem>(Resources.strButtonTurnLeft90, Resources.rcfl_arrange_90_left_16px, null);
            groupSystemArrangement.ItemLinks.Add(btnTurnLeft90);

            btnTurnRight90 = createButton<BarButtonItem>(Resources.strButtonTurnRight90, Resources.rcfl_arrange_90_right_16px, null);
            groupSystemArrangement.ItemLinks.Add(btnTurnRight90);

            btnTurn180 = createButton<BarButtonItem>(Resources.strButtonTurn180, Resources.rcfl_arrange_180_16px, null);
            groupSystemArrangement.ItemLinks.Add(btnTurn180);

            lblWorkspace = createButton<BarStaticItem>(Resources.strButtonWorkspace, null, null);
            groupSystemArrangement.ItemLinks.Add(lblWorkspace);            
            
            btnShowGrid = CreateCheckButton(Resources.strButtonShowGrid, Resources.rcfl_arrange_show_grid_16px, null);
            groupSystemArrangement.ItemLinks.Add(btnShowGrid);

            btnSnapToGrid = CreateCheckButton(Resources.strButtonSnapToGrid, Resources.rcfl_arrange_snap2grid_16px, null);
            groupSystemArrangement.ItemLinks.Add(btnSnapToGrid);

            // Project Security
            btnVisiblityVisible = CreateCheckButton(Resources.strButtonVisibilityVisible,null,null, RibbonGroup.Visibility);
            // The three visibility check buttons share RibbonGroup.Visibility, so at most one of
            // them is checked at a time. They are built before the menu below because it links the
            // references the array holds at that moment.
            btnVisiblityDataInvisible = CreateCheckButton(Resources.strButtonVisiblityDataInvisible,null,null, RibbonGroup.Visibility);
            btnVisiblityObjectInvisible = CreateCheckButton(Resources.strButtonVisiblityObjectInvisible,null,null, RibbonGroup.Visibility);
            // The visibility sub-menu has both a small and a large glyph and gets a tooltip with a
            // title and a descriptive body.
            btnVisiblity = createMenuButton(Resources.strButtonVisibility, Resources.rcfl_projsec_visibility_16px, Resources.rcfl_projsec_visibility_32px, new BarItem[] { btnVisiblityVisible, btnVisiblityDataInvisible, btnVisiblityObjectInvisible });
            btnVisiblity.SuperTip = CreateSuperToolTip(Resources.strButtonVisibility, Resources.strButtonVisibilityTooltip);
            groupSystemProjectSecurity.ItemLinks.Add(btnVisiblity);

            btnProtectionSet = createButton<BarButtonItem>(Resources.strSetProtection, null, null);
            btnProtectionReset = createButton<BarButtonItem>(Resources.strResetProtection, null, null);
            // btnProtectionSet and btnProtectionReset, created just above, form the drop-down.
            btnProtection = createSplitMenuButton(Resources.strButtonProtection, Resources.rcfl_projsec_protection_16px, Resources.rcfl_projsec_protection_32px, new BarItem[] { btnProtectionSet, btnProtectionReset });
            btnProtection.Check = true;
            btnProtection.ButtonStyle = BarButtonStyle.DropDown;
            // ActAsDropDown makes a click anywhere on the button open the drop-down, instead of
            // splitting it into a click area and an arrow.
            btnProtection.ActAsDropDown = true;
            btnProtection.SuperTip = CreateSuperToolTip(Resources.strButtonProtection, Resources.strButtonProtectionTooltip);
            groupSystemProjectSecurity.ItemLinks.Add(btnProtection);

            // CreateCheckButton already gives Check style; this button has only a large glyph and
            // no small one.
            btnProtectMeasurementSheet = CreateCheckButton(Resources.strSheetProtection,
                null, Resources.rcfl_meassheet_protection_32px);
            btnProtectMeasurementSheet.ButtonStyle = BarButtonStyle.Check;
            btnProtectMeasurementSheet.SuperTip = CreateSuperToolTip(Resources.strSheetProtection,
                Resources.strSheetProtectionTooltip);
            groupSystemProjectSecurity.ItemLinks.Add(btnProtectMeasurementSheet);

            // Tools/Extras
            btnUpdateFirmware_MS3_4 = createButton<BarButtonItem>(Resources.strButtonMS3_4, null, null);
            btnUpdateFirmware_MS24_5 = createButton<BarButtonItem>(Resources.strButtonMS24_5, null, null);
            btnUpdateFirmware_MS15 = createButton<BarButtonItem>(Resources.strButtonMS15, null, null);
            btnUpdateFirmware_CANDevice = createButton<BarButtonItem>(Resources.strButtonCANDevice, null, null);
            btnUpdateFirmware = createMenuButton(Resources.strButtonUpdateFirmware, Resources.rcfl_tools_extras_update_firmware_16px, Resources.rcfl_tools_extras_update_firmware_32px, null);

            // Upload syslog, format USB stick, sensors and options each carry both a small and a
            // large glyph; initializeOrder orders them within the Extras set.
            btnUploadSyslog = createButton<BarButtonItem>(Resources.strButtonUploadSyslog, Resources.rcfl_tools_extras_upload_syslog_16px, Resources.rcfl_tools_extras_upload_syslog_32px);

            btnPbxManager = createButton<BarButtonItem>(Resources.strPbxManagerName, Resources.pbx, Resources.pbx_32px);

            btnFormatUSBStick = createButton<BarButtonItem>(Resources.strButtonFormatUSBStick, Resources.rcfl_tools_extras_usbstick_16px, Resources.rcfl_tools_extras_usbstick_32px);
            btnCreate_Edit_Sensors = createButton<BarButtonItem>(Resources.strButtonCreate_Edit_Sensors, Resources.rcfl_tools_extras_sensors_16px, Resources.rcfl_tools_extras_sensors_32px);
            btnOptions = createButton<BarButtonItem>(Resources.strButtonOptions, Resources.rcfl_tools_extras_options_16px, Resources.rcfl_tools_extras_options_32px);

            btnCloneExtract = createButton<BarButtonItem>(Resources.strButtonCloneExtract, Resources.rcfl_tools_extras_clone_extract_16px, null);
            btnCloneApply = createButton<BarButtonItem>(Resources.strButtonCloneApply, Resources.rcfl_tools_extras_clone_apply_16px, null);

            btnClone = createMenuButton(Resources.strButtonClone, Resources.rcfl_tools_extras_clone_16px, Resources.rcfl_tools_extras_clone_32px, null);

            #endregion

            #region Logger

            // Recording
            btnRecordingAdd = createButton<BarButtonItem>(Resources.strButtonAdd, Resources.rcfl_logger_recording_add_16px, Resources.rcfl_logger_recording_add_32px);
            btnRecordingRename = createButton<BarButtonItem>(Resources.strButtonRename, Resources.rcfl_logger_recording_rename_16px, null);
            btnRecordingDelete = createButton<BarButtonItem>(Resources.strButtonDelete, Resources.rcfl_logger_recording_delete_16px, null);

            // M01 and M03 share RibbonGroup.Recording, so selecting one data-file format unchecks
            // the other. Both must exist before btnRecordingDataFile below links them.
            btnRecordingDataFileM01 = CreateCheckButton(Resources.strButtonM01, Resources.rcfl_logger_recording_datafile_m1_16px, null, RibbonGroup.Recording);
            btnRecordingDataFileM03 = CreateCheckButton(Resources.strButtonM03, Resources.rcfl_logger_recording_datafile_m3_16px, null, RibbonGroup.Recording);


            // The data-file sub-menu lists M01 then M03 and has only a small glyph.
            btnRecordingDataFile = createMenuButton(Resources.strButtonDataFile, Resources.rcfl_logger_recording_datafile_16px, null, new BarItem[] { btnRecordingDataFileM01, btnRecordingDataFileM03 });
            // Group
            btnGroupAdd = createButton<BarButtonItem>(Resources.strButtonAdd, Resources.rcfl_logger_group_add_16px, Resources.rcfl_logger_group_add_32px);
            btnGroupRename = createButton<BarButtonItem>(Resources.strButtonRename, Resources.rcfl_logger_group_rename_16px, null);
            btnGroupDelete = createButton<BarButtonItem>(Resources.strButtonDelete, Resources.rcfl_logger_group_delete_16px, null);

            // Channel

            btnChannelAdd = createButton<BarButtonItem>(Resources.strButtonAdd, Resources.rcfl_logger_channel_add_16px, Resources.rcfl_logger_channel_add_32px);
            btnChannelEdit = createButton<BarButtonItem>(Resources.strButtonEdit, Resources.rcfl_logger_channel_edit_16px, null);
            btnChannelDelete = createButton<BarButtonItem>(Resources.strButtonDelete, Resources.rcfl_logger_channel_delete_16px, null);

            // Conditions

            btnConditionsAdd = createButton<BarButtonItem>(Resources.strButtonAdd, Resources.rcfl_logger_condition_add_16px, Resources.rcfl_logger_condition_add_32px);
            // The condition edit item is stored in btnConditionsRename and uses the Edit caption.
            btnConditionsRename = createButton<BarButtonItem>(Resources.strButtonEdit, Resources.rcfl_logger_condition_edit_16px, null);
            btnConditionsDelete = createButton<BarButtonItem>(Resources.strButtonDelete, Resources.rcfl_logger_condition_delete_16px, null);


            #endregion

            #region Display

            // Pages
            btnDisplayPagesAdd = createButton<BarButtonItem>(Resources.strButtonAdd, Resources.rcfl_display_pages_add_16px, Resources.rcfl_display_pages_add_32px);
            btnDisplayPagesRename = createButton<BarButtonItem>(Resources.strButtonRename, Resources.rcfl_display_pages_rename_16px, null);
            btnDisplayPagesDelete = createButton<BarButtonItem>(Resources.strButtonDelete, Resources.rcfl_display_pages_delete_16px, null);
            // CreateColorButton is an instance method, so it registers its colour editor with the
            // mRibbon assigned at the top of this method.
            btnDisplayPagesBackground = CreateColorButton(Resources.strButtonBackground, Resources.rcfl_display_pages_colour_16px);

            // Arrangement
            btnDisplayArrangementCopyTo = createButton<BarSubItem>(Resources.strButtonCopyTo, Resources.rcfl_display_arrange_copy2_16px, null);
            // Copy to, Move to and Change to are sub-menus created with no entries; their contents
            // are not filled here.
            btnDisplayArrangementMoveTo = createButton<BarSubItem>(Resources.strButtonMoveTo, Resources.rcfl_display_arrange_move2_16px, null);
            btnDisplayArrangementChangeTo = createButton<BarSubItem>(Resources.strButtonChangeTo, Resources.rcfl_display_arrange_change2_16px, null);
            // Show Alarms and Show IDs are independent check buttons (RibbonGroup.None).
            btnDisplayArrangementShowAlarms = CreateCheckButton(Resources.strButtonShowAlarms, Resources.rcfl_display_arrange_showalarm_16px, null);
            btnDisplayArrangementBringToFront = createButton<BarButtonItem>(Resources.strButtonBringToFront, Resources.rcfl_display_arrange_2front_16px, null);
            btnDisplayArrangementSendToBack = createButton<BarButtonItem>(Resources.strButtonSendToBack, Resources.rcfl_display_arrange_2back_16px, null);
            btnDisplayArrangementShowIDs = CreateCheckButton(Resources.strButtonShowIDs, Resources.rcfl_display_arrange_showid_16px, null);
            // These reuse the captions and images of the system arrangement grid buttons, but they
            // are separate items, so each has its own checked state.
            btnDisplayArrangementShowGrid = CreateCheckButton(Resources.strButtonShowGrid, Resources.rcfl_arrange_show_grid_16px, null);
            btnDisplayArrangementSnapToGrid = CreateCheckButton(Resources.strButtonSnapToGrid, Resources.rcfl_arrange_snap2grid_16px, null);
            btnDisplayArrangementShowAllPages = CreateCheckButton(Resources.strShowAllPageElements,
                Resources.rcfl_show_allpage_16px, null);

            #endregion

            #region CalMeasurement

            btnCMMeasurementMeasuring = CreateCheckButton(Resources.strButtonMeasuring, Resources.rcfl_calmeas_meas_measuring_16px, Resources.rcfl_calmeas_meas_measuring_32px);
            // F9 is only shown in the tooltip title; no ItemShortcut is set on this item.
            btnCMMeasurementMeasuring.SuperTip = CreateSuperToolTip(Resources.strButtonMeasuring +" (" + Keys.F9 + ")", string.Empty);
            btnCMMeasurementRecordingOptions = createButton<BarButtonItem>(Resources.strButtonOptions, Resources.rcfl_calmeas_meas_rec_options_16px, null);
            // Recording is a split button whose drop-down holds the options item created on the
            // line before.
            btnCMMeasurementRecording = createSplitMenuButton(Resources.strButtonRecording, Resources.rcfl_calmeas_meas_recording_16px, Resources.rcfl_calmeas_meas_recording_32px, new BarItem[] { btnCMMeasurementRecordingOptions });
            // Shortcut.F9 also converts to its enum name, so the title ends with the control-key
            // text from Resources, "+", and F9; if strControlShort were "Ctrl" the suffix would
            // read " (Ctrl+F9)".
            btnCMMeasurementRecording.SuperTip = CreateSuperToolTip(Resources.strButtonRecording +" (" + Resources.strControlShort + "+" + Shortcut.F9 + ")", string.Empty);
            btnCMMeasurementRecording.Check = true;
            // Rates goes through the overload that takes a shortcut and a tooltip.
            // BarShortcut.Empty is not null, so that overload's shortcut branch runs and assigns
            // it. The caption and tooltip here are literal English text rather than values from
            // Resources.
            btnCMMeasurementRates = CreateButton<BarButtonItem>("Rates", Resources.rcfl_calmeas_meas_measuring_rate16px, Resources.rcfl_calmeas_meas_measuring_rate32px, BarShortcut.Empty, CreateSuperToolTip("Used measurement rates", "Shows all measured channel of the current measurement sheet with its desired measurement rate."));

            // Data

            btnCMDataECU = createButton<BarSubItem>(Resources.strButtonDevice, null, Resources.rcfl_noecu_32px);

            // WP / RP ----------
            btnCMDataWPLoadFromFile = createButton<BarButtonItem>(Resources.strLoadFromFile, Resources.UploadDisplay, null);
            btnCMDataWPSaveToFile = createButton<BarButtonItem>(Resources.strSaveToFile, Resources.DownloadDisplay, null);
            btnCMDataWPImportParameterFile = createButton<BarButtonItem>(Resources.strImportParameterFile, Resources.open, null);
            btnCMDataWPExportParameterFile = createButton<BarButtonItem>(Resources.strExportParameterFile, Resources.NewDocument, null);
            // The four file actions become the WP drop-down in load, save, import, export order,
            // and the button itself shows only a large glyph.
            btnCMDataWP = createSplitMenuButton(Resources.strButtonWP, null, Resources.rcfl_wp_off_32px, new BarItem[] { btnCMDataWPLoadFromFile, btnCMDataWPSaveToFile, btnCMDataWPImportParameterFile, btnCMDataWPExportParameterFile});
            // GroupIndex 3 pairs this item with btnCMDataRP, and both tooltips show the same F8
            // key.
            btnCMDataWP.GroupIndex = (int) RibbonGroup.WpRp;
            btnCMDataWP.SuperTip = CreateSuperToolTip(Resources.strButtonWP +" (" + Keys.F8 + ")", string.Empty);
            btnCMDataWP.Check = true;

            // The copy buttons show only an icon. Their meaning is carried by the bold tooltip
            // text passed as the last argument, which the four-argument createButton turns into a
            // single tooltip item.
            btnCMDataWPToRP = createButton<BarButtonItem>(string.Empty, Resources.rcfl_calmeas_calib_copyright_16px, null, Resources.strRTTCopyWPtoRP);
            btnCMDataWPRPDiff = createButton<BarButtonItem>(Resources.strButtonDiff, null, null);
            // Centring keeps the short Diff caption in the middle of its space; the item's final
            // MergeOrder places it between the two copy arrows.
            btnCMDataWPRPDiff.Appearance.TextOptions.HAlignment = HorzAlignment.Center;
            btnCMDataRPToWP = createButton<BarButtonItem>(string.Empty, Resources.rcfl_calmeas_calib_copyleft_16px, null, Resources.strRTTCopyRPtoWP);
            // RP is a check button in group WpRp with only a large glyph.
            btnCMDataRP = CreateCheckButton(Resources.strButtonRP, null, Resources.rcfl_rp_off_32px, RibbonGroup.WpRp);
            btnCMDataRP.SuperTip = CreateSuperToolTip(Resources.strButtonRP +" (" + Keys.F8 + ")", string.Empty);

            // Create, open and merge/compare dataset each get a bold one-line tooltip from the
            // tooltip-text overload.
            btnCMDataCreateDataset = createButton<BarButtonItem>(Resources.strButtonCreateDataset, Resources.rcfl_calmeas_calib_dataset_create_16px, null, Resources.strRTTCreateDataset);
            btnCMDataOpenDataset = createButton<BarButtonItem>(Resources.strButtonOpenDataset, Resources.rcfl_calmeas_calib_dataset_open_16px, null, Resources.strRTTActivateDataset);
            btnCMDataMergeCompareDataset = createButton<BarButtonItem>(Resources.strButtonMergeCompare, Resources.rcfl_calmeas_calib_compare_16px, null, Resources.strRTTMergeCompare);
            btnCMDataUpdateFirmware = createButton<BarButtonItem>(Resources.strButtonUpdateFirmware, Resources.rcfl_tools_extras_update_firmware_16px, null);
            btnCMDataChangeA2L = createButton<BarButtonItem>(Resources.strButtonChangeA2L, Resources.rcfl_calmeas_calib_prog_change_16px, null);

            // CMFS
            btnCMFSFolderOpen = createButton<BarSubItem>(Resources.strButtonOpen, Resources.rcfl_calmeas_measfold_open_16px, Resources.rcfl_calmeas_measfold_open_32px);
            // Folder Add and Delete are plain buttons next to the Open sub-menu, which is created
            // empty.
            btnCMFSFolderAdd = createButton<BarButtonItem>(Resources.strButtonAdd, Resources.rcfl_calmeas_measfold_add_16px, null);
            btnCMFSFolderDelete = createButton<BarButtonItem>(Resources.strButtonDelete, Resources.rcfl_calmeas_measfold_delete_16px, null);

            btnCMFSSheetAdd = createButton<BarButtonItem>(Resources.strButtonAdd, Resources.rcfl_calmeas_meassheet_add_16px, null);
            btnCMFSSheetDelete = createButton<BarButtonItem>(Resources.strButtonDelete, Resources.rcfl_calmeas_meassheet_delete_16px, null);
            btnCMFSSheetRename = createButton<BarButtonItem>(Resources.strButtonRename, Resources.rcfl_calmeas_meassheet_rename_16px, null);

            // CM-Format
            btnCMAlignmentLeft   = createButton<BarButtonItem>(Resources.strLeft, Resources.racecon_toolbar_16x16_align_left, null);
            // The six alignment items are created first because the sub-menu below links them by
            // reference.
            btnCMAlignmentRight  = createButton<BarButtonItem>(Resources.strRight, Resources.racecon_toolbar_16x16_align_right, null);
            btnCMAlignmentTop    = createButton<BarButtonItem>(Resources.strTop, Resources.racecon_toolbar_16x16_align_top, null);
            btnCMAlignmentBottom = createButton<BarButtonItem>(Resources.strBottom, Resources.racecon_toolbar_16x16_align_bottom, null);

            btnCMAlignmentHorizCenter = createButton<BarButtonItem>(Resources.strHorizontalCenter, Resources.racecon_toolbar_16x16_center_horizontally, null);
            btnCMAlignmentVertiCenter = createButton<BarButtonItem>(Resources.strVerticalCenter, Resources.racecon_toolbar_16x16_center_vertically, null);


            // The alignment items are linked into the sub-menu in array order, which is the order
            // they appear in it.
            btnCMArrangementAlignment = createButton<BarSubItem>(Resources.strButtonAlignment, Resources.rcfl_format_arrange_allign_16px, null);
            btnCMArrangementAlignment.ItemLinks.AddRange(new BarButtonItem[]{
                btnCMAlignmentLeft, 
                btnCMAlignmentRight,
                btnCMAlignmentTop,
                btnCMAlignmentBottom,
                btnCMAlignmentHorizCenter,
                btnCMAlignmentVertiCenter
            });

            btnCMHorizontalEqual    = createButton<BarButtonItem>(Resources.strHorizontalEqual, Resources.racecon_toolbar_16x16_dist_horiz_even, null);
            btnCMHorizontalIncrease = createButton<BarButtonItem>(Resources.strHorizontalIncrease, Resources.racecon_toolbar_16x16_dist_horiz_plus, null);
            btnCMHorizontalDecrease = createButton<BarButtonItem>(Resources.strHorizontalDecrease, Resources.racecon_toolbar_16x16_dist_horiz_minus, null);
            btnCMHorizontalNoGap    = createButton<BarButtonItem>(Resources.strHorizontalNoGap, Resources.racecon_toolbar_16x16_dist_horiz_zero, null);
            btnCMVerticalEqual      = createButton<BarButtonItem>(Resources.strVerticalEqual, Resources.racecon_toolbar_16x16_dist_vert_even, null);
            btnCMVerticalIncrease   = createButton<BarButtonItem>(Resources.strVerticalIncrease, Resources.racecon_toolbar_16x16_dist_vert_plus, null);
            btnCMVerticalDecrease   = createButton<BarButtonItem>(Resources.strVerticalDecrease, Resources.racecon_toolbar_16x16_dist_vert_minus, null);
            btnCMVerticalNoGap      = createButton<BarButtonItem>(Resources.strVerticalNoGap, Resources.racecon_toolbar_16x16_dist_vert_zero, null);

            // The spacing sub-menu lists the four horizontal items and then the four vertical
            // ones.
            btnCMArrangementSpacing = createButton<BarSubItem>(Resources.strButtonSpacing, Resources.rcfl_format_arrange_spacing_16px, null);
            btnCMArrangementSpacing.ItemLinks.AddRange(new BarButtonItem[]{
                btnCMHorizontalEqual,
                btnCMHorizontalIncrease,
                btnCMHorizontalDecrease,
                btnCMHorizontalNoGap,
                btnCMVerticalEqual,
                btnCMVerticalIncrease,
                btnCMVerticalDecrease,
                btnCMVerticalNoGap
            });


            btnCMSizingSameHeight = createButton<BarButtonItem>(Resources.strSameHeight, Resources.racecon_toolbar_16x16_same_size_vert, null);
            btnCMSizingSameWidth  = createButton<BarButtonItem>(Resources.strSameWidth, Resources.racecon_toolbar_16x16_same_size_horiz, null);
            btnCMSizingSameSize   = createButton<BarButtonItem>(Resources.strSameSize, Resources.racecon_toolbar_16x16_same_size_both, null);


            // The sizing sub-menu lists same height, same width and same size, in that order.
            btnCMArrangementSizing = createButton<BarSubItem>(Resources.strButtonSizing, Resources.rcfl_format_arrange_sizing_16px, null);
            btnCMArrangementSizing.ItemLinks.AddRange(new BarButtonItem[]{
                btnCMSizingSameHeight,
                btnCMSizingSameWidth,
                btnCMSizingSameSize
            });

            btnCMArrangementBringToFront = createButton<BarButtonItem>(Resources.strButtonBringToFront, Resources.rcfl_display_arrange_2front_16px, null);
            btnCMArrangementSendToBack = createButton<BarButtonItem>(Resources.strButtonSendToBack, Resources.rcfl_display_arrange_2back_16px, null);
            // Change To is created as an empty sub-menu, like its display-page counterpart.
            btnCMArrangementChangeTo = createButton<BarSubItem>(Resources.strButtonChangeTo, Resources.rcfl_display_arrange_change2_16px, null);
            // A separate pair of grid check buttons for this page, independent of the system and
            // display ones.
            btnCMArrangementShowGrid = CreateCheckButton(Resources.strButtonShowGrid, Resources.rcfl_arrange_show_grid_16px, null);
            btnCMArrangementSnapToGrid = CreateCheckButton(Resources.strButtonSnapToGrid, Resources.rcfl_arrange_snap2grid_16px, null);

            // MuVarioPage          
            btnCMChangeToCircular = createButton<BarButtonItem>(Resources.strMuVCircularGauge, Resources.gauge_16, null);
            btnCMChangeToHorzBarGraph = createButton<BarButtonItem>(Resources.strMuVHorzGauge, Resources.horiz_bargraph_16, null);
            btnCMChangeToTemperatur = createButton<BarButtonItem>(Resources.strMuVTempGauge, Resources.temp_16, null);
            btnCMChangeToVertBarGraph = createButton<BarButtonItem>(Resources.strMuVVertGauge, Resources.vert_bargraph_16, null);
            btnCMChangeToNumeric = createButton<BarButtonItem>(Resources.strMuVNumGauge, Resources.numeric_indicator_16, null);
            btnCMChangeToChannel = createButton<BarButtonItem>(Resources.strMuVMeasLabel, Resources.muv_element_01_16x16, null);
            btnCMChangeToBit = createButton<BarButtonItem>(Resources.strMuVBitLED, Resources.fehlerbit_element_16x16, null);
            btnCMChangeToValue = createButton<BarButtonItem>(Resources.strMuVValue, Resources.muv_element_02_16x16, null);
            btnCMChangeToKnob = createButton<BarButtonItem>(Resources.strMuVKnob, Resources.knob_16, null);
            btnCMChangeToChart = createButton<BarButtonItem>(Resources.strMuvOsci, Resources.chart_element_16x16, null);
            // Default Size has only a large glyph.
            btnCMArrangementDefaultSize = createButton<BarButtonItem>(Resources.strDefaultSize, null, Resources.rcfl_display_default_size_32px);

            // Copy to new and move to are sub-menus created without entries.
            btnCMArrangementCopyToNew = createButton<BarSubItem>(Resources.strCopyToNew, Resources.rcfl_calmeas_meas_copy2new_16px, null);
            btnCMArrangementMLMoveTo = createButton<BarSubItem>(Resources.strMlMoveTo, Resources.rcfl_calmeas_meas_move2ml_16px, null);

            #endregion

            #region Windows

            btnWindowsHideAll = CreateCheckButton(Resources.strButtonHideAll, Resources.rcfl_windows_windows_hideall_16px, Resources.rcfl_windows_windows_hideall_32px);
            // F12 appears only in the tooltip title.
            btnWindowsHideAll.SuperTip = CreateSuperToolTip(Resources.strButtonHideAll + " (" + Keys.F12 +")", string.Empty);

            // Each window toggle is an independent check button (RibbonGroup.None), so any
            // combination can be checked at once.
            btnWindowsProjectTree = CreateCheckButton(Resources.strButtonProjectTree, Resources.rcfl_windows_windows_hideprojtree_16px, null);
            btnWindowsDataView = CreateCheckButton(Resources.strButtonDataView, Resources.rcfl_windows_windows_hidedataview_16px, null);
            btnWindowsToolbox = CreateCheckButton(Resources.strButtonToolBox, Resources.rcfl_windows_windows_hidetoolbox_16px, null);
            btnWindowsProperties = CreateCheckButton(Resources.strButtonProperties, Resources.rcfl_windows_windows_hideproperties_16px, null);
            btnWindowsCANLog = CreateCheckButton(Resources.strButtonCANLog, Resources.rcfl_windows_windows_hidecanlog_16px, null);
            btnWindowsSYSLog = CreateCheckButton(Resources.strButtonSYSLog, Resources.rcfl_windows_windows_hidesyslog_16px, null);
            btnWindowsInfoLog = CreateCheckButton(Resources.strButtonInfoLog, Resources.rcfl_windows_windows_hideinfolog_16px, null);
            // Default layout is a plain button with both glyph sizes, not a toggle.
            btnWindowsDefault = createButton<BarButtonItem>(Resources.strButtonDefaultLayout, Resources.rcfl_windows_default_layout_16px, Resources.rcfl_windows_default_layout_32px);
            #endregion

            #region Display Data and Format

            // Data
            btnDisplayDataLinkedElement = createChannelButton(Resources.strButtonLinkedElement, null);
            // Width 100 fixes the width of the item's editor; the text box and the style container
            // below use the same value.
            btnDisplayDataLinkedElement.Width = 100;
            groupDisplayData.ItemLinks.Add(btnDisplayDataLinkedElement);

            // The text box starts with an empty string and accepts at most 200 characters.
            btnDisplayDataText = CreateTextBox(Resources.strButtonText, null, string.Empty, 200);
            btnDisplayDataText.Width = 100;
            groupDisplayData.ItemLinks.Add(btnDisplayDataText);

            // Format
            btnDisplayFormatSettings = createButton<BarButtonItem>(Resources.strButtonEdit, Resources.rcfl_format_settings_16px, Resources.rcfl_format_settings_32px);
            // Font size, alignment, border style and display type are select-only combos whose
            // lists start empty. Each is linked into groupDisplayFormat right after it is created,
            // so the link order matches creation order.
            btnDisplayFormatFontSize = createComboButton(Resources.strButtonFontSize, Resources.rcfl_format_fsize_16px);
            groupDisplayFormat.ItemLinks.Add(btnDisplayFormatFontSize);
            btnDisplayFormatAlignment = createComboButton(Resources.strButtonAlignment, Resources.rcfl_format_allign_16px);
            groupDisplayFormat.ItemLinks.Add(btnDisplayFormatAlignment);
            btnDisplayFormatBorderStyle = createComboButton(Resources.strButtonBorderstyle, Resources.rcfl_format_bstyle_16px);
            groupDisplayFormat.ItemLinks.Add(btnDisplayFormatBorderStyle);
            // The foreground and background pickers use the colour editor from CreateColorButton:
            // custom colours and a colour dialog, no web or system tabs.
            btnDisplayFormatForeground = CreateColorButton(Resources.strButtonForeGround, Resources.rcfl_format_forecolor_16px);
            groupDisplayFormat.ItemLinks.Add(btnDisplayFormatForeground);
            btnDisplayFormatBackground = CreateColorButton(Resources.strButtonBackground, Resources.rcfl_format_backcolor_16px);
            groupDisplayFormat.ItemLinks.Add(btnDisplayFormatBackground);
            btnDisplayFormatDisplaytype = createComboButton(Resources.strButtonDisplaytype, Resources.rcfl_format_displaytype_16px);
            groupDisplayFormat.ItemLinks.Add(btnDisplayFormatDisplaytype);

            // Condition Format Upper
            btnDisplayFormatCFULimit = createNumericButton(Resources.strButtonLimit, Resources.rcfl_format_condformat_upper_limit_16px);
            // The upper-limit value uses a spin editor with default settings, followed by its
            // colours, border style and the check button that turns the limit on.
            groupDisplayCondFormatUpper.ItemLinks.Add(btnDisplayFormatCFULimit);
            btnDisplayFormatCFUForecolor = CreateColorButton(Resources.strButtonForeColor, Resources.rcfl_format_forecolor_16px);
            groupDisplayCondFormatUpper.ItemLinks.Add(btnDisplayFormatCFUForecolor);
            btnDisplayFormatCFUBackcolor = CreateColorButton(Resources.strButtonBackColor, Resources.rcfl_format_backcolor_16px);
            groupDisplayCondFormatUpper.ItemLinks.Add(btnDisplayFormatCFUBackcolor);
            btnDisplayFormatCFUBorderStyle = createComboButton(Resources.strButtonBorderstyle, Resources.rcfl_format_bstyle_16px);
            groupDisplayCondFormatUpper.ItemLinks.Add(btnDisplayFormatCFUBorderStyle);
            // An independent check button using the same image as the limit field above it.
            btnDisplayFormatUseUpperLimit = CreateCheckButton(Resources.strUseUpperLimit,
                Resources.rcfl_format_condformat_upper_limit_16px, null);
            groupDisplayCondFormatUpper.ItemLinks.Add(btnDisplayFormatUseUpperLimit);

            // Condition Format Lower            
            btnDisplayFormatCFLLimit = createNumericButton(Resources.strButtonLimit, Resources.rcfl_format_condformat_lower_limit_16px);
            // The lower-limit set is built in the same order as the upper one, with its own
            // separate items.
            groupDisplayCondFormatLower.ItemLinks.Add(btnDisplayFormatCFLLimit);
            btnDisplayFormatCFLForeColor = CreateColorButton(Resources.strButtonForeColor, Resources.rcfl_format_forecolor_16px);
            groupDisplayCondFormatLower.ItemLinks.Add(btnDisplayFormatCFLForeColor);
            btnDisplayFormatCFLBackColor = CreateColorButton(Resources.strButtonBackColor, Resources.rcfl_format_backcolor_16px);
            groupDisplayCondFormatLower.ItemLinks.Add(btnDisplayFormatCFLBackColor);
            btnDisplayFormatCFLBorderStyle = createComboButton(Resources.strButtonBorderstyle, Resources.rcfl_format_bstyle_16px);
            groupDisplayCondFormatLower.ItemLinks.Add(btnDisplayFormatCFLBorderStyle);
            btnDisplayFormatUseLowerLimit = CreateCheckButton(Resources.strUseLowerLimit,
                Resources.rcfl_format_condformat_lower_limit_16px, null);
            groupDisplayCondFormatLower.ItemLinks.Add(btnDisplayFormatUseLowerLimit);

            // Style
            btnDisplayStyleItemContainer = createStyleButtonDDU10(Resources.strButtonPageSet, null);
            // The style container is given the same width of 100 as the data items.
            btnDisplayStyleItemContainer.Width = 100;
            groupDisplayStyle.ItemLinks.Add(btnDisplayStyleItemContainer);

            #endregion

            #endregion

            #endregion


            #region Applicationmenu

            // The application menu is bound to the same ribbon before any items are linked into
            // it.
            menuMain = new ApplicationMenu();
            menuMain.Ribbon = mRibbon;
            // Each entry goes through the shortcut-and-tooltip overload. The BarShortcut binds
            // Ctrl+N and its DisplayString is shown next to the caption, and the tooltip title
            // repeats the key: Keys.N converts to "N", so the title is the caption, " (", the
            // control-key text, "+N" and ")".
            btnApplMenuNew = CreateButton<BarButtonItem>(Resources.strButtonNew, null, Resources.rcfl_appstart_new_32px, new BarShortcut(Keys.Control | Keys.N), CreateSuperToolTip(Resources.strButtonNew + " ("+ Resources.strControlShort + "+" + Keys.N +")", Resources.strButtonNewToolTip));
            btnApplMenuOpen = CreateButton<BarButtonItem>(Resources.strButtonOpen, null, Resources.rcfl_appstart_open_32px, new BarShortcut(Keys.Control | Keys.O), CreateSuperToolTip(Resources.strButtonOpen + " (" + Resources.strControlShort + "+" + Keys.O + ")", Resources.strButtonOpenToolTip));
            btnApplMenuSave = CreateButton<BarButtonItem>(Resources.strButtonSave, Resources.rcfl_appstart_save_16px, Resources.rcfl_appstart_save_32px, new BarShortcut(Keys.Control | Keys.S), CreateSuperToolTip(Resources.strButtonSave + " (" + Resources.strControlShort + "+" + Keys.S + ")", Resources.strButtonSaveToolTip));
            // Save As and Close Project pass a null shortcut, so no key is bound. Their tooltips
            // are still supplied, so the caption-only fallback in CreateButton does not apply.
            btnApplMenuSaveAs = CreateButton<BarButtonItem>(Resources.strSaveProjectAs, null, Resources.rcfl_appstart_saveas_32px, null, CreateSuperToolTip(Resources.strSaveProjectAs, Resources.strButtonSaveAsToolTip));
            btnApplMenuPrint = CreateButton<BarButtonItem>(Resources.strButtonPrint, null, Resources.rcfl_appstart_print_32px, new BarShortcut(Keys.Control | Keys.P), CreateSuperToolTip(Resources.strButtonPrint + " (" + Resources.strControlShort + "+" + Keys.P + ")", Resources.strButtonPrintToolTip));
            btnApplMenuCloseProject = CreateButton<BarButtonItem>(Resources.strButtonCloseProject, null, Resources.rcfl_appstart_closeproj_32px, null, CreateSuperToolTip(Resources.strButtonCloseProject, Resources.strButtonCloseProjectToolTip));
            menuMain.ItemLinks.Add(btnApplMenuNew);
            menuMain.ItemLinks.Add(btnApplMenuOpen);
            menuMain.ItemLinks.Add(btnApplMenuSave);
            menuMain.ItemLinks.Add(btnApplMenuSaveAs);
            // The true argument starts a new link group, which draws a separator above Print.
            menuMain.ItemLinks.Add(btnApplMenuPrint, true);
            menuMain.ItemLinks.Add(btnApplMenuCloseProject);
            // The right-pane container borrows the ribbon's Manager so it is handled by the same
            // bar manager as the menu.
            menuMain.RightPaneControlContainer = new PopupControlContainer();
            menuMain.RightPaneControlContainer.Manager = mRibbon.Manager;
            ctrlApplPane = new ApplicationPane();
            ctrlApplPane.Dock = DockStyle.Fill;
            // An RGB value of 240, 240, 240 gives a light grey fill behind the pane.
            ctrlApplPane.BackColor = Color.FromArgb(240, 240, 240);
            menuMain.RightPaneControlContainer.Controls.Add(ctrlApplPane);
            menuMain.ShowRightPane = true;
            // A separate 160x24 container forms the bottom pane: Exit docks to its right edge and
            // Options to its left, with a transparent, borderless background.
            PopupControlContainer container = new PopupControlContainer();
            container.Appearance.BackColor = Color.Transparent;
            container.Appearance.Options.UseBackColor = true;
            container.BorderStyle = BorderStyles.NoBorder;
            container.Size = new Size(160, 24);

            btnApplMenuExit = new SimpleButtonEx();
            btnApplMenuExit.Dock = DockStyle.Right;
            btnApplMenuExit.Image = Resources.rcfl_appstart_close_16px;
            btnApplMenuExit.Text = Resources.strButtonExit;
            btnApplMenuExit.SuperTip = CreateSuperToolTip(Resources.strButtonCloseProject, Resources.strButtonExitToolTip);

            btnApplMenuOptions = new SimpleButtonEx();
            btnApplMenuOptions.Dock = DockStyle.Left;
            btnApplMenuOptions.Text = Resources.strButtonOptions;
            btnApplMenuOptions.Image = Resources.rcfl_tools_extras_options_16px;
            btnApplMenuOptions.SuperTip = CreateSuperToolTip(Resources.strButtonCloseProject, Resources.strButtonOptionsToolTip);

            container.Controls.Add(btnApplMenuExit);
            container.Controls.Add(btnApplMenuOptions);

            // The named skin is applied to the bottom-pane container only.
            RibbonContentManager.SetSkin(container, "RaceCon Black Standard");
            menuMain.BottomPaneControlContainer = container;

            #endregion

            #region Ribbon und Toolbar Buttonn 
            // Undo and Redo bind Ctrl+Z and Ctrl+Y directly on the item and start with an empty
            // SuperToolTip rather than none.
            btnUndo = createButton<BarButtonItem>(Resources.strUndo, Resources.rcfl_general_undo_16px, null);
            btnUndo.ItemShortcut = new BarShortcut(Keys.Control | Keys.Z);
            btnUndo.SuperTip = new SuperToolTip();
          
            btnRedo = createButton<BarButtonItem>(Resources.strRedo, Resources.rcfl_general_redo_16px, null);
            btnRedo.ItemShortcut = new BarShortcut(Keys.Control | Keys.Y);
            btnRedo.SuperTip = new SuperToolTip();

            // The quick-access toolbar links the same btnApplMenuSave item the application menu
            // shows, so changing that item's state affects both places.
            mRibbon.Toolbar.ItemLinks.Add(btnApplMenuSave);
            mRibbon.Toolbar.ItemLinks.Add(btnUndo);
            mRibbon.Toolbar.ItemLinks.Add(btnRedo);
            
            btnAboutRacecon = createButton<BarButtonItem>(Resources.strAboutRacecon, Resources.RaceCon_Logo_16, null);
            btnLogFolder = createButton<BarButtonItem>(Resources.strOpenLogFolder, Resources.DatasetMan_16, null);
            btnSendFeedback = createButton<BarButtonItem>(Resources.strSendFeedback, Resources.SendFeedback, null);
            // Only the display text is set, reading "Ctrl+Alt+F1" since Keys.Alt and Keys.F1
            // convert to their names. No ItemShortcut is bound to this item here, unlike Undo and
            // Redo.
            btnSendFeedback.ShortcutKeyDisplayString = "Ctrl" + "+" + Keys.Alt + "+" + Keys.F1;

            btnHelpDocument = createButton<BarButtonItem>(Resources.strHelp, Resources.Help, null);
            // F1 is likewise display text only.
            btnHelpDocument.ShortcutKeyDisplayString = Keys.F1.ToString();

            // The help sub-menu lists help, log folder, feedback and about, in that order.
            btnHelp = createMenuButton(Resources.strButtonDataFile, Resources.Help, null, new BarItem[] { btnHelpDocument, btnLogFolder, btnSendFeedback, btnAboutRacecon });

            // Page header links are shown in the tab row, so the help menu is reachable whichever
            // page is selected.
            mRibbon.PageHeaderItemLinks.Add(btnHelp);

            // menuMain becomes the drop-down of the application button, which
            // ShowApplicationButton then makes visible.
            mRibbon.ApplicationButtonDropDownControl = menuMain;
            mRibbon.ShowApplicationButton = DefaultBoolean.True;
            mRibbon.Controller = controllerRibbon;
            // AutoSizeItems lets the ribbon size items to their content.
            mRibbon.AutoSizeItems = true;
            mRibbon.ApplicationIcon = Resources.app32x32;

            #endregion

            // initializeOrder runs while layout is still suspended and needs every field assigned
            // above; run any earlier, it would throw on the first null field.
            initializeOrder();

            // ResumeLayout and EndInit close the pair opened at the top, in reverse order, so the
            // ribbon lays out once with everything in place.
            mRibbon.ResumeLayout(); 
            mRibbon.EndInit();
        }

        /// <summary>
        /// Only writes MergeOrder values. DevExpress uses them to order pages, categories, groups
        /// and items when one ribbon is merged into another, lower values first. Values are
        /// compared only among siblings, so many groups can reuse 1 without clashing, and gaps such
        /// as a skipped 3 or 5 change nothing. Because it only assigns properties, calling it again
        /// resets the orders to these values.
        /// </summary>
        public void initializeOrder()
        {
            // Page and page category merge order
            #region Page and page category order

            categoryDisplay.MergeOrder = 0;
            // The display category sorts before the CM category, and the main pages run from
            // System at 0 to Window at 6.
            categoryCM.MergeOrder = 1;
            pageSystem.MergeOrder = 0;
            pageStatus.MergeOrder = 1;
            pageLogger.MergeOrder = 2;
            pageDisplay.MergeOrder = 3;
            pageCM.MergeOrder = 4;
            pageTools.MergeOrder = 5;
            pageWindow.MergeOrder = 6;

            // The contextual pages are numbered within their own scope: Folder/Sheets before
            // Format on the CM side, and the display Format page alone at 0.
            pageCMFolderSheets.MergeOrder = 0;
            pageCMFormat.MergeOrder = 1;

            pageDisplayFormat.MergeOrder = 0;

            #endregion
               

            // Ribbon items merge oder
            #region System

            groupStatus.MergeOrder = 0;
            // On the System page, status and mode come first, then project security, arrangement,
            // device sync, device pin and special.
            groupMode.MergeOrder = 1;
            groupSystemProjectSecurity.MergeOrder = 2;
            groupSystemArrangement.MergeOrder = 3;
            groupSystemDeviceSync.MergeOrder = 4;
            groupSystemDevicePin.MergeOrder = 5;

            groupSystemSpecial.MergeOrder = 6;

            // Tools and Settings each have a single group here, so their value only matters
            // against groups merged in from another ribbon.
            groupToolsExtras.MergeOrder = 1;

            // Logger groups start at 1, with Logging last at 6.
            groupLoggerCommunication.MergeOrder = 1;
            groupLoggerRecording.MergeOrder = 2;
            groupLoggerGroup.MergeOrder = 3;
            groupLoggerChannel.MergeOrder = 4;
            groupLoggerConditions.MergeOrder = 5;
            groupLoggerLogging.MergeOrder = 6;

            // Display groups run from Communication at 1 to Style at 8.
            groupDisplayCommunication.MergeOrder = 1;
            groupDisplayPages.MergeOrder = 2;
            groupDisplayArrangement.MergeOrder = 3;
            groupDisplayFormat.MergeOrder = 4;
            groupDisplayData.MergeOrder = 5;
            // Lower (6) sorts before Upper (7) when merged, even though initialize creates and
            // fills the upper group first.
            groupDisplayCondFormatLower.MergeOrder = 6;
            groupDisplayCondFormatUpper.MergeOrder = 7;
            groupDisplayStyle.MergeOrder = 8;

            // The CM groups skip 5, so Arrangement at 6 simply follows MeasSheet at 4.
            groupCMMeasuring.MergeOrder = 1;
            groupCMData.MergeOrder = 2;
            groupCMMeasFolder.MergeOrder = 3;
            groupCMMeasSheet.MergeOrder = 4;
            groupCMArrangment.MergeOrder = 6;

            groupSettings.MergeOrder = 1;

            groupWindowsWindow.MergeOrder = 1;

            // btnEmpty is static, so each run of this method sets the shared item for every
            // instance.
            btnEmpty.MergeOrder = 99;

            #endregion


            #region Test

            #region System

            // Special
            btnPin.MergeOrder = 0;
            // The pin buttons get these same values again in the Device Pin block below, and the
            // later assignment is the one that remains.
            btnSuperPin.MergeOrder = 1;
            btnPinEmergencyUnlock.MergeOrder = 2;
            btnUnlock.MergeOrder = 3;

            // License before Show All inside the special group.
            btnLicense.MergeOrder = 0;
            btnShowAll.MergeOrder = 1;

            // Device Sync
            btnConfigDownload.MergeOrder = 0;
            // btnConfigDownload, not btnConfigUpload, is ordered here, because Upload only lives
            // inside Download's drop-down.
            btnChangeA2L.MergeOrder = 1;
            btnChangeArchiv.MergeOrder = 2;
            btnChangeFirmware.MergeOrder = 3;
            btnSetDate.MergeOrder = 4;
            btnWriteFileTo.MergeOrder = 5;
            btnReadFileFrom.MergeOrder = 6;
            btnEnableLogging.MergeOrder = 7;
            btnSetSystemLogger.MergeOrder = 8;
            btnSaveWPRP.MergeOrder = 9;

            // Device Pin
            btnPin.MergeOrder = 0;
            btnSuperPin.MergeOrder = 1;
            btnPinEmergencyUnlock.MergeOrder = 2;
            btnUnlock.MergeOrder = 3;

            // Arrangement
            btnTurnLeft90.MergeOrder = 0;
            // The turn buttons come first, then the workspace label, then the two grid toggles,
            // matching the order they were linked in initialize.
            btnTurnRight90.MergeOrder = 1;
            btnTurn180.MergeOrder = 2;
            lblWorkspace.MergeOrder = 3;
            btnShowGrid.MergeOrder = 4;
            btnSnapToGrid.MergeOrder = 5;

            // Project Security
            btnVisiblity.MergeOrder = 0;
            // Visibility sorts before Protection; btnProtectMeasurementSheet gets no value here
            // and keeps its creation value of 0.
            btnProtection.MergeOrder = 1;


            #endregion

            #region Logger

            // Recording
            btnRecordingAdd.MergeOrder = 0;
            // Recording, Group, Channel and Conditions each number their items 0 to 2 as Add,
            // Rename or Edit, then Delete; Recording adds its data-file menu at 3.
            btnRecordingRename.MergeOrder = 1;
            btnRecordingDelete.MergeOrder = 2;
            btnRecordingDataFile.MergeOrder = 3;

            // Group
            btnGroupAdd.MergeOrder = 0;
            btnGroupRename.MergeOrder = 1;
            btnGroupDelete.MergeOrder = 2;

            // Channel
            btnChannelAdd.MergeOrder = 0;
            btnChannelEdit.MergeOrder = 1;
            btnChannelDelete.MergeOrder = 2;

            // Conditions
            btnConditionsAdd.MergeOrder = 0;
            btnConditionsRename.MergeOrder = 1;
            btnConditionsDelete.MergeOrder = 2;

            #endregion

            #region Display

            // Pages
            btnDisplayPagesAdd.MergeOrder = 0;
            // Delete gets 1 and Rename 2, so merged display pages show Add, Delete, Rename, then
            // Background.
            btnDisplayPagesDelete.MergeOrder = 1;
            btnDisplayPagesRename.MergeOrder = 2;
            btnDisplayPagesBackground.MergeOrder = 3;

            // Arrangement
            btnDisplayArrangementCopyTo.MergeOrder = 0;
            // Display arrangement runs 0 to 9 from Copy To to Show All Pages, with alarms placed
            // after the IDs.
            btnDisplayArrangementMoveTo.MergeOrder = 1;
            btnDisplayArrangementChangeTo.MergeOrder = 2;
            btnDisplayArrangementBringToFront.MergeOrder = 3;
            btnDisplayArrangementSendToBack.MergeOrder = 4;
            btnDisplayArrangementShowIDs.MergeOrder = 5;
            btnDisplayArrangementShowAlarms.MergeOrder = 6;
            btnDisplayArrangementShowGrid.MergeOrder = 7;
            btnDisplayArrangementSnapToGrid.MergeOrder = 8;
            btnDisplayArrangementShowAllPages.MergeOrder = 9;

            // Format
            btnDisplayFormatSettings.MergeOrder = 0;
            // Font size through display type are numbered 0 to 5 in the order they were linked
            // into groupDisplayFormat.
            btnDisplayFormatFontSize.MergeOrder = 0;
            btnDisplayFormatAlignment.MergeOrder = 1;
            btnDisplayFormatBorderStyle.MergeOrder = 2;
            btnDisplayFormatForeground.MergeOrder = 3;
            btnDisplayFormatBackground.MergeOrder = 4;
            btnDisplayFormatDisplaytype.MergeOrder = 5;

            // The text box sorts before the linked element, although the linked element was linked
            // into the group first.
            btnDisplayDataText.MergeOrder = 0;
            btnDisplayDataLinkedElement.MergeOrder = 1;

            // Condition Format Upper
            btnDisplayFormatUseUpperLimit.MergeOrder = 0;
            // The enable toggle leads at 0, and 3 is not used, so ForeColor at 2 and BackColor at
            // 4 still sit next to each other.
            btnDisplayFormatCFULimit.MergeOrder = 1;
            btnDisplayFormatCFUForecolor.MergeOrder = 2;
            btnDisplayFormatCFUBackcolor.MergeOrder = 4;
            btnDisplayFormatCFUBorderStyle.MergeOrder = 5;

            // Condition Format Lower
            btnDisplayFormatUseLowerLimit.MergeOrder = 0;
            // Same scheme as the upper limits, including the unused 3.
            btnDisplayFormatCFLLimit.MergeOrder = 1;
            btnDisplayFormatCFLForeColor.MergeOrder = 2;
            btnDisplayFormatCFLBackColor.MergeOrder = 4;
            btnDisplayFormatCFLBorderStyle.MergeOrder = 5;
            #endregion

            #region CalMeasurement

            // Measuring
            btnCMMeasurementMeasuring.MergeOrder = 0;
            // Measuring sorts before Recording.
            btnCMMeasurementRecording.MergeOrder = 1;

            // Data
            btnCMDataECU.MergeOrder = 1;
            // These Data values are assigned again in the Calmeas-CM-DataBar block further down
            // (ECU 0 through UpdateFirmware 10), so only those later values are in effect after
            // this method returns.
            btnCMDataWP.MergeOrder = 3;
            btnCMDataWPToRP.MergeOrder = 4;
            btnCMDataWPRPDiff.MergeOrder = 5;
            btnCMDataRPToWP.MergeOrder = 6;
            btnCMDataRP.MergeOrder = 7;
            btnCMDataCreateDataset.MergeOrder = 8;
            btnCMDataOpenDataset.MergeOrder = 9;
            btnCMDataMergeCompareDataset.MergeOrder = 11;
            btnCMDataUpdateFirmware.MergeOrder = 12;
            btnCMDataChangeA2L.MergeOrder = 13;

            // Measurement Sheets
            btnCMFSSheetAdd.MergeOrder = 0;
            // Sheet items run Add, Delete, Rename; folder items run Open, Add, Delete.
            btnCMFSSheetDelete.MergeOrder = 1;
            btnCMFSSheetRename.MergeOrder = 2;

            btnCMFSFolderOpen.MergeOrder = 0;
            btnCMFSFolderAdd.MergeOrder = 1;
            btnCMFSFolderDelete.MergeOrder = 2;

            // Calmeas-MenuBar
            btnRaceMode.MergeOrder = 0;

            // Calmeas-CM-ArrangementBar
            btnCMArrangementDefaultSize.MergeOrder = 1;
            // DefaultSize starts at 1, and no item in this block takes 0.
            btnCMArrangementMLMoveTo.MergeOrder = 2;
            btnCMArrangementCopyToNew.MergeOrder = 3;
            btnCMArrangementChangeTo.MergeOrder = 4;
            btnCMArrangementAlignment.MergeOrder = 5;
            btnCMArrangementSpacing.MergeOrder = 6;
            btnCMArrangementSizing.MergeOrder = 7;
            btnCMArrangementBringToFront.MergeOrder = 8;
            btnCMArrangementSendToBack.MergeOrder = 9;
            btnCMArrangementShowGrid.MergeOrder = 10;
            btnCMArrangementSnapToGrid.MergeOrder = 11;

            // Calmeas-CM-DataBar
            btnCMDataECU.MergeOrder = 0;
            // These are the values that remain for the Data items; here ChangeA2L at 9 comes
            // before UpdateFirmware at 10, the reverse of the earlier block.
            btnCMDataWP.MergeOrder = 1;
            btnCMDataWPToRP.MergeOrder = 2;
            btnCMDataWPRPDiff.MergeOrder = 3;
            btnCMDataRPToWP.MergeOrder = 4;
            btnCMDataRP.MergeOrder = 5;
            btnCMDataCreateDataset.MergeOrder = 6;
            btnCMDataOpenDataset.MergeOrder = 7;
            btnCMDataMergeCompareDataset.MergeOrder = 8;
            btnCMDataChangeA2L.MergeOrder = 9;
            btnCMDataUpdateFirmware.MergeOrder = 10;
            #endregion

            #region Tools

            // Extras
            btnUpdateFirmware.MergeOrder = 0;
            // Extras run from the firmware sub-menu at 0 to Clone at 5; the Pbx manager item gets
            // no value and keeps 0 from its creation.
            btnUploadSyslog.MergeOrder = 1;
            btnFormatUSBStick.MergeOrder = 2;
            btnCreate_Edit_Sensors.MergeOrder = 3;
            btnOptions.MergeOrder = 4;
            btnClone.MergeOrder = 5;


            #endregion

            #region Windows
            btnWindowsHideAll.MergeOrder = 0;
            // Default layout follows Hide All directly, ahead of the individual window toggles.
            btnWindowsDefault.MergeOrder = 1;
            btnWindowsProjectTree.MergeOrder = 2;
            btnWindowsToolbox.MergeOrder = 3;
            btnWindowsProperties.MergeOrder = 4;
            btnWindowsDataView.MergeOrder = 5;
            btnWindowsCANLog.MergeOrder = 6;
            btnWindowsSYSLog.MergeOrder = 7;
            btnWindowsInfoLog.MergeOrder = 8; 
            #endregion

            #endregion
        }

        /// <summary>
        /// Erstellt einen Menu Button ohne SuperTooltip
        /// </summary>
        public BarSubItem createMenuButton(string caption, Image imageSmall, Image imageLarge, BarItem[] items)
        {
            // Forwards with mRibbon, so it can be used only after initialize.
            return createMenuButton(caption, imageSmall, imageLarge, items, mRibbon);
        }

        /// <summary>
        /// Darstellung von OpenSuf/NewSubFolder
        /// </summary>
        /// <param name="caption">Buttonbeschriftung</param>
        /// <param name="imageSmall">Buttonbild klein</param>
        /// <param name="imageLarge">Buttonbild groß</param>
        /// <param name="items">Untermenüpunkte</param>
        /// <returns></returns>
        public BarButtonItemEx createSplitMenuButton(string caption, Image imageSmall, Image imageLarge, BarItem[] items)
        {
            // The parameter order differs from the static overload, which takes the ribbon before
            // the items; this wrapper puts mRibbon in its place.
            return createSplitMenuButton(caption, imageSmall, imageLarge, mRibbon, items);
        }

        /// <summary>
        /// Erstellt einen einfachen BarButton mit einem großen Bild ohne Rand
        /// </summary>
        public BarEditItem createImageButton(string caption, Image image)
        {
            // Forwards with mRibbon; the image must be non-null for the sizing in the static
            // overload.
            return createImageButton(caption, image, mRibbon);
        }

        /// <summary>
        /// Erstellt einen Button mit FarbDialog
        /// </summary>
        public BarEditItem<RepositoryItemColorEdit> CreateColorButton(string caption, Image imageSmall)
        {
            RepositoryItemColorEdit colorEdit = new RepositoryItemColorEdit();
            // The colour editor offers custom colours and a colour dialog while hiding the web and
            // system colour tabs.
            colorEdit.ShowColorDialog = true;
            colorEdit.ShowCustomColors = true;
            colorEdit.ShowWebColors = false;
            colorEdit.ShowSystemColors = false;

            // Here the editor is registered with the ribbon before the item exists; Edit is
            // assigned only once both exist.
            mRibbon.RepositoryItems.Add(colorEdit);

            // Unlike the other editor factories, the caption goes straight to CreateButton, so it
            // is set at creation.
            BarEditItem<RepositoryItemColorEdit> button = CreateButton<BarEditItem<RepositoryItemColorEdit>>(caption, imageSmall, null, mRibbon, 0);
            button.Edit = colorEdit;
         
            return button;
        }

        /// <summary>
        /// Erstellt einen Button mit TextFeld
        /// </summary>
        public BarEditItem<RepositoryItemTextEdit> CreateTextBox(string caption, Image imageSmall, string text, int maxLength = 0)
        {
            BarEditItem<RepositoryItemTextEdit> button = CreateButton<BarEditItem<RepositoryItemTextEdit>>(String.Empty, imageSmall, null, mRibbon, 0);
            // MaxLength 0, the default, sets no length limit; btnDisplayDataText passes 200.
            RepositoryItemTextEdit textEdit = new RepositoryItemTextEdit{MaxLength = maxLength};
            mRibbon.RepositoryItems.Add(textEdit);

            // The initial text is stored as the item's EditValue, which is what the ribbon shows
            // in the editor.
            button.EditValue = text;
            button.Edit = textEdit;

            button.Caption = caption;

            return button;
        }

        /// <summary>
        /// Erstellt einen Button mit der entsprechendem MultistateImage
        /// </summary>
        public BarEditItem createPictureButton(string caption, Image image)
        {
            return createPictureButton(caption, image, mRibbon);
        }
        
        /// <summary>
        /// Erstellt einen beschrifteten, per default mit SuperToolTip ausgestattenten Button
        /// </summary>
        public BarButtonItem CreateCheckButton(string caption, Image imageSmall, Image imageLarge)
        {
            // RibbonGroup.None gives GroupIndex 0, so the button toggles on its own.
            return CreateCheckButton(caption, imageSmall, imageLarge, RibbonGroup.None);
        }

        /// <summary>
        /// Erstellt einen beschrifteten, per default mit SuperToolTip ausgestattenten Button
        /// </summary>
        public BarButtonItem CreateCheckButton(string caption, Image imageSmall, Image imageLarge, RibbonGroup group)
        {
            // Forwards the chosen group with mRibbon to the static overload, which sets Check
            // style and GroupIndex.
            return CreateCheckButton(caption, imageSmall, imageLarge, group, mRibbon);
        }

        public RibbonGalleryBarItem createGallery(string caption)
        {
            // Forwards with mRibbon.
            return createGallery(caption, mRibbon);
        }

        /// <summary>
        /// Erstellt einen unbeschrifteten, und ohne SuperToolTip ausgestattenten Button
        /// </summary>
        public T createButton<T>(string caption) where T : BarItem
        {
            // Passes null for both images, so the item shows its caption only.
            return createButton<T>(caption,null,null);
        }

        public T CreateButton<T>(string caption, Image imageSmall) where T : BarItem
        {
            // No large image and order 0; no tooltip is set.
            return CreateButton<T>(caption, imageSmall, null, 0);
        }

        /// <summary>
        /// Erstellt einen BarButton mit allem (außer10)
        /// </summary>
        public T createButton<T>(string caption, Image imageSmall, Image imageLarge) where T : BarItem
        {
            // Uses order 0 and sets no tooltip; most plain buttons in initialize are built through
            // this overload.
            return CreateButton<T>(caption, imageSmall, imageLarge, 0);
        }

        /// <summary>
        /// Erstellt einen BarButton mit allem (außer10)
        /// </summary>
        public T createButton<T>(string caption, Image imageSmall, Image imageLarge, string tooltipText) where T : BarItem
        {
            // Builds a tooltip with a single bold item holding tooltipText and no title; this is
            // how the icon-only copy buttons get their text.
            T button = CreateButton<T>(caption, imageSmall, imageLarge, 0);
            button.SuperTip = new SuperToolTip();
            ToolTipItem toolTipItem = new ToolTipItem();
            toolTipItem.Text = tooltipText;
            // The bold font is derived from the item's current font, keeping its family and size.
            toolTipItem.Font = new Font(toolTipItem.Font, FontStyle.Bold);
            button.SuperTip.Items.Add(toolTipItem);
            return button;
        }

        public T CreateButton<T>(string caption, Image imageSmall, Image imageLarge, BarShortcut shortCut, SuperToolTip toolTip) where T : BarItem
        {
            T button = CreateButton<T>(caption, imageSmall, imageLarge, 0);

            // A null shortcut leaves the item unbound. Any non-null one, including
            // BarShortcut.Empty, is assigned, and its DisplayString is shown beside the caption.
            if (shortCut != null)
            {
                button.ItemShortcut = shortCut;
                button.ShortcutKeyDisplayString = shortCut.DisplayString;
            }
            // A supplied tooltip is used as-is. Without one, a fallback holding just the caption
            // is built, so every item from this overload ends up with a SuperTip.
            if (toolTip != null)
            {
                button.SuperTip = toolTip;
            }
            else
            {
                button.SuperTip = new SuperToolTip();
                button.SuperTip.Items.Add(new ToolTipItem{Text = caption});
            }

            return button;
        }
        /// <summary>
        /// Erstellt einen BarButton mit allem
        /// </summary>
        public T CreateButton<T>(string caption, Image imageSmall, Image imageLarge, int order) where T : BarItem
        {
            // The last instance step before the static factory: mRibbon becomes the target ribbon,
            // and order passes through unchanged.
            return CreateButton<T>(caption, imageSmall, imageLarge, mRibbon, order);
        }

        #endregion

        #endregion
    }
}
