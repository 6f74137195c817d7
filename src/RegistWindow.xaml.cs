/*
 * Collects account details for registration and checks them locally before sending them through
 * the shared SDK controller. When the server controller reports that real-name details are not
 * needed, the phone, name and ID fields are hidden and the layout is shrunk. A successful normal
 * registration, quick-registration fill-in or third-party login ends by running the delegate
 * passed to the constructor and closing the window. Placeholder labels follow the contents of each
 * box.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Newtonsoft.Json.Linq;
using System.Text.RegularExpressions;
using RxhjLauncher.Controls;

namespace RxhjLauncher
{
	/// <summary>
	/// RegistWindow.xaml 的交互逻辑
	/// </summary>
	public partial class RegistWindow : Window
	{
		/// <summary>
		/// Callback run on this window's dispatcher after registration or third-party login
		/// succeeds, just before the window closes.
		/// </summary>
		private Delegate _registerDel;
		private SDKController _SDKController;
		private ServerController _serverInstance;
		public RegistWindow(Delegate del)
		{
			InitializeComponent();
			this._registerDel = del;
			InitUI();
		}
		
		private void InitUI()
		{
			this._SDKController = SDKController.Instance;
			this._serverInstance = ServerController.Instance;
			this.ShowInTaskbar = false;
			this.ReadCheck.IsChecked = false;
			//无需实名认证
			if (this._serverInstance._needRealName == false) {
				this.BgImage.Source =new BitmapImage(new Uri("pack://application:,,,/Resources/res_public/bg_regist02.png"));
				this.Height = 415;
				this.LayerGrid.Height = 415;
				this.NameGrid.Visibility = Visibility.Hidden;
				this.IdCardGrid.Visibility = Visibility.Hidden;
				this.PhoneGrid.Visibility = Visibility.Hidden;
				this.PhoneCodeGrid.Visibility = Visibility.Hidden;
				this.CodeButton.Visibility = Visibility.Hidden;
				// The remaining rows move down by 30 and the title by 10, taking up the space left
				// by the hidden fields on the 415-high background.
				int offset = 30;
				//修改标题高度
				this.TitleImage.Margin = new Thickness(this.TitleImage.Margin.Left, this.TitleImage.Margin.Top+10, this.TitleImage.Margin.Right, this.TitleImage.Margin.Bottom);
				this.AccountGrid.Margin = new Thickness(this.AccountGrid.Margin.Left, this.AccountGrid.Margin.Top + offset, this.AccountGrid.Margin.Right, this.AccountGrid.Margin.Bottom);
				this.PassWordGrid.Margin = new Thickness(this.PassWordGrid.Margin.Left, this.PassWordGrid.Margin.Top + offset, this.PassWordGrid.Margin.Right, this.PassWordGrid.Margin.Bottom);
				this.PassWordAffirmGrid.Margin = new Thickness(this.PassWordAffirmGrid.Margin.Left, this.PassWordAffirmGrid.Margin.Top + offset, this.PassWordAffirmGrid.Margin.Right, this.PassWordAffirmGrid.Margin.Bottom);
			}
			
		}
		
		private void Btn_Send_Click(object sender, RoutedEventArgs e)
		{
			string account = this.AccountBox.Text;
			string password = this.PasswordBox.Password;
			string name = this.NameBox.Text;
			string idCard = this.IdCardBox.Text;
			string phone = this.PhoneBox.Text;
			string phoneCode = this.PhoneCodeBox.Text;
			// Agreement consent is checked before any field, so an unchecked box reports only that
			// message.
			if (this.ReadCheck.IsChecked == false)
			{
				MessageBox.Show("请同意用户协议!", "提示");
			}
			else if (this.CheckFormat())
			{
				JObject param = new JObject
				{
					{ "account", account },
					{ "password", password },
					{ "phoneCode", phoneCode },
					{ "phone", phone },
					{ "name", name },
					{ "idCard", idCard },
					{ "serverId", this._serverInstance._selectServerId }
				};
				if (this._SDKController.RequestRegist(param))
				{
					// The entered account and password are saved to a local text file only when
					// the server is not flagged as a netbar.
					if (this._serverInstance._isNetbar == false) {
						Utils.SaveAccount("热血合击账号.txt", account, password);
					}
					this._SDKController.ReportData(3);
					// The window is hidden before the callback runs, and Invoke waits for the
					// callback to finish before Close is called.
					this.Hide();
					base.Dispatcher.Invoke(this._registerDel);
					base.Close();
				}
			}
		}
		
		private bool CheckFormat()
		{
			string account = this.AccountBox.Text;
			string password = this.PasswordBox.Password;
			string passwordAffirm = this.PasswordAffirmBox.Password;
			string name = this.NameBox.Text;
			string idCard = this.IdCardBox.Text;
			string phone = this.PhoneBox.Text;
			string phoneCode = this.PhoneCodeBox.Text;
			// Each rule is tried in order and the first failure sets the message, so only one
			// problem is reported at a time; for example an account of 3 characters that passes
			// Utils.CheckRegistAccountFormat gets the length message, not a format message.
			string message = "";
			if (account.Length < 1){
				message = "请输入账号";
			}else if (password.Length < 1){
				message = "请输入密码";
			}else if (passwordAffirm.Length < 1){
				message = "请输入确认密码";
			}else if (password != passwordAffirm){
				message = "两次输入的密码不一样";
			}else if (!Utils.CheckRegistAccountFormat(account)){
				message = "账号只能由字母,下划线和数字组合";
			}else if (!Utils.CheckPasswordFormat(password)){
				message = "密码只能由字母和数字组合";
			}else if (account.Length < 6 || account.Length > 20){
				message = "账号长度必须是6-20位";
			}else if (password.Length < 6 || password.Length > 20){
				message = "密码长度必须是6-20位";
			}else if (this._serverInstance._needRealName){
				if (phone.Length < 1){
					message = "请输入手机号";
				}else if (phoneCode.Length < 1){
					message = "请输入短信验证码";
				}else if (name.Length < 1){
					message = "请输入真实姓名";
				}else if (idCard.Length < 1){
					message = "请输入身份证号码";
				}else if (!Utils.CheckPasswordFormat(phoneCode)){
					message = "短信验证码只能由字母和数字组合";
				}else if (!Utils.CheckPasswordFormat(idCard)){
					message = "身份证格式不对";
				}else if (phone.Length !=11){
					message = "手机号长度不对";
				}else if (idCard.Length !=18){
					message = "身份证长度不对";
				}
			}
			// An empty message means every check passed, and that is the value returned.
			if (message.Length > 0)
			{
				MessageBox.Show(message);
			}
			return message.Length == 0;
		}
		
		private void PhonePreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e)
		{
			Regex regex = new Regex("[^0-9]+");
			// Marking the event handled drops any typed text that contains a non-digit, so only
			// digits reach the box.
			e.Handled = regex.IsMatch(e.Text);
		}
		
		public bool CheckAccount(string str)
		{
			// True only for a non-empty string made of ASCII letters and digits.
			return new Regex("^[0-9a-zA-Z]+$").IsMatch(str);
		}
		
		private void OnTextChanged(object sender, TextChangedEventArgs e)
		{
			this.OnChanged();
		}
		
		private void OnTextChanged(object sender, RoutedEventArgs e)
		{
			this.OnChanged();
		}
		
		/// <summary>
		/// Each placeholder label is shown only while its box is empty, and one change updates all
		/// of them.
		/// </summary>
		private void OnChanged()
		{
			this.AccountText.Visibility = ((this.AccountBox.Text.Length > 0) ? Visibility.Hidden : Visibility.Visible);
			this.PasswordText.Visibility = ((this.PasswordBox.Password.Length > 0) ? Visibility.Hidden : Visibility.Visible);
			this.PasswordAffirmText.Visibility = ((this.PasswordAffirmBox.Password.Length > 0) ? Visibility.Hidden : Visibility.Visible);
			this.NameText.Visibility = ((this.NameBox.Text.Length > 0) ? Visibility.Hidden : Visibility.Visible);
			this.IdCardText.Visibility = ((this.IdCardBox.Text.Length > 0) ? Visibility.Hidden : Visibility.Visible);
			this.PhoneText.Visibility = ((this.PhoneBox.Text.Length > 0) ? Visibility.Hidden : Visibility.Visible);
			this.PhoneCodeText.Visibility = ((this.PhoneCodeBox.Text.Length > 0) ? Visibility.Hidden : Visibility.Visible);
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
		
		private void Btn_Close_Click(object sender, RoutedEventArgs e)
		{
			base.Close();
		}
		
		
		private void Btn_Phone_Click(object sender, RoutedEventArgs e)
		{
			string phone = this.PhoneBox.Text;
			string message = "";
			// Only emptiness is checked here; the 11-digit rule is applied when the form is
			// submitted.
			if (phone.Length < 1){
				message = "请输入手机号";
			}
			if (message.Length > 0)
			{
				MessageBox.Show(message);
			}
			else{
				this._SDKController.GetPhoneCode(phone);
			}
		}
		
		private void ThirdLoginSuccess()
		{
			// Reports 4 here, where a normal registration reports 3, and then runs the same
			// callback as that path.
			this._SDKController.ReportData(4); 
			
			base.Dispatcher.Invoke(this._registerDel);
			base.Close();
		}
		
		private void Btn_QQ_Click(object sender, MouseButtonEventArgs e)
		{
			// The first argument is 0 for the QQ button and 1 for the WeiXin button; the dialog is
			// modal and owned by this window.
			ThirdLoginWindow thirdLoginWindow = new ThirdLoginWindow(0, new ThirdLoginDel(this.ThirdLoginSuccess));
			thirdLoginWindow.Owner = this;
			thirdLoginWindow.ShowDialog();
		}
		
		private void Btn_WeiXin_Click(object sender, MouseButtonEventArgs e)
		{
			ThirdLoginWindow thirdLoginWindow = new ThirdLoginWindow(1, new ThirdLoginDel(this.ThirdLoginSuccess));
			thirdLoginWindow.Owner = this;
			thirdLoginWindow.ShowDialog();
		}
		
		private void Btn_Forget_Click(object sender, RoutedEventArgs e)
		{
			// Any exception from fetching or opening the address is ignored, so the click may do
			// nothing.
			string forgetUrl = "";
			try
			{
				forgetUrl = this._SDKController.GetForgetUrl();
				Utils.OpenUrl(forgetUrl);
			}
			catch (Exception)
			{
			}
		}
		
		private void TextMouseEnter(object sender, MouseEventArgs e)
		{
			this.Cursor = Cursors.Hand;
		}
		
		private void TextMouseLeave(object sender, MouseEventArgs e)
		{
			this.Cursor = Cursors.Arrow;
		}
		
		private void AgreementClick(object sender, MouseButtonEventArgs e)
		{
			_SDKController.GoAgreement();//跳转到协议链接
		}
		
		private void Btn_Random_Click(object sender, RoutedEventArgs e)
		{
			this.RandomAccount();
		}

		private void RandomAccount()
		{
			this._SDKController.RequestQuickRegist(this, new QuickRegistDel(this.QuickRegistCall));
		}
		
		private void QuickRegistCall(string account, string password)
		{
			this.AccountBox.Text = account;
			this.PasswordBox.Password = password;
			this.PasswordAffirmBox.Password = password;
		}

		private delegate void QuickRegistDel(string account, string password);

		private delegate void ThirdLoginDel();

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{
			// 是否启用快速注册
			bool enabledQuick = _serverInstance.CheckQuickRegist(_serverInstance._selectGame);

			// When quick registration is enabled for the selected game, a generated account is
			// requested as soon as the window loads; otherwise the button that requests one is
			// hidden.
			if (enabledQuick)
			{
				this.RandomAccount();
			}

			this.RandomButton.Visibility = enabledQuick ? Visibility.Visible : Visibility.Hidden;
		}
	}
}
