using System;
using System.Net;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Newtonsoft.Json.Linq;

namespace RxhjLauncher
{
	/// <summary>
	/// Talks to the account server at the settings' address: JSON over HTTP, every answer with a code (0 is success) and a msg.
	/// </summary>
	public class SDKController
	{
		private static SDKController _instance;
		public static SDKController Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new SDKController();
				}
				return _instance;
			}
		}
		private string _serverUrl = ServerController.Instance._serverUrl;

		private JObject Request(string path, JObject param)
		{
			try
			{
				using (WebClient client = new WebClient())
				{
					client.Encoding = Encoding.UTF8;
					client.Headers[HttpRequestHeader.ContentType] = "application/json";
					return JObject.Parse(client.UploadString(this._serverUrl + path, param.ToString()));
				}
			}
			catch (WebException ex)
			{
				return new JObject { { "code", -1 }, { "msg", "连接服务器失败：" + ex.Message } };
			}
		}

		// A refusal shows the server's message.
		private bool Succeeded(JObject result)
		{
			if ((int)result["code"] == 0)
			{
				return true;
			}
			this.ShowMessage((string)result["msg"]);
			return false;
		}

		private void ShowMessage(string msg)
		{
			MessageBox.Show(msg, "提示");
		}

		public bool RequestRegist(JObject param)
		{
			return this.Succeeded(this.Request("regist", param));
		}

		// 3: 注册, 4: 第三方登录
		public void ReportData(int type)
		{
			this.Request("report", new JObject { { "type", type } });
		}

		// 发送短信验证码
		public bool GetPhoneCode(string phone)
		{
			return this.Succeeded(this.Request("phonecode", new JObject { { "phone", phone } }));
		}

		public string GetForgetUrl()
		{
			return this._serverUrl + "forget";
		}

		public string GetThirdLoginUrl(int type)
		{
			return this._serverUrl + "thirdlogin?type=" + type;
		}

		public void GoAgreement()
		{
			Utils.OpenUrl(this._serverUrl + "agreement");
		}

		/// <summary>
		/// Asks for a random free account away from the window's thread, then hands the account and password to del on the owner's dispatcher.
		/// </summary>
		public void RequestQuickRegist(Window owner, Delegate del)
		{
			Dispatcher dispatcher = owner.Dispatcher;
			ThreadPool.QueueUserWorkItem(delegate
			{
				JObject result = this.Request("quickregist", new JObject());
				if (this.Succeeded(result))
				{
					dispatcher.BeginInvoke(del, (string)result["account"], (string)result["password"]);
				}
			});
		}
	}
}
