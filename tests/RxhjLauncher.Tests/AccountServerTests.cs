/*
 * Runs the account server inside the test process through a class fixture, so all three tests
 * share one server and its in-memory accounts, codes and reports, and drive it through the
 * launcher's singletons, which take its address from settings.json.
 */
using System.ComponentModel;
using System.Net;
using System.Threading;
using Newtonsoft.Json.Linq;
using Xunit;

namespace RxhjLauncher.Tests
{
	/// <summary>
	/// Starts the stand-in account server in this process, at the address in the launcher's settings.
	/// </summary>
	public class AccountServerFixture
	{
		public AccountServer.AccountServer Server = new AccountServer.AccountServer(ServerController.Instance._serverUrl);
		public AccountServerFixture()
		{
			// Serve blocks on GetContext in an endless loop, so it gets a background thread that
			// won't keep the test process alive.
			new Thread(this.Server.Serve) { IsBackground = true }.Start();
		}
	}

	public class AccountServerTests : IClassFixture<AccountServerFixture>
	{
		private AccountServer.AccountServer _server;
		public AccountServerTests(AccountServerFixture fixture)
		{
			this._server = fixture.Server;
		}

		[Fact]
		public void ServerListIsHeldWithItsQuickRegistGames()
		{
			ServerController controller = ServerController.Instance;
			AsyncCompletedEventArgs result = null;
			ManualResetEvent full = new ManualResetEvent(false);
			ManualResetEvent done = new ManualResetEvent(false);
			// Without a synchronization context the events come on pool threads, in no fixed order, so each is awaited.
			controller.LoadServerList((sender, e) => { if (e.ProgressPercentage == 100) full.Set(); }, (sender, e) => { result = e; done.Set(); });
			Assert.True(done.WaitOne(10000));
			Assert.Null(result.Error);
			Assert.True(full.WaitOne(10000));
			// These values come from serverlist.json beside the server; needRealName being true
			// makes regist demand a matching SMS code.
			Assert.True(controller._needRealName);
			Assert.Equal(1, controller._selectServerId);
			Assert.Equal("rxhj", controller._selectGame);
			Assert.True(controller.CheckQuickRegist(controller._selectGame));
			Assert.False(controller.CheckQuickRegist("other"));
		}

		[Fact]
		public void RegistWithTheSmsCodeMadeForThePhoneIsReported()
		{
			SDKController sdk = SDKController.Instance;
			// The server only prints the code, so the test reads it from the server's dictionary;
			// Regist removes it once used, so each registration needs a fresh GetPhoneCode.
			Assert.True(sdk.GetPhoneCode("13800000001"));
			JObject param = new JObject
			{
				{ "account", "player_01" },
				{ "password", "abc123" },
				{ "phoneCode", this._server._phoneCodes["13800000001"] },
				{ "phone", "13800000001" },
				{ "name", "张三" },
				{ "idCard", "110101199001011234" },
				{ "serverId", 1 }
			};
			Assert.True(sdk.RequestRegist(param));
			// ReportData waits for the answer, and the server records the type before answering,
			// so the list already holds 3 here.
			sdk.ReportData(3);
			Assert.Contains(3, this._server._reports);
		}

		[Fact]
		public void ForgetUrlIsAPageOfTheServer()
		{
			using (WebClient client = new WebClient { Encoding = System.Text.Encoding.UTF8 })
			{
				Assert.Contains("找回密码", client.DownloadString(SDKController.Instance.GetForgetUrl()));
			}
		}
	}
}
