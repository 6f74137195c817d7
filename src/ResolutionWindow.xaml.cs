/*
 * Lets the user pick a display resolution from Utils.getResolutionTable, one ResolutionCell per
 * entry. The zero-based choice is held in _tag and written back as a one-based _resolutionIndex
 * only when OK is clicked, after which the optional delegate runs and the window closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using RxhjLauncher.Bean;
using RxhjLauncher.Controls;

namespace RxhjLauncher
{
	/// <summary>
	/// ResolutionWindow.xaml 的交互逻辑
	/// </summary>
	public partial class ResolutionWindow : Window
	{
		private int _tag;
		private ServerController _serverInstance;
		private Delegate _del;
		public ResolutionWindow(Delegate del = null)
		{
			this.InitializeComponent();
			this._serverInstance = ServerController.Instance;
			this._del = del;
			this.InitUI();
		}
		public void InitUI()
		{
			// Clearing first leaves Panel holding only ResolutionCell items, which RefreshState
			// relies on when it casts each child.
			this.Panel.Children.Clear();
			this.ShowInTaskbar = false;
			string[] resolutionTable = Utils.getResolutionTable();
			for (int i = 0; i < resolutionTable.Length; i++)
			{
				string text = resolutionTable[i];
				// This table entry is shown with a full-screen label instead of its size.
				if (text == "9999x9999")
				{
					text = "全屏显示";
				}
				ResolutionCell resolutionCell = new ResolutionCell();
				resolutionCell.SetText(text);
				resolutionCell.SetTag(i);
				resolutionCell.SetChecked(new ChangedDelegate(this.OnCellChecked));
				this.Panel.Children.Add(resolutionCell);
			}
			// The stored index is one-based and cell tags are zero-based, so an index of 3 selects
			// the third cell, tag 2.
			this._tag = this._serverInstance._resolutionIndex - 1;
			this.RefreshState();
		}
		private void OnCellChecked(int tag)
		{
			this._tag = tag;
			this.RefreshState();
		}
		private void RefreshState()
		{
			int count = this.Panel.Children.Count;
			UIElementCollection children = this.Panel.Children;
			for (int i = 0; i < count; i++)
			{
				((ResolutionCell)children[i]).ChangeState(this._tag);
			}
		}
		private void Window_MouseDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				base.DragMove();
			}
			catch
			{
			}
		}
		private void Btn_OK_Click(object sender, RoutedEventArgs e)
		{
			// Converts back to one-based; closing without OK leaves the stored index unchanged.
			this._serverInstance._resolutionIndex = this._tag + 1;
			if (this._del != null)
			{
				base.Dispatcher.Invoke(this._del);
			}
			base.Close();
		}
		private delegate void ChangedDelegate(int tag);
	}
}
