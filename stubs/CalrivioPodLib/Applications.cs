// Stand-in for the outside device library CalrivioPodLib (namespace Applications): the apps of a
// device. An app is an app package file Apps\<AppKey>.ipa in the device folder (a zip archive
// holding Payload\<name>.app\Info.plist and, at its root, iTunesMetadata.plist and
// iTunesArtwork); the package's contents are read with plist-cil.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Claunia.PropertyList;
using IPhoneConnector;

namespace CalrivioPodLib.Applications
{
    public class ApplicationEntry
    {
        public string AppName { get; set; }
        public string AppStoreID { get; set; }
        public long AppSize { get; set; }
        public string AppKey { get; set; }
        public string Version { get; set; }
        public string PurchaseDate { get; set; }
        public string Copyright { get; set; }
        public string MinimumOSVersion { get; internal set; }
        public string DTPlatformName { get; internal set; }

        /// <summary>
        /// The app's artwork file (image bytes); null until GetApplicationIcon has read it.
        /// </summary>
        public byte[] AppIcon { get; internal set; }

        /// <summary>
        /// Full path of the app package.
        /// </summary>
        public string PackagePath { get; internal set; }
    }

    public class ApplicationManager
    {
        private readonly IPod _ipod;

        internal ApplicationManager(IPod ipod)
        {
            _ipod = ipod;
        }

        internal string AppsDir
        {
            get { return Path.Combine(_ipod.FolderPath, IPod.AppsFolder); }
        }

        internal string PackagePath(string appKey)
        {
            return Path.Combine(AppsDir, appKey + ".ipa");
        }

        /// <summary>
        /// Makes sure the device's Apps folder exists.
        /// </summary>
        public void SetHandleInfo()
        {
            Directory.CreateDirectory(AppsDir);
        }

        /// <summary>
        /// The apps on the device, sorted by name.
        /// </summary>
        public List<ApplicationEntry> ParseAppList()
        {
            List<ApplicationEntry> list = new List<ApplicationEntry>();
            if (!Directory.Exists(AppsDir))
            {
                return list;
            }
            foreach (string path in Directory.GetFiles(AppsDir, "*.ipa"))
            {
                list.Add(ReadPackage(path));
            }
            return list.OrderBy(a => a.AppName, StringComparer.CurrentCultureIgnoreCase).ToList();
        }

        /// <summary>
        /// Fills entry from the package's store metadata (plistName, e.g. iTunesMetadata.plist).
        /// </summary>
        public ApplicationEntry getAppPlist(string appKey, string plistName, ApplicationEntry entry)
        {
            NSDictionary metadata = ReadPlist(PackagePath(appKey), plistName);
            if (metadata != null)
            {
                entry.AppStoreID = Text(metadata, "itemId") ?? entry.AppStoreID;
                entry.Copyright = Text(metadata, "copyright") ?? entry.Copyright;
                entry.PurchaseDate = Text(metadata, "purchaseDate") ?? entry.PurchaseDate;
            }
            return entry;
        }

        /// <summary>
        /// Reads the package's artwork file (iconName, e.g. iTunesArtwork) into entry.AppIcon.
        /// </summary>
        public ApplicationEntry GetApplicationIcon(string appKey, string iconName, ApplicationEntry entry)
        {
            using (ZipArchive zip = ZipFile.OpenRead(PackagePath(appKey)))
            {
                ZipArchiveEntry icon = zip.GetEntry(iconName);
                if (icon != null)
                {
                    using (Stream stream = icon.Open())
                    using (MemoryStream bytes = new MemoryStream())
                    {
                        stream.CopyTo(bytes);
                        entry.AppIcon = bytes.ToArray();
                    }
                }
            }
            return entry;
        }

        public AppRootPath GetAppRootInfo(string appKey)
        {
            return new AppRootPath { AppKey = appKey, RootPath = PackagePath(appKey) };
        }

        /// <summary>
        /// Name, version and platform from the package's Info.plist; the key is the file name.
        /// </summary>
        internal static ApplicationEntry ReadPackage(string path)
        {
            ApplicationEntry entry = new ApplicationEntry
            {
                AppKey = Path.GetFileNameWithoutExtension(path),
                AppName = Path.GetFileNameWithoutExtension(path),
                AppSize = new FileInfo(path).Length,
                PackagePath = path
            };
            NSDictionary info = ReadPlist(path, null);
            if (info != null)
            {
                entry.AppName = Text(info, "CFBundleDisplayName") ?? Text(info, "CFBundleName") ?? entry.AppName;
                entry.Version = Text(info, "CFBundleShortVersionString") ?? Text(info, "CFBundleVersion");
                entry.MinimumOSVersion = Text(info, "MinimumOSVersion");
                entry.DTPlatformName = Text(info, "DTPlatformName");
            }
            return entry;
        }

        /// <summary>
        /// The bundle id of a package (Info.plist CFBundleIdentifier); null when it has none.
        /// </summary>
        internal static string ReadBundleId(string path)
        {
            NSDictionary info = ReadPlist(path, null);
            return info == null ? null : Text(info, "CFBundleIdentifier");
        }

        /// <summary>
        /// A property list inside a package: entryName at its root, or (null) the app's Info.plist.
        /// Null when the package or the entry cannot be read.
        /// </summary>
        private static NSDictionary ReadPlist(string packagePath, string entryName)
        {
            try
            {
                using (ZipArchive zip = ZipFile.OpenRead(packagePath))
                {
                    ZipArchiveEntry entry = entryName != null ? zip.GetEntry(entryName)
                        : zip.Entries.FirstOrDefault(e => e.FullName.StartsWith("Payload/") && e.FullName.EndsWith(".app/Info.plist"));
                    if (entry == null)
                    {
                        return null;
                    }
                    using (Stream stream = entry.Open())
                    using (MemoryStream bytes = new MemoryStream())
                    {
                        stream.CopyTo(bytes);
                        return PropertyListParser.Parse(bytes.ToArray()) as NSDictionary;
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        private static string Text(NSDictionary dict, string key)
        {
            return dict.ContainsKey(key) && dict[key] != null ? dict[key].ToString() : null;
        }
    }
}
