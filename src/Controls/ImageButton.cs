using System.Windows.Controls;
using System.Windows.Input;

namespace RxhjLauncher.Controls
{
	/// <summary>
	/// 图片按钮: a button that shows the hand cursor like the window's other clickable images.
	/// </summary>
	public class ImageButton : Button
	{
		public ImageButton()
		{
			this.Cursor = Cursors.Hand;
		}
	}
}
