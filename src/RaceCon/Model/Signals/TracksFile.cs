using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace RaceCon.Model.Signals
{
    /// <summary>
    /// Race track list: the installed tracks file (RaceTracks.xml in the application data folder)
    /// and the track file written to a logger for its lap trigger (installed tracks that are not
    /// deactivated, then the user's own tracks).
    /// </summary>
    [XmlRoot("RaceTracks")]
    public sealed class TracksFile
    {
        public sealed class Track
        {
            [XmlAttribute] public int trackId;
            [XmlAttribute] public string name;
            [XmlAttribute] public double latitude;
            [XmlAttribute] public double longitude;
            [XmlAttribute] public int tracklen;
        }

        public sealed class TrackList
        {
            [XmlElement("Track")]
            public List<Track> Tracks = new List<Track>();

            /// <summary>Highest track id in the list, 0 when it is empty.</summary>
            public int GetMaxTrackId() => Tracks.Count == 0 ? 0 : Tracks.Max(t => t.trackId);
        }

        public TrackList BaseTracks = new TrackList();

        private static readonly XmlSerializer serializer = new XmlSerializer(typeof(TracksFile));

        /// <summary>
        /// Reads a tracks file; a missing or unreadable file gives an empty list.
        /// </summary>
        public static TracksFile Deserialize(string file)
        {
            try
            {
                if (File.Exists(file))
                {
                    using (var stream = File.OpenRead(file))
                        return (TracksFile)serializer.Deserialize(stream) ?? new TracksFile();
                }
            }
            catch (Exception ex) when (ex is IOException || ex is InvalidOperationException || ex is UnauthorizedAccessException)
            {
                RaceCon.Common.RcLogger.Error(typeof(TracksFile), "The race tracks file could not be read", ex);
            }
            return new TracksFile();
        }

        /// <summary>
        /// Writes the installed tracks but the deactivated ones, followed by the given tracks.
        /// </summary>
        public static MemoryStream SerializeTo(TracksFile installed, IList<int> deactivatedIds, IEnumerable<Track> additionalTracks)
        {
            var file = new TracksFile();
            file.BaseTracks.Tracks.AddRange(installed.BaseTracks.Tracks.Where(t => deactivatedIds == null || !deactivatedIds.Contains(t.trackId)));
            file.BaseTracks.Tracks.AddRange(additionalTracks);
            var stream = new MemoryStream();
            serializer.Serialize(stream, file);
            stream.Position = 0;
            return stream;
        }
    }
}
