// Stand-in for the outside helper library ToolsHelper (namespace ToolsHelper.RegisterInfo): the
// licence writer. This copy stays unregistered: every licence code is refused and nothing is
// written.
namespace ToolsHelper.RegisterInfo
{
    public class RegisterClass
    {
        private static RegisterClass _registerClass;
        private static readonly object _locker = new object();

        private RegisterClass()
        {
        }

        public static RegisterClass getInstence()
        {
            lock (_locker)
            {
                if (_registerClass == null)
                {
                    _registerClass = new RegisterClass();
                }
                return _registerClass;
            }
        }

        /// <summary>
        /// 写入注册码：始终拒绝，返回 false
        /// </summary>
        public bool WriteRegIniLicence(string licenceCode)
        {
            return false;
        }
    }
}
