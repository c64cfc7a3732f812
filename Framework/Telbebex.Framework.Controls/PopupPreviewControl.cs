using System.Windows.Controls;

namespace Telbebex.Framework.Controls
{
    /// <summary>
    /// Shows its content (a window preview) over the area it covers.
    /// </summary>
    public class PopupPreviewControl : ContentControl
    {
    }
}
