using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Shapes;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalraDex.Json;
using CalraDex.Utils;
using System.Data.Common;
using System.Data.SQLite;

namespace CalraDex
{
	/// <summary>
	/// MainFromSQLiteAddedNewTable.xaml の相互作用ロジック
	/// </summary>
	public partial class MainFromSQLiteAddedNewTable : Window
	{
		private bool mCloseFlag = false;
		private bool mListSortFlag = false;
		private bool mIsUpperV4 = false;
		private bool mIsUpperV5 = false;
		private bool mIsUpperV6 = false;

		private AES256CipherWithArg mAes256cipher;
		private JObject mJObect;
		private string mTmpDBFullPath;

		private string mBackupPass;
		private string mAuthCode;

		/// <summary>
		/// instance class 
		/// </summary>
		/// <param name="fileFullPath"></param>
		/// <param name="aes256cipher"></param>
		public MainFromSQLiteAddedNewTable(string fileFullPath, AES256CipherWithArg aes256cipher
			, string backupPass, string authCode) 
		{
			this.InitializeComponent();

			mAes256cipher = aes256cipher;

			mFileFullPath = fileFullPath;
			// Runs in the constructor, before the migration menu item can rewrite mFileFullPath.
			Util.createBackupFile(mFileFullPath);

			// The temporary database sits beside the vault under a fixed name, so C:\data\v.dat
			// gives C:\data\tmp.db.
			mTmpDBFullPath = System.IO.Path.GetDirectoryName(fileFullPath) + "\\tmp.db";
			SQLUtil.migration(mTmpDBFullPath);

			mBackupPass = backupPass;
			mAuthCode = authCode;

			MessageBox.Show(Properties.Resources.Msg_Migration);
		}


		/// <summary>
		/// 上書き
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_Migration(object sender, RoutedEventArgs e)
		{
			// Rewrites the vault at mFileFullPath in place. The reopen below reads that same path,
			// so it must come after the save.
			JsonUtil.saveFileToJsonCoreForMigration(mFileFullPath, mBackupPass, mAuthCode, "1", mAes256cipher);
			this.checkJsonOrSqliteAndOpenFile(mFileFullPath);
		}

		/// <summary>
		/// 終了
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_Close_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}

		/// <summary>
		/// ヘルプをブラウザで開く
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_Help_Click(object sender, RoutedEventArgs e)
		{
			Util.viewHelp();
		}

		/// <summary>
		/// バージョン情報表示
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_ShowVersion_Click(object sender, RoutedEventArgs e)
		{
			VersionInfo win = new VersionInfo();
			win.Owner = this;
			win.ShowDialog();
		}

		private string mFileFullPath = "";

		/// <summary>
		/// check json or sqlite
		/// </summary>
		/// <param name="fileFullPath"></param>
		/// <returns></returns>
		private void checkJsonOrSqliteAndOpenFile(string fileFullPath)
		{
			// Only a file whose first line starts with JSON_PRFIX is opened. An empty file or any
			// other first line leaves this window open.
			List<string> jsonLines = JsonUtil.readJsonLines(fileFullPath);
			if (jsonLines != null)
			{
				operation_JSON(jsonLines, fileFullPath);
			}
		}

		/// <summary>
		/// JSONファイルを読み込み
		/// </summary>
		/// <param name="line"></param>
		private void operation_JSON(List<string> jsonLines, string fileFullPath)
		{
			MainJsonVersion newWin = new MainJsonVersion(jsonLines, fileFullPath, mAes256cipher);
			newWin.Show();
			// Shown before closing so that, under WPF's default shutdown mode, the application
			// still has an open window.
			Close();
		}
	}
}
