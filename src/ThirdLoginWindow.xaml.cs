using System;
using System.Windows;
using System.Windows.Navigation;

namespace RxhjLauncher
{
	/// <summary>
	/// ThirdLoginWindow.xaml 的交互逻辑: the account server's login page for QQ (0) or WeiXin (1).
	/// </summary>
	public partial class ThirdLoginWindow : Window
	{
		/// <summary>
		/// Invoked with no arguments once the login page has finished the login.
		/// </summary>
		private Delegate _del;
		public ThirdLoginWindow(int type, Delegate del)
		{
			this.InitializeComponent();
			this._del = del;
			this.ShowInTaskbar = false;
			this.Browser.Navigate(SDKController.Instance.GetThirdLoginUrl(type));
		}

		// The login page leads to thirdlogin/finish once the server has finished the login.
		private void Browser_LoadCompleted(object sender, NavigationEventArgs e)
		{
			if (e.Uri != null && e.Uri.AbsolutePath.EndsWith("/thirdlogin/finish"))
			{
				base.Close();
				base.Dispatcher.Invoke(this._del, new object[0]);
			}
		}
	}
}
