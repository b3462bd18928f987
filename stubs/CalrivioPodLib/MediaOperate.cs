// Stand-in for the outside device library CalrivioPodLib (namespace Transfer.MediaOperate): edits
// of a device's index (delete tracks with their files, playlist membership, add/rename/delete
// playlists). Nothing is copied, so nothing is counted; the outcomes go to ResultList only.
//
// AbstractProcedure (for the program's procedure window) is an AbstractProgress of
// Transfer.MediaTrans (same events, ResultList) whose outcomes stay out of
// ResultSingleton and that never reaches a trial quota. A playlist name that is empty or already
// used fails with the reason key Ex_Op_NotAllowed_PlName_Cannot_Empty / MSG_Playlist_Name_Exists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalrivioPodLib.CommonEnum;
using CalrivioPodLib.Exceptions;
using CalrivioPodLib.Parsers.iTunesDB;
using CalrivioPodLib.Transfer.Entity;

namespace CalrivioPodLib.Transfer.MediaOperate
{
    public abstract class AbstractProcedure : MediaTrans.AbstractProgress
    {
        internal AbstractProcedure(string deviceKey)
            : base(deviceKey, null)
        {
            Runner.RecordShared = false;
        }

        /// <summary>
        /// Runs edit for each item under the device's index lock and saves the index after it.
        /// </summary>
        internal void EachEdit<T>(List<T> items, Func<T, string> name, Func<IPod, T, Outcome> edit)
        {
            Runner.Each(items, null, null, name, item =>
            {
                IPod ipod = Device(SourceKey);
                Require(ipod);
                lock (ipod.IndexLocker)
                {
                    Outcome outcome = edit(ipod, item);
                    if (outcome == Outcome.Success)
                    {
                        ipod.SaveIndex();
                    }
                    return outcome;
                }
            });
        }

        internal static Playlist UserPlaylist(IPod ipod, long playlistId)
        {
            Playlist playlist = ipod.FindPlaylist(playlistId);
            if (playlist == null || playlist.IsMaster)
            {
                throw new BaseCalrivioTransLibException("MSG_Playlist_NotFound");
            }
            return playlist;
        }

        internal static void CheckName(IPod ipod, string name, long ownId)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                throw new BaseCalrivioTransLibException("Ex_Op_NotAllowed_PlName_Cannot_Empty");
            }
            if (ipod.Playlists.Any(p => !p.IsMaster && p.Id != ownId && p.Name == name))
            {
                throw new BaseCalrivioTransLibException("MSG_Playlist_Name_Exists");
            }
        }
    }

    /// <summary>
    /// Deletes tracks and their files from a device (whatever the node).
    /// </summary>
    public class DeleteTrack : AbstractProcedure
    {
        private readonly List<Track> _tracks;

        public DeleteTrack(string deviceKey, List<Track> tracks, Nodes node)
            : base(deviceKey)
        {
            _tracks = tracks;
        }

        internal override void Run()
        {
            EachEdit(_tracks, t => t.Title, (ipod, t) =>
            {
                Track track = ipod.FindTrack(t.Id);
                if (track == null)
                {
                    return Outcome.Missing;
                }
                if (track.FileIsExist)
                {
                    File.Delete(track.FilePath);
                }
                ipod.RemoveTrack(track);
                return Outcome.Success;
            });
        }
    }

    /// <summary>
    /// Adds tracks to a playlist.
    /// </summary>
    public class AddTrackToList : AbstractProcedure
    {
        private readonly List<Track> _tracks;
        private readonly long _playlistId;

        public AddTrackToList(string deviceKey, List<Track> tracks, long playlistId)
            : base(deviceKey)
        {
            _tracks = tracks;
            _playlistId = playlistId;
        }

        internal override void Run()
        {
            EachEdit(_tracks, t => t.Title, (ipod, t) =>
            {
                Playlist playlist = UserPlaylist(ipod, _playlistId);
                Track track = ipod.FindTrack(t.Id);
                return track == null ? Outcome.Missing : Edit(playlist, track);
            });
        }

        internal virtual Outcome Edit(Playlist playlist, Track track)
        {
            if (playlist.BindingTrackList.Contains(track))
            {
                return Outcome.Exists;
            }
            playlist.BindingTrackList.Add(track);
            return Outcome.Success;
        }
    }

    /// <summary>
    /// Removes tracks from a playlist (they stay on the device).
    /// </summary>
    public class RemoveTrackFromList : AddTrackToList
    {
        public RemoveTrackFromList(string deviceKey, List<Track> tracks, long playlistId)
            : base(deviceKey, tracks, playlistId)
        {
        }

        internal override Outcome Edit(Playlist playlist, Track track)
        {
            return playlist.BindingTrackList.Remove(track) ? Outcome.Success : Outcome.Missing;
        }
    }

    public class AddPlaylist : AbstractProcedure
    {
        private readonly string _name;

        public AddPlaylist(string deviceKey, string name)
            : base(deviceKey)
        {
            _name = name;
        }

        internal override void Run()
        {
            EachEdit(new List<string> { _name }, n => n, (ipod, n) =>
            {
                CheckName(ipod, n, 0);
                ipod.AddPlaylist(n);
                return Outcome.Success;
            });
        }
    }

    public class RenamePlaylist : AbstractProcedure
    {
        private readonly string _newName;
        private readonly long _playlistId;

        public RenamePlaylist(string deviceKey, string newName, long playlistId)
            : base(deviceKey)
        {
            _newName = newName;
            _playlistId = playlistId;
        }

        internal override void Run()
        {
            EachEdit(new List<string> { _newName }, n => n, (ipod, n) =>
            {
                Playlist playlist = UserPlaylist(ipod, _playlistId);
                CheckName(ipod, n, _playlistId);
                playlist.Name = n;
                return Outcome.Success;
            });
        }
    }

    public class DeletePlaylist : AbstractProcedure
    {
        private readonly long _playlistId;

        public DeletePlaylist(string deviceKey, long playlistId)
            : base(deviceKey)
        {
            _playlistId = playlistId;
        }

        internal override void Run()
        {
            EachEdit(new List<long> { _playlistId }, id => id.ToString(), (ipod, id) =>
            {
                ipod.Playlists.Remove(UserPlaylist(ipod, id));
                return Outcome.Success;
            });
        }
    }
}
