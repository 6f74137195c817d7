/*
 * Checks the account and password format rules, and that SaveAccount appends rather than
 * overwrites.
 */
using System;
using System.IO;
using Xunit;

namespace RxhjLauncher.Tests
{
	public class UtilsTests
	{
		[Fact]
		public void AccountTakesUnderscoresAndPasswordOnlyLettersAndDigits()
		{
			Assert.True(Utils.CheckRegistAccountFormat("Player_01"));
			Assert.False(Utils.CheckPasswordFormat("Player_01"));
			Assert.True(Utils.CheckPasswordFormat("Abc123"));
			// Each fails both rules: the empty string misses the + quantifier, and spaces, hyphens
			// and Chinese characters lie outside both character classes.
			foreach (string bad in new[] { "", "abc 123", "abc-123", "账号123" })
			{
				Assert.False(Utils.CheckRegistAccountFormat(bad));
				Assert.False(Utils.CheckPasswordFormat(bad));
			}
		}

		[Fact]
		public void SaveAccountKeepsEveryAccountInAFileBesideTheProgram()
		{
			string path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "accounts-test.txt");
			// Deleting first, which raises no error if the file is absent, leaves only this run's
			// two entries in the file.
			File.Delete(path);
			Utils.SaveAccount("accounts-test.txt", "first_1", "pass111");
			Utils.SaveAccount("accounts-test.txt", "second_2", "pass222");
			string text = File.ReadAllText(path);
			Assert.Contains("账号：first_1\r\n密码：pass111", text);
			Assert.Contains("账号：second_2\r\n密码：pass222", text);
		}
	}
}
