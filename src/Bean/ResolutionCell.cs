using System;
using System.Windows;
using System.Windows.Controls;

namespace RxhjLauncher.Bean
{
	/// <summary>
	/// 分辨率选项: one entry of the resolution table, checked when the selected tag is its own.
	/// </summary>
	public class ResolutionCell : RadioButton
	{
		private int _tag;
		private Delegate _checkedDel;
		public ResolutionCell()
		{
			this.Width = 120;
			this.Margin = new Thickness(0, 0, 0, 10);
			this.Click += this.OnCellClick;
		}
		public void SetText(string text)
		{
			this.Content = text;
		}
		public void SetTag(int tag)
		{
			this._tag = tag;
		}
		public void SetChecked(Delegate del)
		{
			this._checkedDel = del;
		}
		public void ChangeState(int tag)
		{
			this.IsChecked = (tag == this._tag);
		}
		private void OnCellClick(object sender, RoutedEventArgs e)
		{
			if (this._checkedDel != null)
			{
				base.Dispatcher.Invoke(this._checkedDel, new object[] { this._tag });
			}
		}
	}
}
