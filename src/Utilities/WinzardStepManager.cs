/*
 * Holds wizard state that several views share through one process-wide instance. getInstence
 * creates that instance on its first call and returns the same one on every later call, so values
 * one view writes are seen by the others. Each property is a plain field with no change
 * notification and no checks, so readers must fetch values again to see updates.
 */
using System.Windows.Controls;
using TransferUI.View;
namespace TransferUI.Utilities
{
    /// <summary>
    /// 向导步骤管理类
    /// </summary>
    public class WinzardStepManager
    {

        #region 字段和属性
        /// <summary>
        /// The single shared instance. It stays null until the first getInstence call.
        /// </summary>
        private static WinzardStepManager _instence;

        private WinzardType _winzardType;

        private RadioType _radioType;

        private WinzardStep _recordWinzardStep;

        private bool _isExistiTunes;

        /// <summary>
        /// Both identity strings start empty rather than null, so callers can compare them before
        /// any device is set.
        /// </summary>
        private string _deviceIdentity = "";

        private string _selectDeviceIdentity = "";

        #endregion

        //单例模式
        public static WinzardStepManager getInstence()
        {
            // Lazy creation: the instance is built only when it is first asked for.
            if (_instence == null)
            {
                _instence = new WinzardStepManager();
                return _instence;
            }
            else
            {
                return _instence;
            }
        }
        /// <summary>
        /// 向导类型
        /// </summary>
        public WinzardType WinzardType
        {
            get { return _winzardType; }
            set { _winzardType = value; }
        }
        /// <summary>
        /// 开始页单选路径
        /// </summary>
        public RadioType RadioType
        {
            get { return _radioType; }
            set { _radioType = value; }
        }
        /// <summary>
        /// 记录上一步窗口保存的控件最后状态
        /// </summary>
        public WinzardStep RecordWinzardStep
        {
            get { return _recordWinzardStep; }
            set { _recordWinzardStep = value; }
        }
        /// <summary>
        /// 判断主页面是否存在iTunes
        /// </summary>
        public bool IsExistiTunes
        {
            get { return _isExistiTunes; }
            set { _isExistiTunes = value; }
        }

        /// <summary>
        /// 设备标识
        /// </summary>
        public string DeviceIdentity
        {
            get { return _deviceIdentity; }
            set { _deviceIdentity = value; }
        }

        /// <summary>
        /// Kept apart from DeviceIdentity, so the device the user picked can differ from the one
        /// recorded above.
        /// </summary>
        public string SelectDeviceIdentity
        {
            get { return _selectDeviceIdentity; }
            set { _selectDeviceIdentity = value; }
        }
    }
}
