// Stand-in for the platform's account (sign-in) server, which can't be had here: not the real service, only enough of it,
// on loopback, for the launcher to run against. It serves the server list from serverlist.json beside it, keeps accounts
// and SMS codes in memory (it prints each code, as it can send no SMS), hands out random free accounts, records reports and
// serves plain forgotten-password, agreement and third-party login pages. JSON over HTTP; every answer has a code (0 is
// success) and a msg.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using Newtonsoft.Json.Linq;

namespace AccountServer
{
	public class AccountServer
	{
		private HttpListener _listener = new HttpListener();
		private JObject _serverList;
		private Dictionary<string, string> _accounts = new Dictionary<string, string>();
		public Dictionary<string, string> _phoneCodes = new Dictionary<string, string>();
		public List<int> _reports = new List<int>();
		private Random _random = new Random();

		public AccountServer(string prefix)
		{
			this._serverList = JObject.Parse(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "serverlist.json")));
			this._listener.Prefixes.Add(prefix);
			this._listener.Start();
		}

		// args[0]: the launcher's settings.json, whose server address this listens on.
		public static void Main(string[] args)
		{
			string prefix = (string)JObject.Parse(File.ReadAllText(args[0]))["server"];
			Console.WriteLine("账号服务器替身 listening on " + prefix);
			new AccountServer(prefix).Serve();
		}

		public void Serve()
		{
			while (this._listener.IsListening)
			{
				HttpListenerContext context = this._listener.GetContext();
				try
				{
					this.Handle(context);
				}
				catch (Exception ex)
				{
					this.Answer(context, Result(1, ex.Message));
				}
			}
		}

		private void Handle(HttpListenerContext context)
		{
			string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
			JObject param = body.Length > 0 ? JObject.Parse(body) : new JObject();
			string type = context.Request.QueryString["type"];
			switch (context.Request.Url.AbsolutePath)
			{
				case "/serverlist":
					JObject list = Result(0, "");
					list.Merge(this._serverList);
					this.Answer(context, list);
					break;
				case "/regist":
					this.Answer(context, this.Regist(param));
					break;
				case "/phonecode":
					string code = this._random.Next(100000, 1000000).ToString();
					this._phoneCodes[(string)param["phone"]] = code;
					Console.WriteLine("短信验证码 " + param["phone"] + ": " + code);
					this.Answer(context, Result(0, "验证码已发送"));
					break;
				case "/quickregist":
					this.Answer(context, this.QuickRegist());
					break;
				case "/report":
					this._reports.Add((int)param["type"]);
					Console.WriteLine("上报 " + param["type"]);
					this.Answer(context, Result(0, ""));
					break;
				case "/forget":
					this.Page(context, "找回密码", "<p>请联系客服找回密码。</p>");
					break;
				case "/agreement":
					this.Page(context, "用户协议", "<p>注册即表示同意遵守游戏规则，妥善保管账号。</p>");
					break;
				case "/thirdlogin":
					this.Page(context, type == "1" ? "微信登录" : "QQ登录", "<a href=\"/thirdlogin/finish?type=" + type + "\">确认登录</a>");
					break;
				case "/thirdlogin/finish":
					Console.WriteLine("第三方登录 " + type);
					this.Page(context, "登录成功", "<p>登录成功</p>");
					break;
				default:
					context.Response.StatusCode = 404;
					this.Answer(context, Result(1, "找不到 " + context.Request.Url.AbsolutePath));
					break;
			}
		}

		private JObject Regist(JObject param)
		{
			string account = (string)param["account"];
			if (this._accounts.ContainsKey(account))
			{
				return Result(1, "账号已存在");
			}
			if ((bool)this._serverList["needRealName"])
			{
				string phone = (string)param["phone"];
				string code;
				if (!this._phoneCodes.TryGetValue(phone, out code) || code != (string)param["phoneCode"])
				{
					return Result(1, "短信验证码不正确");
				}
				this._phoneCodes.Remove(phone);
			}
			this._accounts[account] = (string)param["password"];
			Console.WriteLine("注册 " + account);
			return Result(0, "注册成功");
		}

		// A free account of "rx" and 8 digits, and a password of 8 letters and digits.
		private JObject QuickRegist()
		{
			string account;
			do
			{
				account = "rx" + this._random.Next(10000000, 100000000);
			}
			while (this._accounts.ContainsKey(account));
			const string chars = "abcdefghijkmnpqrstuvwxyz23456789";
			StringBuilder password = new StringBuilder();
			for (int i = 0; i < 8; i++)
			{
				password.Append(chars[this._random.Next(chars.Length)]);
			}
			JObject result = Result(0, "");
			result["account"] = account;
			result["password"] = password.ToString();
			return result;
		}

		private static JObject Result(int code, string msg)
		{
			return new JObject { { "code", code }, { "msg", msg } };
		}

		private void Answer(HttpListenerContext context, JObject result)
		{
			this.Write(context, "application/json; charset=utf-8", result.ToString());
		}

		private void Page(HttpListenerContext context, string title, string body)
		{
			this.Write(context, "text/html; charset=utf-8", "<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>" + title + "</title></head><body><h3>" + title + "</h3>" + body + "</body></html>");
		}

		private void Write(HttpListenerContext context, string contentType, string text)
		{
			byte[] bytes = Encoding.UTF8.GetBytes(text);
			context.Response.ContentType = contentType;
			context.Response.ContentLength64 = bytes.Length;
			context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			context.Response.Close();
		}
	}
}
