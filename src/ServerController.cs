using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace RxhjLauncher
{
	/// <summary>
	/// Holds the settings shipped beside the program and the server list loaded from the account server.
	/// </summary>
	public class ServerController
	{
		private static ServerController _instance;
		public static ServerController Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new ServerController();
				}
				return _instance;
			}
		}
		public string _serverUrl;//账号服务器地址
		public bool _isNetbar;//网吧模式
		public bool _needRealName;
		public int _selectServerId;
		public string _selectGame;
		public int _resolutionIndex = 1;//从1开始
		private List<string> _quickRegistGames = new List<string>();

		private ServerController()
		{
			JObject settings = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "settings.json")));
			this._serverUrl = (string)settings["server"];
			this._isNetbar = (bool)settings["netbar"];
		}

		/// <summary>
		/// Downloads the server list; progress reports the download, done runs after the list is read or the download failed.
		/// </summary>
		public void LoadServerList(DownloadProgressChangedEventHandler progress, AsyncCompletedEventHandler done)
		{
			WebClient client = new WebClient();
			client.Encoding = Encoding.UTF8;
			client.DownloadProgressChanged += progress;
			client.DownloadStringCompleted += delegate(object sender, DownloadStringCompletedEventArgs e)
			{
				if (e.Error == null)
				{
					JObject list = JObject.Parse(e.Result);
					this._needRealName = (bool)list["needRealName"];
					this._selectServerId = (int)list["serverId"];
					this._selectGame = (string)list["game"];
					this._quickRegistGames = list["quickRegistGames"].ToObject<List<string>>();
				}
				client.Dispose();
				done(this, e);
			};
			client.DownloadStringAsync(new Uri(this._serverUrl + "serverlist"));
		}

		// 是否启用快速注册
		public bool CheckQuickRegist(string game)
		{
			return this._quickRegistGames.Contains(game);
		}
	}
}
