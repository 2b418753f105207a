using System.Windows.Forms;

namespace MelmeTia.Update.Controls
{
    /// <summary>
    /// 获取需要拖动的窗体
    /// </summary>
    public delegate Form GetMoveFormEvent();
}
