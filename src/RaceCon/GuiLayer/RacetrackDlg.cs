/*
 * Dialog that edits a racetrack's name, length and start-finish GPS position. It can also copy
 * that position from or to the lap trigger's GPS element. The public constructor loads the track
 * into the controls, and the track is written back only when OK is pressed. IsChanged tells the
 * caller whether anything was written or whether the track is new. Sending coordinates to the GPS
 * element goes through CmdStack as commands, not by direct assignment.
 */
using DevExpress.XtraTreeList.Nodes;
using GardeVik;
using RaceCon.Common;
using RaceCon.Model;
using RaceCon.Model.Signals;
using RaceCon.Model.Signals.Transformations;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RaceCon.GuiLayer
{
   sealed partial class RacetrackDlg : DialogForm
   {
      /// <summary>
      /// addTrack starts IsChanged as true, so a new track counts as changed even if OK is pressed
      /// with no edits. This chains to the private constructor first, so the coordinate ranges are
      /// already in place when the track values are assigned.
      /// </summary>
      public RacetrackDlg(LapTrigger lapTrigger, LapTrigger.Track track, bool addTrack)
         : this()
      {
         IsChanged = addTrack;

         Text = addTrack ? App.Properties.Resources.strRaceTrackAddNew : string.Format(App.Properties.Resources.strRaceTrackEdit, track.Name);

         Track = track;
         tbName.Text = track?.Name;
         nudLatitude.Value = (decimal)track.Latitude;
         nudLongitude.Value = (decimal)track.Longitude;
         nudTrackLength.Value = track.Length;

         // Null when the lap trigger has no GPS element. Both GPS buttons are then disabled, so
         // their handlers run only with a non-null element.
         GpsLapTrigger = lapTrigger.getDirectBoxElement<GpsLaptrigger>();

         bool haveGpsLapTrigger = GpsLapTrigger != null;
         btnGetDataFromLaptrigger.Enabled = haveGpsLapTrigger;
         btnSetDataFromLaptrigger.Enabled = haveGpsLapTrigger;
      }

      RacetrackDlg()
      {
         InitializeComponent();
         HeaderImage = App.Properties.Resources.CheckeredFlag;

         // Degree ranges for latitude and longitude in decimal degrees, shown as DD in the layout.
         nudLatitude.Minimum = -90;
         nudLatitude.Maximum = 90;
         nudLongitude.Minimum = -180;
         nudLongitude.Maximum = 180;
      }

      public bool IsChanged { get; private set; }
      LapTrigger.Track Track;
      GpsLaptrigger GpsLapTrigger;


      protected override void OnShown(EventArgs e)
      {
         base.OnShown(e);
         tbName.Focus();
      }

      /// <summary>
      /// The button's Tag carries its ButtonsType. Only OK copies values into Track; each property
      /// is compared and written on its own, and IsChanged is set if any of them differed. Other
      /// buttons leave Track untouched.
      /// </summary>
      void RacetrackDlg_ButtonClicked(object sender, EventArgs e)
      {
         var buttonType = (ButtonsType)((Button)sender).Tag;
         switch (buttonType)
         {
            case ButtonsType.OK:
               if (Track.Name != tbName.Text)
               {
                  Track.Name = tbName.Text;
                  IsChanged = true;
               }
               double latitude = (double)nudLatitude.Value;
               if (Track.Latitude != latitude)
               {
                  Track.Latitude = latitude;
                  IsChanged = true;
               }
               double longitude = (double)nudLongitude.Value;
               if (Track.Longitude != longitude)
               {
                  Track.Longitude = longitude;
                  IsChanged = true;
               }
               // The cast to int drops any fractional part of the control's value.
               int length = (int)nudTrackLength.Value;
               if (Track.Length != length)
               {
                  Track.Length = length;
                  IsChanged = true;
               }
               break;
            default:
               break;
         }
      }



      private void tbName_TextChanged(object sender, EventArgs e)
      {
         // Keeps OK disabled while the name is empty.
         getButton(ButtonsType.OK).Enabled = tbName.Text.Length > 0;
      }

      private void btnGetDataFromLaptrigger_Click(object sender, EventArgs e)
      {
         // Only fills the controls; Track itself changes only when OK is pressed.
         nudLatitude.Value = (decimal)GpsLapTrigger.Latitude;
         nudLongitude.Value = (decimal)GpsLapTrigger.Longitude;
      }

      /// <summary>
      /// Makes one CmdValueChanged, holding the old and new value, for each coordinate that
      /// differs. Adds them to CmdStack as a single CmdActionList; if neither coordinate differs,
      /// nothing is added.
      /// </summary>
      private void btnSetDataFromLaptrigger_Click(object sender, EventArgs e)
      {
         double latitude = (double)nudLatitude.Value;
         var cmds = new List<ICmd>();
         if (latitude != GpsLapTrigger.Latitude)
         {
            cmds.Add(new CmdValueChanged(GpsLapTrigger, nameof(GpsLapTrigger.Latitude), GpsLapTrigger.Latitude, latitude));
         }
         double longitude = (double)nudLongitude.Value;
         if (longitude != GpsLapTrigger.Longitude)
         {
            cmds.Add(new CmdValueChanged(GpsLapTrigger, nameof(GpsLapTrigger.Longitude), GpsLapTrigger.Longitude, longitude));
         }
         if (cmds.Count > 0)
         {
            CmdStack.add(new CmdActionList(cmds, App.Properties.Resources.strRaceTrackSetGPSLocation));
         }
      }

      protected override void Dispose(bool disposing)
      {
         if (disposing && components != null)
         {
            components.Dispose();
         }
         base.Dispose(disposing);
      }

   }
}
