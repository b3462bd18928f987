/*
 * Holds an application's update details as settable properties with no logic: name, version,
 * update address, two timestamps, a must-update flag, release log list and remark.
 */
using System;
using System.Collections.Generic;

namespace TransferUI.Model.Entity
{
    public class UpdateInfo
    {
        public string AppName { get; set; }
        public Version AppVersion { get; set; }
        public string UpdateURI { get; set; }
        public DateTime UpdateDateTime { get; set; }
        public DateTime ReleaseDateTime { get; set; }
        public bool MustUpdate { get; set; }
        public List<ReleaseLog> ReleaseLogList { get; set; }
        public string Remark { get; set; }
    }
}
