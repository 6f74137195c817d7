using System.ComponentModel;
using System.Net;
using System.Windows;

namespace RxhjLauncher
{
	/// <summary>
	/// App.xaml 的交互逻辑: the progress window while the server list loads, then registration, then the resolution.
	/// </summary>
	public partial class App : Application
	{
		private ProgressWindow _progressWindow;
		private void Application_Startup(object sender, StartupEventArgs e)
		{
			this._progressWindow = new ProgressWindow();
			this._progressWindow.Show();
			ServerController.Instance.LoadServerList(this.ServerListProgress, this.ServerListLoaded);
		}

		private void ServerListProgress(object sender, DownloadProgressChangedEventArgs e)
		{
			this._progressWindow.Value = e.ProgressPercentage;
		}

		private void ServerListLoaded(object sender, AsyncCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				MessageBox.Show("服务器列表加载失败：" + e.Error.Message, "提示");
				base.Shutdown();
				return;
			}
			// The registration window opens before the progress window closes, so the program keeps a window.
			new RegistWindow(new RegistDel(this.OpenResolution)).Show();
			this._progressWindow.Close();
		}

		private void OpenResolution()
		{
			new ResolutionWindow().Show();
		}

		private delegate void RegistDel();
	}
}
