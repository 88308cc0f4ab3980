/*
 * Ribbon and status-bar handlers on the main form that turn the current selection and the clicked
 * bar item into undoable edits. Most handlers read `SelectionController.SelectedElements` and pick
 * a new value from whichever item raised the event. They skip elements whose value would not
 * change and push `CmdValueChanged`, `CmdIndexChanged` or `CmdChangeDisplayElementType` onto
 * `CmdStack`, batching multi-element edits into one `CmdActionList`. The display-format handlers
 * act only on the first selected element, and each returns early when that element lacks the
 * needed type. The license-role handler switches the impersonated role and reselects the
 * selection; the status-bar handlers only manage the cursor over the error notification.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;

using DevExpress.Licensing;
using DevExpress.Skins;
using DevExpress.LookAndFeel;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraBars.Docking2010.Views.Widget;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraBars.Ribbon.ViewInfo;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Popup;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

using App.Properties;
using static RaceCon.Common.ECCFile;
using GardeVik.Dialogs;
using RaceCon.Model;
using RaceCon.Model.Devices;
using RaceCon.Model.DisplayElements;
using RaceCon.Model.LicenseRoles;
using RaceCon.Model.Signals;
using RaceCon.Licensing;
using TabSheetsContainer = DevExpress.XtraTabbedMdi.XtraTabbedMdiManager;
using RaceCon.GuiLayer.DocView;
using RaceCon.Common;

using FormsVisibility = RaceCon.Licensing.VisibilityState;
using System.Diagnostics.Contracts;
using System.Dynamic;
using DevExpress.XtraBars.Alerter;
using DevExpress.XtraEditors.Initializer;
using TaskDialog = GardeVik.Dialogs.TaskDialog;
using static RaceCon.Model.BoxElement;
using DevExpress.TestControlArea;
using Timer = System.Windows.Forms.Timer;
using System.Dynamic;
using Point=System.Drawing.Point;
using NavBarItem = DevExpress.XtraNavBar.NavBarItem;
using RaceCon.DisplayRenderer;
using RaceCon.DisplayRenderer.DecoTypes;
namespace RaceCon.GuiLayer
{
    internal sealed partial class MainView : ApplicationForm, IToolBoxObserver, IPropertyGrid, IExportAsSDF
                                           , IToolboxControlSwitch, IBoxElementObserver, TaskDialog.ITaskDialogOwner, INotificationHandler
    {
        #region rsbStatusBar控制

        /// <summary>
        /// Shows a hand cursor only while the pointer is over the error-notification item and that
        /// item is not hidden with `BarItemVisibility.Never`; any other spot in the bar gets the
        /// default cursor.
        /// </summary>
        private void rsbStatusBar_MouseMove( object sender, MouseEventArgs e )
        {
            if (bsiErrorNotification.Visibility != BarItemVisibility.Never)
            {
                // `CalcHitInfo` maps the mouse position to the bar link under it; comparing with
                // `Links[0]` means only the first link of the notification item counts as a hit.
                var hitInfo = rsbStatusBar.CalcHitInfo(e.Location);
                if (hitInfo.InItem && hitInfo.Item != null)
                    rsbStatusBar.Cursor = hitInfo.Item == bsiErrorNotification.Links[0] ? Cursors.Hand : Cursors.Default;
                else
                    rsbStatusBar.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Restores the default cursor when the pointer leaves the bar, because `MouseMove` no
        /// longer fires there to reset a hand cursor.
        /// </summary>
        private void rsbStatusBar_MouseLeave( object sender, EventArgs e )
        {
            if ( rsbStatusBar.Cursor.Equals( Cursors.Hand ) )
                rsbStatusBar.Cursor = Cursors.Default;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Returns whatever sheet the documents container reports as active; callers such as
        /// `btnRotate_Click` cast it to the sheet type they need.
        /// </summary>
        public BaseTabSheet GetActiveSheet()
        {
            return DocumentsContainer.GetActiveSheet();
        }

        #endregion

        #region EventHandler

        /// <summary>
        /// Makes the role buttons act as a radio group: the clicked button is checked, every other
        /// item in `bsiLicenseRoles` is unchecked, and the role named by the button's caption is
        /// impersonated.
        /// </summary>
        internal void btnLicenseRoles_Click( object sender, ItemClickEventArgs e )
        {
            var btn = (BarCheckItem)e.Item;
            btn.Checked = true;
            // `All` is used only to run the lambda on each item; it always returns true, so no
            // item is skipped. The `Cast` throws `InvalidCastException` if any link's item is not
            // a `BarCheckItem`.
            bsiLicenseRoles.ItemLinks.Select( x => x.Item ).Where( x => x != btn ).Cast<BarCheckItem>( ).All( x => { x.Checked = false; return true; } );
            // The assignment sets the submenu caption to the button caption and passes that same
            // string to `ImpersonateRole`, so the caption always names the impersonated role.
            BoxElement.LicenseRolesController.ImpersonateRole( bsiLicenseRoles.Caption = btn.Caption );
            var SelectedElements = RaceCon.Model.SelectionController.SelectedElements;
            if ( SelectedElements != null && SelectedElements.Count > 0 )
            {
                // The selection is replaced by an empty set and then by the saved elements again,
                // so the same elements are reselected while the new role is active.
                BoxElement.mBox.selectedBoxElementSet( this, new BoxElementSet() );
                BoxElement.mBox.selectedBoxElementSet( this, SelectedElements );
            }
        }

        /// <summary>
        /// Applies one visibility state to each selected element that differs from it and may
        /// change visibility; all resulting commands become one undo step.
        /// </summary>
        private void btnVisibility_Click( object sender, ItemClickEventArgs e )
        {
            if ( RaceCon.Model.SelectionController.SelectedElements == null || RaceCon.Model.SelectionController.SelectedElements.Count == 0 )
                return;

            var listCmds = new List<ICmd>();
            // Any item other than `btnVisible` and `btnObjectInvisible` maps to `DataInvisible`.
            var state = e.Item == btnVisible ? FormsVisibility.Visible :
                        e.Item == btnObjectInvisible ? FormsVisibility.ObjectInvisible : FormsVisibility.DataInvisible;
            var lrc = BoxElement.LicenseRolesController;
            foreach ( var element in RaceCon.Model.SelectionController.SelectedElements.keysToList( ) )
            {
                var old = element.getVisibilityState( );
                if ( old != state && element.CanChangeVisibility && lrc.CanChangeVisibilityForRole( ) )
                {
                    // `ToList` materializes the returned commands once, so `Any` and `AddRange` do
                    // not enumerate the sequence twice.
                    var cmds = lrc.SetVisibility( state, element ).ToList( );
                    // An empty command list from the controller is treated as a refusal: an error
                    // box is shown, the clicked button is unchecked, and the handler returns
                    // without pushing the commands already gathered for earlier elements.
                    if ( !cmds.Any() )
                    {
                        TaskDialog.MessageBox( Resources.strLicenseRoleChangeDescription,
                                               string.Format( Resources.strLicenseRoleCannotBeChangedDueToAllSame, state.GetDescription() ),
                                               TaskDialogButtons.Ok, SysIcons.Error );
                        switch (state)
                        {
                            case FormsVisibility.Visible:
                                btnVisible.Checked = false;
                                break;
                            case FormsVisibility.DataInvisible:
                                btnDataInvisible.Checked = false;
                                break;
                            case FormsVisibility.ObjectInvisible:
                                btnObjectInvisible.Checked = false;
                                break;
                        }
                        return;
                    }
                    listCmds.AddRange( cmds );
                }
            }
            // Reached only when no element was refused; the clicked button is checked even when no
            // element actually needed a change.
            switch (state)
            {
                case FormsVisibility.Visible:
                    btnVisible.Checked = true;
                    break;
                case FormsVisibility.DataInvisible:
                    btnDataInvisible.Checked = true;
                    break;
                case FormsVisibility.ObjectInvisible:
                    btnObjectInvisible.Checked = true;
                    break;
            }
            if ( listCmds.Count == 0 )
                return;
            // One `CmdActionList` holds every element's commands, so a single undo reverts all of
            // them; the description gets the command count and the state's description.
            CmdStack.add( new CmdActionList( listCmds, string.Format( Resources.strChangedVisibility, listCmds.Count, state.GetDescription() ) ), true );
        }

        /// <summary>
        /// Sets or clears the impersonated role's bits in each selected element's
        /// `ElementProtected` mask, as one undo step.
        /// </summary>
        private void btnProtectionSetReset_Click( object sender, ItemClickEventArgs e )
        {
            // Locking the selection collection itself serializes this loop with any other code
            // that locks the same object.
            lock (RaceCon.Model.SelectionController.SelectedElements)
            {
                if (RaceCon.Model.SelectionController.SelectedElements.Count == 0)
                    return;
                var roles = BoxElement.LicenseRolesController;
                var isAdding = e.Item == btnProtectionSet;
                var role = roles.ImpersonatedRoleNumber;
                var listCmds = new List<ICmd>();
                foreach (var element in RaceCon.Model.SelectionController.SelectedElements.keysToList())
                {
                    if (!element.CanChangeProtectionState)
                        continue;
                    var old = element.ElementProtected;
                    // Worked example: old = 0b0101 and role = 0b0010 give 0b0111 when setting;
                    // clearing gives 0b0101, equal to old, so no command is made for that element.
                    var state = isAdding ? old | role : old & ~role;
                    // Only real changes become commands, so the count in the message equals the
                    // number of elements changed.
                    if (old != state)
                        listCmds.Add(new CmdValueChanged(element, "ElementProtected", old, state));
                }
                if (listCmds.Count == 0)
                    return;
                CmdStack.add(new CmdActionList(listCmds, string.Format(Resources.strChangedProtectionState, listCmds.Count, isAdding ? "protected" : "unprotected")), true);
            }
        }

        /// <summary>
        /// Unlike the per-role handler, this sets every bit of the mask or clears every bit,
        /// regardless of the impersonated role.
        /// </summary>
        private void btnProtectionSetResetAll_Click(object sender, ItemClickEventArgs e)
        {
            // `~((ulong)0)` is 0xFFFFFFFFFFFFFFFF, every bit set; the other item gives 0.
            var state = e.Item == btnProtectionSetAll ? ~((ulong)0) : (ulong)0;
            var sta = e.Item == btnProtectionSetAll ? "protected" : "unprotected";
            lock (RaceCon.Model.SelectionController.SelectedElements)
            {
                if (RaceCon.Model.SelectionController.SelectedElements.Count == 0)
                    return;
                var listCmds = new List<ICmd>();
                foreach (var element in RaceCon.Model.SelectionController.SelectedElements.keysToList())
                {
                    if (!element.CanChangeProtectionState)
                        continue;
                    var old = element.ElementProtected;
                    if (old != state)
                        listCmds.Add(new CmdValueChanged(element, "ElementProtected", old, state));
                }
                if (listCmds.Count == 0)
                    return;
                CmdStack.add(new CmdActionList(listCmds, string.Format(Resources.strChangedProtectionState, listCmds.Count, sta)), true);
            }
        }

        /// <summary>
        /// Rotates a selected device on the active system overview sheet by 90 degrees either way
        /// or by 180; it returns at once when the active sheet is not a `SystemOverviewSheet`.
        /// </summary>
        private void btnRotate_Click( object sender, ItemClickEventArgs e )
        {
            var sysSheet = DocumentsContainer.GetActiveSheet() as SystemOverviewSheet;
            if (sysSheet == null) return;

            foreach (var control in sysSheet.Controls)
            {
                var deviceCtrl = control as DeviceCtrl;
                if (deviceCtrl == null || !deviceCtrl.Selected) continue;

                var device = deviceCtrl.Device;
                if (device == null) continue;
                
                // The `DirectionType` value is handled as a number of degrees: cast to int,
                // shifted, then cast back.
                var direction = (int)device.Direction;
                if(e.Item==btnRotate90Left) direction-=90;
                else if(e.Item==btnRotate90Right) direction+=90;
                else if(e.Item==btnRotate180) direction+=180;

                // Wraps once into 0..359. For example, 0 - 90 = -90 becomes 270, and 270 + 180 =
                // 450 becomes 90.
                direction= direction < 0 ? direction + 360 : direction >= 360 ? direction - 360 : direction;
                
                // Casting an int to an enum does not check that the value is a defined member.
                var newDirection = (DirectionType) direction;
                var cmd = new CmdValueChanged((BoxElement)device, "Direction", device.Direction, newDirection);
                CmdStack.add(cmd, true);
                // The `break` means only the first selected device control found in `Controls`
                // order is rotated.
                break;
            }
        }

        /// <summary>
        /// Font size of the first selected element, used only when it implements `ITextFormat`; any
        /// item not matched above maps to `xxxlarge`.
        /// </summary>
        private void bciDspFmtFS_Changed( object sender, ItemClickEventArgs e )
        {
            var f = RaceCon.Model.SelectionController.SelectedElements.getFirstKey() as ITextFormat;
            if ( f == null )
                return;

            var newVal = e.Item == bciDspFmtFSTiny? FontSize.tiny :
                         e.Item == bciDspFmtFSSmall? FontSize.small :
                         e.Item == bciDspFmtFSNormal? FontSize.normal :
                         e.Item == bciDspFmtFSLarge? FontSize.large :
                         e.Item == bciDspFmtFSXLarge? FontSize.extralarge :
                         e.Item == bciDspFmtFSXXLarge? FontSize.xxlarge : FontSize.xxxlarge;
            // Clicking the size already in effect adds no command, so the undo stack gets no empty
            // steps.
            if ( f.FontSize.Equals( newVal ) )
                return;       
            // The cast throws `InvalidCastException` if the `ITextFormat` element is not a
            // `BoxElement`.
            var cmd = new CmdValueChanged( (BoxElement)f, "FontSize", f.FontSize, newVal );
            CmdStack.add( cmd, true );
        }

        private void bciDspFmtAlignment_Changed( object sender, ItemClickEventArgs e )
        {
            var f = RaceCon.Model.SelectionController.SelectedElements.getFirstKey() as ITextFormat;
            if ( f == null )
                return;

            // Nine items map to the nine `ContentAlignment` values; anything unmatched falls
            // through to `BottomRight`.
            var newVal = e.Item == bciDspFmtTopLeft? ContentAlignment.TopLeft : e.Item == bciDspFmtTopCenter? ContentAlignment.TopCenter : e.Item == bciDspFmtTopRight? ContentAlignment.TopRight :
                         e.Item == bciDspFmtMiddleLeft? ContentAlignment.MiddleLeft : e.Item == bciDspFmtMiddleCenter? ContentAlignment.MiddleCenter : e.Item == bciDspFmtMiddleRight? ContentAlignment.MiddleRight :
                         e.Item == bciDspFmtBottomLeft? ContentAlignment.BottomLeft : e.Item == bciDspFmtBottomCenter? ContentAlignment.BottomCenter : ContentAlignment.BottomRight;
            if ( f.Alignment.Equals( newVal ) )
                return;
            var cmd = new CmdValueChanged( (BoxElement)f, "Alignment", f.Alignment, newVal );
            CmdStack.add( cmd, true );
        }

        /// <summary>
        /// Main border style of a channel-source element; an unmatched item maps to `single_side`.
        /// </summary>
        private void bciDspFmtBorderStyle_Changed( object sender, ItemClickEventArgs e )
        {
            var f = RaceCon.Model.SelectionController.SelectedElements.getFirstKey() as XmlDisplayChannelSourceElement;
            if ( f == null )
                return;

            var newVal = e.Item == bciDspFmtNone? StyleType.none :
                         e.Item == bciDspFmtSingleLine? StyleType.single_line : e.Item == bciDspFmtDoubleLine? StyleType.double_line :
                         e.Item == bciDspFmtHorzSingleLine? StyleType.single_top : StyleType.single_side;
            if ( f.BorderStyle.Equals( newVal ) )
                return;

            var cmd = new CmdValueChanged( f, "BorderStyle", f.BorderStyle, newVal );
            CmdStack.add( cmd, true );
        }

        /// <summary>
        /// Shared by the background and foreground editors; the sender decides which property
        /// changes, and the new value is the editor's `EditValue` as an object.
        /// </summary>
        private void beiDspFmtBackFore_Changed( object sender, EventArgs e )
        {
            var f = RaceCon.Model.SelectionController.SelectedElements.getFirstKey() as XmlDisplayChannelSourceElement;
            if ( f == null )
                return;

            var newCol = ( (BarEditItem)sender ).EditValue;
            var back = sender == beiDspFmtBackground;

            // The current colour is compared with the boxed edit value through `Equals`; an equal
            // value adds no command.
            if ( ( back? f.BackGround : f.ForeGround ).Equals( newCol ) )
                return;

            var cmd = back ? new CmdValueChanged( f, "BackGround", f.BackGround, newCol ) :
                             new CmdValueChanged( f, "ForeGround", f.ForeGround, newCol );
            CmdStack.add( cmd, true );
        }

        /// <summary>
        /// Replaces the first selected display element with a new element type through
        /// `CmdChangeDisplayElementType`; any item other than the three buttons does nothing.
        /// </summary>
        private void btnDspFmtChangeTo_Click( object sender, ItemClickEventArgs e )
        {
            var f = RaceCon.Model.SelectionController.SelectedElements.getFirstKey() as XmlDisplayElementBase;
            if ( f == null )
                return;

            if ( e.Item == btnDspFmtChangeToNumeric )
                CmdStack.add( new CmdChangeDisplayElementType( f, typeof( XmlDisplayNumericElement ) ), true );
            else if ( e.Item == btnDspFmtChangeToLabel )
                CmdStack.add( new CmdChangeDisplayElementType( f, typeof( XmlDisplayLabelElement ) ), true );
            else if ( e.Item == btnDspFmtChangeToBargraph )
                CmdStack.add( new CmdChangeDisplayElementType( f, typeof( XmlDisplayBargraphElement ) ), true );
        }

        /// <summary>
        /// Z-order moves within the parent page's children; index 0 is the bring-to-front target.
        /// With five children and index 2: bring to front gives 0, forward 1, backward 3, to back
        /// 4.
        /// </summary>
        private void btnDspFmtArrangement_Click( object sender, ItemClickEventArgs e )
        {
            var f = RaceCon.Model.SelectionController.SelectedElements.getFirstKey() as XmlDisplayElementBase;
            if ( f == null )
                return;
            // -1 means the element was not found in its parent, and every branch then makes no
            // command.
            var index = f.getParentIndex<XmlDisplayElementBase>( );
            ICmd cmd = null;
            if ( e.Item == btnDspBringToFront )
            {
                if ( index != -1 && index != 0 )
                    cmd = new CmdIndexChanged( f, index, 0, string.Format( Resources.strBringToFrontCmd, f.Name ?? Resources.strUnknown ) );
            }
            else if ( e.Item == btnDspBringForward )
            {
                var n = index + -1;
                if ( index != -1 && n >= 0 )
                    cmd = new CmdIndexChanged( f, index, n, string.Format( Resources.strBringForwardCmd, f.Name ?? Resources.strUnknown ) );
            }
            else if ( e.Item == btnDspSendBackward )
            {
                // With no `DisplayPageBase` parent, the count is 0, so `n < count` fails and no
                // command is made.
                var count = f.getParent<DisplayPageBase>( )?.ChildElements.Count ?? 0;
                var n = index + 1;
                if ( index != -1 && n < count )
                    cmd = new CmdIndexChanged( f, index, n, string.Format( Resources.strSendBackwardCmd, f.Name ?? Resources.strUnknown ) );
            }
            else if ( e.Item == btnDspSendToBack )
            {
                // Last valid index, count - 1; an element already there gets no command.
                var size = (f.getParent<DisplayPageBase>( )?.ChildElements.Count ?? 0) - 1;
                if ( index != -1 && !index.Equals( size ) )
                    cmd = new CmdIndexChanged( f, index, size, string.Format( Resources.strSendToBackCmd, f.Name ?? Resources.strUnknown ) );
            }
            if ( cmd != null )
                CmdStack.add( cmd, true );
        }

        /// <summary>
        /// Toggles use of the lower or upper limit; the new value is the button's `Down` state
        /// after the click.
        /// </summary>
        private void btnDspFmtUse_Click( object sender, ItemClickEventArgs e )
        {
            var f = RaceCon.Model.SelectionController.SelectedElements.getFirstKey() as XmlDisplayChannelSourceElement;
            if ( f == null )
                return;

            var lower = e.Item == btnDspFmtLwrUse;
            var newVal = ((BarButtonItem)e.Item).Down;

            var cmd = lower ? new CmdValueChanged( f, "UseLowerLimit", f.UseLowerLimit, newVal ):
                              new CmdValueChanged( f, "UseUpperLimit", f.UseUpperLimit, newVal );
            CmdStack.add( cmd, true );

            // When no decoration exists, a clone of the static default is assigned directly,
            // outside `CmdStack`, so the element never shares the template object.
            if (lower)
            {
                if (f.LowerLimitDeco == null)
                    f.LowerLimitDeco = XmlDisplayAlphaNumericElement.mDefaultLowerDeco.Clone() as DecoULType;
            }
            else
            {
                if (f.UpperLimitDeco == null)
                    f.UpperLimitDeco = XmlDisplayAlphaNumericElement.mDefaultUpperDeco.Clone() as DecoULType;
            }
        }

        /// <summary>
        /// Four colour editors, lower or upper and back or fore, each set several colour fields of
        /// a limit decoration at once.
        /// </summary>
        private void btnDspFmtColor_Changed( object sender, EventArgs e )
        {
            var f = RaceCon.Model.SelectionController.SelectedElements.getFirstKey() as XmlDisplayChannelSourceElement;
            if ( f == null )
                return;

            var lower = sender == btnDspFmtLwrBackcolor || sender == btnDspFmtLwrForecolor;
            var back = sender == btnDspFmtLwrBackcolor || sender == btnDspFmtUprBackcolor;
            
            var decoType = lower? f.LowerLimitDeco : f.UpperLimitDeco;
            // Uses the alphanumeric decoration when present, otherwise the bar graph one; the
            // result is null when the limit has no decoration.
            var deco = (BaseDecoType)decoType?.AlphaNumDeco ?? decoType?.BarGraphDeco;
            
            if (deco == null)
                return;
            
            var colorType = back ? deco.BorderBGCol : deco.BorderFGCol;

            var newCol = (Color)((BarEditItem)sender).EditValue;
            // Only the border colour is compared; if it already matches, nothing changes, even
            // when title or text colours differ.
            if ( colorType.ToColor().Equals( newCol ) )
                return;
            // The decoration is cloned and the clone edited, so the old `DecoULType` stays intact
            // and the command can restore it on undo.
            var newType = (DecoULType)decoType.Clone( );
            deco = (BaseDecoType)newType.AlphaNumDeco ?? newType.BarGraphDeco;
            var newColorType = new ColorType( newCol );
            if (back)
            {
                // Border, title, and text or bar backgrounds all receive the same `ColorType`
                // instance.
                deco.BorderBGCol = deco.TitleBGCol = newColorType;
                if (deco is AlphaNumDecoType alphaNumDecoType)
                    alphaNumDecoType.TextBGCol = newColorType;
                else if (deco is BarGraphDecoType barGraphDecoType)
                    barGraphDecoType.BarBGCol = newColorType;
            }
            else
            {
                deco.BorderFGCol = deco.TitleFGCol = newColorType;
                if (deco is AlphaNumDecoType alphaNumDecoType)
                    alphaNumDecoType.TextFGCol = newColorType;
                else if (deco is BarGraphDecoType barGraphDecoType)
                    barGraphDecoType.BarFGCol = barGraphDecoType.TicksCol = newColorType;
            }

            var cmd = lower ? new CmdValueChanged( f, "LowerLimitDeco", decoType, newType, string.Format( Resources.strDisplayElementLowerDecoChanged, f ) ) :
                              new CmdValueChanged( f, "UpperLimitDeco", decoType, newType, string.Format( Resources.strDisplayElementUpperDecoChanged, f ) );
            CmdStack.add( cmd, true );
        }

        /// <summary>
        /// Border style of a limit decoration; the five `bciDspFmtLwr` items select the lower
        /// limit, all others the upper. Any unmatched item maps to `single_side`.
        /// </summary>
        private void bciDspFmtBorderStyle_Click( object sender, ItemClickEventArgs e )
        {
            var f = RaceCon.Model.SelectionController.SelectedElements.getFirstKey() as XmlDisplayChannelSourceElement;
            if ( f == null )
                return;

            var lower = e.Item == bciDspFmtLwrNone || e.Item == bciDspFmtLwrSingleLine || e.Item == bciDspFmtLwrDoubleLine || e.Item == bciDspFmtLwrHSingleLine || e.Item == bciDspFmtLwrVSingleLine;
            var newStyle = e.Item == bciDspFmtLwrNone || e.Item == btnDspFmtUprNone ? StyleType.none :
                           e.Item == bciDspFmtLwrSingleLine || e.Item == btnDspFmtUprSingleLine ? StyleType.single_line :
                           e.Item == bciDspFmtLwrDoubleLine || e.Item == btnDspFmtUprDoubleLine ? StyleType.double_line :
                           e.Item == bciDspFmtLwrHSingleLine || e.Item == btnDspFmtUprHSingleLine ? StyleType.single_top : StyleType.single_side;

            var decoType = lower? f.LowerLimitDeco : f.UpperLimitDeco;
            var deco = (BaseDecoType)decoType?.AlphaNumDeco ?? decoType?.BarGraphDeco;
            
            // Returns when the limit has no decoration or already uses the chosen style.
            if (deco == null || deco.style.Equals( newStyle ) )
                return;
            // As with colours, the clone receives the new style so the command holds separate old
            // and new decoration objects.
            var newType = (DecoULType)decoType.Clone( );
            deco = (BaseDecoType)newType.AlphaNumDeco ?? newType.BarGraphDeco;
            deco.style = newStyle;
            var cmd = lower ? new CmdValueChanged( f, "LowerLimitDeco", decoType, newType ) :
                              new CmdValueChanged( f, "UpperLimitDeco", decoType, newType );
            CmdStack.add( cmd, true );
        }
        #endregion
    }
}
