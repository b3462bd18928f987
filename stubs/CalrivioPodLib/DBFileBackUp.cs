// Stand-in for the outside device library CalrivioPodLib (namespace Entity): copies of a device's
// index. Before its first change after connecting, the device's index is copied into the folder
// Backup\<yyyyMMdd-HHmmss> of the device folder; restoring copies it back and reloads the
// device's tracks and playlists.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace CalrivioPodLib.Entity
{
    public class FileInfoEntity
    {
        public string FileName { get; internal set; }
        public string FilePath { get; internal set; }
    }

    public class DBFileBackUp
    {
        const string BackupFolder = "Backup";
        private static readonly DBFileBackUp _instance = new DBFileBackUp();

        private DBFileBackUp()
        {
        }

        public static DBFileBackUp getInstence()
        {
            return _instance;
        }

        /// <summary>
        /// Saves a copy of the device's index; returns the new backup.
        /// </summary>
        internal FileInfoEntity BackupFile(IPod ipod)
        {
            lock (ipod.IndexLocker)
            {
                string name = DateTime.Now.ToString("yyyyMMdd-HHmmss");
                string dir = Path.Combine(ipod.FolderPath, BackupFolder, name);
                Directory.CreateDirectory(dir);
                string index = Path.Combine(ipod.FolderPath, IPod.IndexFile);
                if (File.Exists(index))
                {
                    File.Copy(index, Path.Combine(dir, IPod.IndexFile), true);
                }
                return new FileInfoEntity { FileName = name, FilePath = dir };
            }
        }

        /// <summary>
        /// The backups of a device that hold an index copy, newest first.
        /// </summary>
        public List<FileInfoEntity> GetAllBackupFolderName(IPod ipod)
        {
            string dir = Path.Combine(ipod.FolderPath, BackupFolder);
            if (!Directory.Exists(dir))
            {
                return new List<FileInfoEntity>();
            }
            return Directory.GetDirectories(dir)
                .Where(d => File.Exists(Path.Combine(d, IPod.IndexFile)))
                .Select(d => new FileInfoEntity { FileName = Path.GetFileName(d), FilePath = d })
                .OrderByDescending(f => f.FileName, StringComparer.Ordinal)
                .ToList();
        }

        /// <summary>
        /// Puts a backup's index back in place and reloads the device; false when it is missing.
        /// </summary>
        public bool RestoreBackupFile(IPod ipod, FileInfoEntity backup)
        {
            string source = backup == null ? null : Path.Combine(backup.FilePath, IPod.IndexFile);
            if (source == null || !File.Exists(source))
            {
                return false;
            }
            lock (ipod.IndexLocker)
            {
                File.Copy(source, Path.Combine(ipod.FolderPath, IPod.IndexFile), true);
            }
            ipod.RefreshMusic();
            return true;
        }
    }
}
