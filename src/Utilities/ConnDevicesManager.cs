/*
 * Keeps one process-wide list of serial numbers for connected devices, reached through the lazily
 * created instance that getInstence returns. The add, remove and two lookup methods all work on
 * that one list, which stays null until the first add. Lookups go through List.Find, which returns
 * null when nothing matches, so a null or empty result counts as absent. A static helper
 * separately builds the ordered side-menu entries for a device from its capability flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Timers;
using CalrivioPodLib;
using iTunesAnalyze.LibraryAnalyze;
using iTunesAnalyze.Entity;
using CalrivioPodLib.CPod;

using System.Windows;
using System.Windows.Controls;

using TransferUI.Utilities;
using System.IO.IsolatedStorage;
using CalrivioPodLib.Databinding;
using CalrivioPodLib.Parsers.iTunesDB;


namespace TransferUI.Utilities
{
    public class ConnDevicesManager
    {
        /// <summary>
        /// Null until the first AddConnDevicesSerialnumber call, and the public property can
        /// replace it wholesale, so every method checks for null before using it.
        /// </summary>
        List<string> _connDevicesSerialnumberList;


        /// <summary>
        /// Created on the first getInstence call and returned unchanged on every later call.
        /// </summary>
        private static ConnDevicesManager _instence;

        public List<string> ConnDevicesSerialnumberList
        {
            get { return _connDevicesSerialnumberList; }
            set { _connDevicesSerialnumberList = value; }
        }

        public static ConnDevicesManager getInstence()
        {
            if (_instence == null)
            {
                _instence = new ConnDevicesManager();
                return _instence;
            }

            return _instence;
        }

        /// <summary>
        /// Adds the conn devices serialnumber.
        /// </summary>
        /// <param name="Serialnumber">The serialnumber.</param>
        public void AddConnDevicesSerialnumber(string Serialnumber)
        {
            string serialnumber;
            // An existing list is searched first so duplicates are not added: adding "A" and then
            // "A" again leaves one entry. A null or empty list is replaced by a fresh one that
            // holds just this serial.
            if (ConnDevicesSerialnumberList != null && ConnDevicesSerialnumberList.Count > 0)
            {
                serialnumber = ConnDevicesSerialnumberList.Find(p => p == Serialnumber);
                if (string.IsNullOrEmpty(serialnumber))
                {
                    ConnDevicesSerialnumberList.Add(Serialnumber);
                }
            }
            else
            {
                ConnDevicesSerialnumberList = new List<string>();
                ConnDevicesSerialnumberList.Add(Serialnumber);
            }
        }

        /// <summary>
        /// Removes the conn devices serialnumber.
        /// </summary>
        /// <param name="Serialnumber">The serialnumber.</param>
        public void RemoveConnDevicesSerialnumber(string Serialnumber)
        {
            string serialnumber;
            // Nothing happens when the list is null, empty or lacks the serial; List.Remove drops
            // only the first equal entry.
            if (ConnDevicesSerialnumberList != null && ConnDevicesSerialnumberList.Count > 0)
            {
                serialnumber = ConnDevicesSerialnumberList.Find(p => p == Serialnumber);
                if (!string.IsNullOrEmpty(serialnumber))
                {
                    ConnDevicesSerialnumberList.Remove(Serialnumber);
                }
            }
        }

        /// <summary>
        /// Determines whether the specified Serial number is check exist serialnumber.
        /// </summary>
        /// <param name="Serialnumber">The serialnumber.</param>
        /// <returns>
        /// 	<c>true</c> if the specified Serial number is check exist serialnumber; otherwise, <c>false</c>.
        /// </returns>
        public bool IsCheckExistSerialnumber(string Serialnumber)
        {
            bool result = false;

            // The test is exact and case-sensitive: with "AB12" stored, "ab12" returns false.
            if (ConnDevicesSerialnumberList != null && ConnDevicesSerialnumberList.Count > 0)
            {
                string serialnumber = ConnDevicesSerialnumberList.Find(p => p == Serialnumber);
                if (!string.IsNullOrEmpty(serialnumber))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 直接判断序列号是否包含，如果有包含就直接判断成功
        /// </summary>
        /// <param name="Serialnumber"></param>
        /// <returns></returns>
        public bool ContainsSerialnumber(string Serialnumber)
        {
            bool result = false;

            if (ConnDevicesSerialnumberList != null && ConnDevicesSerialnumberList.Count > 0)
            {
                // Unlike IsCheckExistSerialnumber, this is a substring test: with "XYZ123456"
                // stored, asking for "1234" returns true because the stored string contains it.
                string serialnumber = ConnDevicesSerialnumberList.Find(p => p.Contains(Serialnumber));
                if (!string.IsNullOrEmpty(serialnumber))
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// Side-menu nodes of a connected device: summary, music, podcasts, courses, audiobooks and
        /// playlists always; video kinds, ringtones and books when the device plays them; apps, voice
        /// memos and photos on a mobile-OS device.
        /// </summary>
        public static List<LeftTreeNodesEnum> GetDeviceMenuNodes(bool isIosDevice, bool isSupportVideo, bool isSupportIBook, bool isSupportRingtone)
        {
            // Entries are appended in a fixed display order, with each optional group slotted into
            // its place. For a non-mobile device that supports video only, the result is Summary,
            // Music, Movies, TVShow, MusicVideo, PodCasts, iTunesU, Audiobook, Playlist, which is
            // nine entries.
            List<LeftTreeNodesEnum> nodes = new List<LeftTreeNodesEnum>();
            nodes.Add(LeftTreeNodesEnum.Category_Summary);
            nodes.Add(LeftTreeNodesEnum.Category_Music);
            if (isSupportVideo)
            {
                nodes.Add(LeftTreeNodesEnum.Category_Movies);
                nodes.Add(LeftTreeNodesEnum.Category_TVShow);
                nodes.Add(LeftTreeNodesEnum.Category_MusicVideo);
            }
            nodes.Add(LeftTreeNodesEnum.Category_PodCasts);
            nodes.Add(LeftTreeNodesEnum.Category_iTunesU);
            nodes.Add(LeftTreeNodesEnum.Category_Audiobook);
            if (isSupportRingtone)
            {
                nodes.Add(LeftTreeNodesEnum.Category_Ringtone);
            }
            if (isSupportIBook)
            {
                nodes.Add(LeftTreeNodesEnum.Category_iBooks);
            }
            nodes.Add(LeftTreeNodesEnum.Category_Playlist);
            if (isIosDevice)
            {
                nodes.Add(LeftTreeNodesEnum.Category_Applications);
                nodes.Add(LeftTreeNodesEnum.Category_VoiceMemos);
                nodes.Add(LeftTreeNodesEnum.Category_Photos);
            }
            return nodes;
        }

    }




}
