/*
 * Shows a wait window with a segmented progress bar built from 70 copies of one image laid out in
 * grid columns, plus a rotating tip label. Assigning Value redraws the bar through Refresh, which
 * reveals segments from the left in proportion to Value within Minimum and Maximum. A WinForms
 * timer advances the tip index every five seconds and is disposed when the window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace RxhjLauncher
{
	/// <summary>
	/// ProgressWindow.xaml 的交互逻辑
	/// </summary>
	public partial class ProgressWindow : Window
	{
		/// <summary>
		/// Number of segments, and of grid columns, that InitProgress creates and Refresh walks;
		/// changing it changes how much percentage each segment covers.
		/// </summary>
		private int _count = 70;
		private List<Image> childList = new List<Image>();
		private double _maximum = 100.0;
		/// <summary>
		/// Only this setter redraws, so a new Minimum or Maximum takes effect on the next Value
		/// assignment.
		/// </summary>
		public double Value
		{
			get { return _value; }
			set { 
				this._value = value;
				Refresh();
			}
		}
		public double Maximum
		{
			get { return this._maximum; }
			set { this._maximum = value; }
		}
		public double Minimum
		{
			get { return this._minimum; }
			set { this._minimum = value; }
		}
		private double _value;
		private double _minimum;
		private System.Windows.Forms.Timer _tipsTimer;
		private string[] _tipsList={"首次加载会比较慢，请耐心等待"} ;//提示列表
		private int _tipsIndex = 0 ;//提示滚动
		
		public ProgressWindow() {
			InitializeComponent();
			this.ShowInTaskbar = false;
			InitUI();
		}
		
		private void InitUI(){
			this._tipsTimer = new System.Windows.Forms.Timer();
			this._tipsTimer.Tick += new System.EventHandler(this.HandleProgressTime);
			// Five seconds between tip changes, counted in milliseconds.
			this._tipsTimer.Interval = 5000;
			this._tipsTimer.Enabled = true;
			this._tipsTimer.Start();
			// Segments must exist before any Value assignment, because Refresh indexes childList
			// for every segment.
			InitProgress();
			RefreshTips();
			Wait.Content = "请 稍 等 ......";
		}
		
		private void InitProgress() {
			// Each segment gets its own column so that hiding it leaves a gap instead of shifting
			// the later segments left.
			for (int i = 0; i < this._count; i++) {
				ColumnDefinition columnDefinition = new ColumnDefinition();
				this.ImageGrid.ColumnDefinitions.Add(columnDefinition);
				Image image = new Image();
				BitmapImage bitmapImage = new BitmapImage(new Uri("pack://application:,,,/Resources/res_public/bg_jindt_02.png"));
				image.Source =  bitmapImage;
				this.childList.Add(image);
				this.ImageGrid.Children.Add(image);
				Grid.SetColumn(image, i);
			}
		}
		
		/// <summary>
		/// Shows segments from left to right in proportion to Value's place between Minimum and
		/// Maximum. A zero or negative range leaves the percentage at 0, which hides every segment.
		/// </summary>
		private void Refresh() {
			double percent = 0.0;
			if (this._maximum - this._minimum > 0.0)
			{
				// The ratio is rounded up to a whole percent, so a very small positive progress
				// still counts as 1.
				percent = Math.Ceiling((this._value - this._minimum) / (this._maximum - this._minimum) * 100.0);
			}
			// With 70 segments each one covers about 1.43 percent; for example Value 24.2 in a
			// 0–100 range rounds up to 25, and segments whose right edge is at or below 25 are
			// shown, which gives 17 (17 × 1.43 ≈ 24.3, 18 × 1.43 ≈ 25.7).
			double segmentPercent = 100.0 / this._count;
			for (int i = 0; i < this._count; i++) {
				this.childList[i].Visibility = (((i + 1) * segmentPercent <= percent) ? Visibility.Visible : Visibility.Hidden);
			}
		}
		
		private void RefreshTips(){
			//提示刷新
			this.Tips.Content = this._tipsList[this._tipsIndex] ;
		}
		
		// 定时器处理
		public void HandleProgressTime(Object myObject,EventArgs myEventArgs) {
			// Steps to the next tip and wraps to the first one after the last; with a single tip
			// the index stays at 0.
			this._tipsIndex = ((this._tipsIndex+1) < this._tipsList.Length)?(this._tipsIndex + 1):0;
			this.RefreshTips();
		}
		
		// The running timer holds the window, so it is released when the window closes.
		private void Window_Closed(object sender, EventArgs e)
		{
			this._tipsTimer.Dispose();
		}
		
		private void Window_MouseDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				// DragMove throws when the left mouse button is not pressed, for example on a
				// right click, so the exception is ignored.
				base.DragMove();
			}
			catch
			{
			}
		}
	}
}
