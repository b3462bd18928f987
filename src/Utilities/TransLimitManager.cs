/*
 * Decides whether a device has used up its allowed number of import or export transfers. The
 * public checks pass the device key to one of two private checks. Each private check looks the
 * device up through the pod manager singleton, reads the stored use count for the device's serial
 * number under a registration key, and compares that count with a limit from the software info
 * singleton. A device-to-device transfer is limited if its source has reached the export limit or
 * its destination has reached the import limit.
 */
using TransferUI.Utilities;
using CalrivioPodLib.CPod;
using ToolsHelper.RegisterInfo;

namespace TransferUI.Utilities
{
    /// <summary>
    /// 传输数量限制管理
    /// </summary>
    public class TransLimitManager
    {
        /// <summary>
        /// 增加条目是否受限
        /// </summary>
        /// <param name="DeviceIdentity"></param>
        /// <returns></returns>
        public static bool IsReachImportLimitedCnt(string DeviceIdentity)
        {
            return IsReachImLimited(DeviceIdentity);
        }

        /// <summary>
        /// 导出是否受限
        /// </summary>
        /// <param name="srcDeviceId"></param>
        /// <returns></returns>
        public static bool IsReachExportLimitedCnt(string srcDeviceId)
        {
            return IsReachExLimited(srcDeviceId);
        }

        /// <summary>
        /// Both sides are checked, and the result is true if either one is limited.
        /// </summary>
        public static bool IsReachToDeviceLimitedCnt(string srcDeviceId,string DesDeviceId)
        {
            // Both checks run before either result is tested, so both devices are looked up even
            // when the source alone already decides the answer.
            bool isExLimited = IsReachExLimited(srcDeviceId);
            bool isImLimited = IsReachImLimited(DesDeviceId);
            if (isExLimited)
            {
                return true;
            }
            return isImLimited;
        }
        

        #region privctae
        private static bool IsReachImLimited(string DeviceIdentity)
        {
            // A null or empty key, or a key that matches no connected device, is treated as not
            // limited and returns false.
            if (!string.IsNullOrEmpty(DeviceIdentity))
            {
                ToolsHelper.RegisterInfo.SoftwareInfo info = ToolsHelper.RegisterInfo.SoftwareInfo.getInstence();
                CalrivioPodLib.IPod device = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(DeviceIdentity);
                if (device != null)
                {
                    ToolsHelper.RegisterInfo.DeviceRegInfo devRegInfo = ToolsHelper.RegisterInfo.DeviceRegInfo.getInstence();

                    int usedtimes = devRegInfo.CheckIniUsedTime(device.DeviceInfo.SerialNumber, ToolsHelper.RegisterInfo.RegKeyEnum.IP2PMOVE);
                    // A count of -1 also counts as limited. For example, with ImportNum 5, a count
                    // of 5 or -1 returns true and a count of 4 returns false.
                    if (usedtimes >= info.ImportNum || usedtimes == -1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        private static bool IsReachExLimited(string DeviceIdentity)
        {
            if (!string.IsNullOrEmpty(DeviceIdentity))
            {
                ToolsHelper.RegisterInfo.SoftwareInfo info = ToolsHelper.RegisterInfo.SoftwareInfo.getInstence();
                CalrivioPodLib.IPod device = CalrivioPodLib.CPod.CIPodManager.getInstence().GetCIPodByKey(DeviceIdentity);
                if (device != null)
                {
                    ToolsHelper.RegisterInfo.DeviceRegInfo devRegInfo = ToolsHelper.RegisterInfo.DeviceRegInfo.getInstence();
                    // Export counts are stored under a different registration key from import
                    // counts, so the two limits are tracked separately for the same serial number.
                    int usedtimes = devRegInfo.CheckIniUsedTime(device.DeviceInfo.SerialNumber, ToolsHelper.RegisterInfo.RegKeyEnum.IPHONETOIPODTRANS);
                    if (usedtimes >= info.ExportNum || usedtimes == -1)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
		#endregion
    }
}
