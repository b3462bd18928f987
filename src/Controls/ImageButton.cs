using System.Windows.Controls;

namespace TransferUI.Controls
{
    /// <summary>
    /// 图片按钮
    /// </summary>
    public class ImageButton : Button
    {
    }
}
