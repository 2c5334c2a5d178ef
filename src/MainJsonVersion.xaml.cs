using System.Collections.Generic;
using System.Windows;
using CalraDex.Json;
using Newtonsoft.Json.Linq;

namespace CalraDex
{
	/// <summary>
	/// MainJsonVersion.xaml の相互作用ロジック
	/// </summary>
	public partial class MainJsonVersion : Window
	{
		/// <summary>
		/// JSONのデータファイルの項目を一覧表示する。タイトルはファイルのフルパス
		/// </summary>
		/// <param name="jsonLines"></param>
		/// <param name="fileFullPath"></param>
		/// <param name="aes256cipher"></param>
		public MainJsonVersion(List<string> jsonLines, string fileFullPath, AES256CipherWithArg aes256cipher)
		{
			InitializeComponent();
			// DriveUtil.UploadToGoogleDrive reads the file path back from the title.
			Title = fileFullPath;
			JsonPkg jsonPkg = JsonUtil.getJsonPkg(jsonLines);

			string titleKey = AES256Cipher.encryptString(DBUtil.TITLE);
			foreach (JObject entry in jsonPkg.objectList)
			{
				string title = AES256Cipher.decryptString((string)entry[titleKey]);
				listBox_items.Items.Add(title.Replace("+[category]", ""));
			}
		}

		/// <summary>
		/// GoogleDriveのファイルを選んで作業フォルダへダウンロードし、開く
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_OpenDriveFile_Click(object sender, RoutedEventArgs e)
		{
			List<string> nameList = new List<string>();
			List<string> idList = new List<string>();
			if (!DriveUtil.getFileList(nameList, idList) || nameList.Count == 0)
			{
				MessageBox.Show(Properties.Resources.GDriveV3_FileNotFound);
				return;
			}

			GDriveFileListDialog dialog = new GDriveFileListDialog(nameList, idList);
			dialog.Owner = this;
			dialog.ShowDialog();
			if (dialog.IsCancel || dialog.SelectedId == DriveConst.NOT_SELECTED)
			{
				return;
			}

			// "<name>.<id>.tspds": UploadToGoogleDrive splits the Drive name and id back out of it.
			string fileFullPath = dialog.SelectedName + "." + dialog.SelectedId + ".tspds";
			if (!DriveUtil.DownloadFromGoogleDrive(dialog.SelectedId, fileFullPath))
			{
				MessageBox.Show(Properties.Resources.GDriveV3_DownloadFail);
				return;
			}
			App.openFile(fileFullPath);
		}

		/// <summary>
		/// このファイルをGoogleDriveへ保存
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_SaveToDrive_Click(object sender, RoutedEventArgs e)
		{
			MessageBox.Show(DriveUtil.UploadToGoogleDrive(Title)
				? Properties.Resources.MSG_GoogleDriveSaveOK : Properties.Resources.MSG_GoogleDriveSaveNG);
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
	}
}
