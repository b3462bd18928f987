// Stand-in for the outside desktop-library reader iTunesAnalyze (namespace iTunesAnalyze.Util):
// where the desktop library lives and the user's shell folders.
// The library's folder is TRANSFERUI_LIBRARY_DIR (see ToolsHelper.Tool.CommonTools). The callers
// append the library's fixed sub-folder name to the music folder, so the library folder is
// expected to be that sub-folder of the music folder, and the music folder is its parent.
using System.IO;
using Microsoft.Win32;
using ToolsHelper.Tool;

namespace iTunesAnalyze.Util
{
    public static class UtilTool
    {
        /// <summary>
        /// 音乐目录：媒体库目录的上级目录；未设置媒体库目录时返回空
        /// </summary>
        public static string ReadiTunesMuiscFolder()
        {
            string dir = CommonTools.GetLibraryFolder();
            if (string.IsNullOrEmpty(dir))
            {
                return "";
            }
            string parent = Path.GetDirectoryName(Path.GetFullPath(dir).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar));
            return parent ?? "";
        }

        /// <summary>
        /// 当前用户的 Explorer "Shell Folders" 注册表项（含 "Personal" 等值）；不存在时为 null
        /// </summary>
        public static RegistryKey ReadExplorerRegistryKey()
        {
            return Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
        }
    }
}
