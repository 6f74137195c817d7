using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace RxhjLauncher
{
	/// <summary>
	/// 通用工具
	/// </summary>
	public static class Utils
	{
		private static string[] _resolutionTable = { "800x600", "1024x768", "1280x720", "1280x800", "1366x768", "1440x900", "1600x900", "1920x1080", "9999x9999" };

		// 账号只能由字母,下划线和数字组合
		public static bool CheckRegistAccountFormat(string str)
		{
			return new Regex("^[0-9a-zA-Z_]+$").IsMatch(str);
		}

		// 只能由字母和数字组合
		public static bool CheckPasswordFormat(string str)
		{
			return new Regex("^[0-9a-zA-Z]+$").IsMatch(str);
		}

		/// <summary>
		/// Appends the account and password to a text file beside the program, so earlier accounts stay in it.
		/// </summary>
		public static void SaveAccount(string fileName, string account, string password)
		{
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
			File.AppendAllText(path, "账号：" + account + "\r\n密码：" + password + "\r\n\r\n", Encoding.UTF8);
		}

		// 用默认浏览器打开
		public static void OpenUrl(string url)
		{
			Process.Start(url);
		}

		// "9999x9999" 为全屏显示
		public static string[] getResolutionTable()
		{
			return _resolutionTable;
		}
	}
}
