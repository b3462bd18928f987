// Stand-in for the outside helper library ToolsHelper (namespace ToolsHelper.Tool): folders of the
// program and of the desktop library, a file-signer check, the system platform, size texts and the
// file-dialog patterns of each media category.
//
// Settings:
// * The desktop library is a host program. Its folder (the one holding the library XML file, the
//   library's component DLLs, its version file "version.txt" and its media
//   folder) is given by the environment variable TRANSFERUI_LIBRARY_DIR. When the variable is
//   unset or the folder does not exist, CheckiTunesInstall reports "not installed". The version
//   file's first line is the library's version, such as "12.9.5".
// * The program's data folder is <ApplicationData>\TransferUI (created on first use).
//
// Signer check: there is no Authenticode reading here. GetNameOfSigner treats a file as signed by
// a signer when the file exists and a text file beside it, named "<file name>.signer" (for example
// "Component.dll.signer"), holds exactly that signer name (surrounding white space ignored).
using System;
using System.IO;

namespace ToolsHelper.Tool
{
    public static class CommonTools
    {
        /// <summary>
        /// Environment variable naming the desktop library's folder.
        /// </summary>
        internal const string LibraryDirVariable = "TRANSFERUI_LIBRARY_DIR";

        public enum FolderType
        {
            Folder
        }

        public enum SystemOSEnum
        {
            Win32NT,
            Other
        }

        /// <summary>
        /// 程序数据目录：ApplicationData\TransferUI，不存在时创建；无法创建时返回空
        /// </summary>
        public static string GetAPPDATAPath()
        {
            try
            {
                string appData = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create);
                if (string.IsNullOrEmpty(appData))
                {
                    return "";
                }
                string path = Path.Combine(appData, "TransferUI");
                Directory.CreateDirectory(path);
                return path;
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// 桌面媒体库目录（TRANSFERUI_LIBRARY_DIR）；未设置时返回空
        /// </summary>
        internal static string GetLibraryFolder()
        {
            string dir = Environment.GetEnvironmentVariable(LibraryDirVariable);
            if (string.IsNullOrEmpty(dir))
            {
                return "";
            }
            return dir.Trim();
        }

        /// <summary>
        /// Version of the desktop library: the first line of "version.txt" in its folder, such as
        /// "12.9.5" (a bare major number is read as major.0). Null when the file is missing or
        /// does not hold a version.
        /// </summary>
        internal static Version ReadLibraryVersion()
        {
            try
            {
                string dir = GetLibraryFolder();
                if (string.IsNullOrEmpty(dir))
                {
                    return null;
                }
                string file = Path.Combine(dir, "version.txt");
                if (!File.Exists(file))
                {
                    return null;
                }
                string[] lines = File.ReadAllLines(file);
                if (lines.Length == 0)
                {
                    return null;
                }
                string text = lines[0].Trim();
                if (text.IndexOf('.') < 0)
                {
                    text += ".0";
                }
                Version version;
                return Version.TryParse(text, out version) ? version : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 桌面媒体库是否安装：设置的目录存在
        /// </summary>
        public static bool CheckiTunesInstall()
        {
            string dir = GetLibraryFolder();
            return !string.IsNullOrEmpty(dir) && Directory.Exists(dir);
        }

        /// <summary>
        /// 桌面媒体库的安装目录
        /// </summary>
        public static string iTunesFolderPath(FolderType type)
        {
            return GetLibraryFolder();
        }

        /// <summary>
        /// The file exists and its "&lt;file&gt;.signer" text names signerName (see the top comment).
        /// </summary>
        public static bool GetNameOfSigner(string filePath, string signerName)
        {
            try
            {
                if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                {
                    return false;
                }
                string signerFile = filePath + ".signer";
                if (!File.Exists(signerFile))
                {
                    return false;
                }
                return string.Equals(File.ReadAllText(signerFile).Trim(), signerName, StringComparison.Ordinal);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// 当前操作系统平台
        /// </summary>
        public static SystemOSEnum GetSystemVersion()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT ? SystemOSEnum.Win32NT : SystemOSEnum.Other;
        }

        /// <summary>
        /// Binary units: below 1024 the byte count, then KB and MB rounded to decimalPoints, above
        /// 1024 MB GB with one decimal. For example 1536 gives "1.5KB".
        /// </summary>
        public static string GetFileSizeString(long fileSizeBytes, int decimalPoints)
        {
            double kb = fileSizeBytes / 1024d;
            double mb = fileSizeBytes / (1024d * 1024d);
            if (fileSizeBytes < 1024)
            {
                return string.Format("{0}B", fileSizeBytes);
            }
            else if (mb > 1024)
            {
                double gb = fileSizeBytes / (1024d * 1024d * 1024d);
                return Math.Round(gb, 1, MidpointRounding.AwayFromZero).ToString() + "GB";
            }
            else if (kb > 1024)
            {
                return Math.Round(mb, decimalPoints, MidpointRounding.AwayFromZero).ToString() + "MB";
            }
            return Math.Round(kb, decimalPoints, MidpointRounding.AwayFromZero).ToString() + "KB";
        }

        const string AudioPatterns = "*.mp3;*.m4a;*.m4b;*.m4r;*.aac;*.wav;*.aif;*.aiff";
        const string VideoPatterns = "*.mp4;*.m4v;*.mov";
        const string BookPatterns = "*.epub;*.pdf";
        const string AppPatterns = "*.ipa";

        /// <summary>
        /// 分类支持的文件类型（文件对话框的模式列表，以分号分隔）；视频只在设备支持时加入
        /// </summary>
        public static string GetSupportFilterFile(string categoryKey, bool isSupportVideo)
        {
            switch (categoryKey)
            {
                case "Category_Movies":
                case "Category_TVShow":
                case "Category_MusicVideo":
                    return isSupportVideo ? VideoPatterns : "";
                case "Category_Music":
                case "Category_Audiobook":
                    return AudioPatterns;
                case "Category_Ringtone":
                    return "*.m4r";
                case "Category_iBooks":
                    return BookPatterns;
                case "Category_Applications":
                    return AppPatterns;
                default:
                    // Category_PodCasts, Category_iTunesU, Category_AllMedia and the rest take any media file.
                    return isSupportVideo ? AudioPatterns + ";" + VideoPatterns : AudioPatterns;
            }
        }

        /// <summary>
        /// 同 GetSupportFilterFile；bookOnly 表示只接受电子书，isSupport 表示该分类有可导入的类型
        /// </summary>
        public static string GetSupportFile(string categoryKey, out bool bookOnly, out bool isSupport, bool isSupportVideo)
        {
            string patterns = GetSupportFilterFile(categoryKey, isSupportVideo);
            bookOnly = categoryKey == "Category_iBooks";
            isSupport = !string.IsNullOrEmpty(patterns);
            return patterns;
        }
    }
}
