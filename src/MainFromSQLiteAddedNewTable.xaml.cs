/*
 * Edits a SQLite working copy of the opened file: it lists categories and their items, shows the
 * selected item's fields, and adds, edits, deletes and reorders items and categories. It then
 * writes the data back to the original file and reopens that file. Every statement runs against
 * tmp.db, which is kept beside the opened file. Titles and category names are stored encrypted, so
 * each lookup encrypts the plain name with AES256Cipher and matches the stored value in SQL.
 * Choosing a category reloads the item list, and choosing an item loads its row into mIdRows,
 * mPassRows, mUrlRows and mRemarks. The edit button later passes these to the dialog, so they
 * always describe the item loaded last.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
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

		/// <summary>
		/// The user's own cipher. It removes the outer layer from the first ID and password, and it
		/// is handed on to the item dialog, the JSON save and the next window.
		/// </summary>
		private AES256CipherWithArg mAes256cipher;
		private JObject mJObject;
		/// <summary>
		/// Every query in this window goes to this file, never to mFileFullPath; the opened file is
		/// written only by MenuItem_Migration.
		/// </summary>
		private string mTmpDBFullPath;

		/// <summary>
		/// Kept only to pass to JsonUtil.saveFileToJsonCoreForMigration when writing back.
		/// </summary>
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
			Util.createBackupFile(mFileFullPath);

			// A file opened from folder F gives F\tmp.db, so two files in one folder share the
			// same working path.
			mTmpDBFullPath = System.IO.Path.GetDirectoryName(fileFullPath) + "\\tmp.db";
			// Must run before checkSqlVersion, which reads the same tmp.db path.
			SQLUtil.migration(mTmpDBFullPath);

			SQLUtil.SQL_VERSION sqlVersion = SQLUtil.checkSqlVersion(mTmpDBFullPath);
			// The flags are cumulative: UPPER_V9 or UPPER_V6 sets all three, UPPER_V5 sets V5 and
			// V4, and UPPER_V4 sets only V4. Of the three, only mIsUpperV4 is passed on, to
			// NewItemInfoInput.
			mIsUpperV6 = sqlVersion == SQLUtil.SQL_VERSION.UPPER_V9 || sqlVersion == SQLUtil.SQL_VERSION.UPPER_V6;
			mIsUpperV5 = mIsUpperV6 || sqlVersion == SQLUtil.SQL_VERSION.UPPER_V5;
			mIsUpperV4 = mIsUpperV5 || sqlVersion == SQLUtil.SQL_VERSION.UPPER_V4;

			mBackupPass = backupPass;
			mAuthCode = authCode;

			// No category is selected at first, so the item list stays empty until the user picks
			// one.
			refreshCategories(null);

			MessageBox.Show(Properties.Resources.Msg_Migration);
		}

		/// <summary>
		/// One kind of row (Id, Pass, Url) of the selected item: labels and values 1 to 5 and how
		/// many rows are shown.
		/// </summary>
		private class ItemRows
		{
			/// <summary>
			/// After splitRows each array has at least five entries; index 0 is row 1.
			/// </summary>
			public string[] Labels;
			public string[] Values;
			/// <summary>
			/// The number of rows of this kind marked as shown. It drives the visibility in
			/// showRows and the on/off flags passed to the edit dialog.
			/// </summary>
			public int Num;
		}

		/// <summary>
		/// Filled by listBox_items_SelectionChanged and read by button3_Click, so they hold the
		/// item loaded last.
		/// </summary>
		private ItemRows mIdRows;
		private ItemRows mPassRows;
		private ItemRows mUrlRows;
		private string mRemarks;

		private static string encryptCategory(string plainCategory)
		{
			// The suffix marks category rows in new_table; NewCategoryNameInput strips it after
			// decrypting. Because every lookup calls this function, stored and searched names
			// match only if both go through it.
			return AES256Cipher.encryptString(plainCategory + "+[category]");
		}

		/// <summary>
		/// SQLを作業用のtmp.dbに対して実行する。値は@0, @1, ...の順に渡す
		/// </summary>
		private void executeNonQuery(string sql, params object[] values)
		{
			// Each call opens and closes its own connection. Callers pass several statements
			// joined by semicolons in one string, and all of them share the same @0, @1 values.
			using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + mTmpDBFullPath + ";Version=3;"))
			using (SQLiteCommand command = new SQLiteCommand(sql, conn))
			{
				conn.Open();
				for (int i = 0; i < values.Length; i++)
				{
					// For example, values (x, y) bind @0 = x and @1 = y.
					command.Parameters.AddWithValue("@" + i, values[i]);
				}
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// カテゴリ一覧を読み直し、名前で選択し直す
		/// </summary>
		private void refreshCategories(string selectName)
		{
			// Setting SelectedItem after ItemsSource selects nothing when the name is null or not
			// in the list; the change raises listBox_categories_SelectionChanged, which reloads
			// the items.
			listBox_categories.ItemsSource = DBUtil.getPlainCategoryNameList(mTmpDBFullPath);
			listBox_categories.SelectedItem = selectName;
		}

		/// <summary>
		/// 選択中のカテゴリの項目一覧を読み直し、タイトルで選択し直す。選択を一度外すので、同じタイトルでも詳細は読み直される
		/// </summary>
		private void refreshItems(string selectTitle)
		{
			listBox_items.SelectedItem = null;
			string category = listBox_categories.SelectedItem as string;
			// Titles are read encrypted from the item order table for the selected category and
			// decrypted for display; with no category the list is cleared.
			listBox_items.ItemsSource = category == null ? null
				: DBUtil.getBase64TitleList_in_itemOrderTable(mTmpDBFullPath, encryptCategory(category))
					.Select(AES256Cipher.decryptString).ToList();
			listBox_items.SelectedItem = selectTitle;
		}

		private void listBox_categories_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			refreshItems(null);
		}

		/// <summary>
		/// 選択した項目のnew_tableの行を詳細に表示する
		/// </summary>
		private void listBox_items_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			string title = listBox_items.SelectedItem as string;
			// The detail panel is hidden whenever no item is selected.
			DockPanel_DetailsView.Visibility = title == null ? Visibility.Hidden : Visibility.Visible;
			if (title == null)
			{
				return;
			}

			using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + mTmpDBFullPath + ";Version=3;"))
			using (SQLiteCommand command = new SQLiteCommand("SELECT * FROM new_table WHERE Title=@Title AND Categoryflag='Item'", conn))
			{
				conn.Open();
				// The title is encrypted so that it matches the stored value; only rows with
				// Categoryflag 'Item' are read, and only the first match is used.
				command.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
				using (SQLiteDataReader reader = command.ExecuteReader())
				{
					if (!reader.Read())
					{
						return;
					}
					// For the kind "Id" this reads the columns IdTitle, Id2Title, Id3Title, Id,
					// Id2, Id3 and the count column DBUtil.ID_NUM.
					mIdRows = readItemRows(reader, "Id", DBUtil.ID_NUM);
					mPassRows = readItemRows(reader, "Pass", DBUtil.PW_NUM);
					mUrlRows = readItemRows(reader, "Url", DBUtil.URL_NUM);
					// The first ID and password carry the user's cipher outside AES256Cipher.
					mIdRows.Values[0] = decryptTwoLayers(Util.getStringFromObject(reader[DBUtil.ID]));
					mPassRows.Values[0] = decryptTwoLayers(Util.getStringFromObject(reader[DBUtil.PW]));
					// Remarks carry only the AES256Cipher layer.
					mRemarks = AES256Cipher.decryptString(Util.getStringFromObject(reader[DBUtil.REMARKS]));
				}
			}

			textBox_title.Text = title;
			// Only three of the five rows per kind have controls here; rows 4 and 5 are kept in
			// the ItemRows for the edit dialog.
			showRows(mIdRows, new[] { label_userId1, label_userId2, label_userId3 },
				new[] { textBox_userId, textBox_userId2, textBox_userId3 },
				new[] { stack_grid_userId1, stack_grid_userId2, stack_grid_userId3 });
			showRows(mPassRows, new[] { label_password1, label_password2, label_password3 },
				new[] { textBox_password, textBox_password2, textBox_password3 },
				new[] { stack_grid_password1, stack_grid_password2, stack_grid_password3 });
			showRows(mUrlRows, new[] { label_url1, label_url2, label_url3 },
				new[] { textBox_url, textBox_url2, textBox_url3 },
				new[] { stack_grid_url1, stack_grid_url2, stack_grid_url3 });
			// The password boxes mirror the password text boxes; the view-password check box
			// switches which of the two is visible.
			MyPasswordBox.Password = mPassRows.Values[0];
			MyPasswordBox2.Password = mPassRows.Values[1];
			MyPasswordBox3.Password = mPassRows.Values[2];
			textBox_remarks.Text = mRemarks;
		}

		/// <summary>
		/// Rows 1 and 2 of a kind stand in their own columns; the third column holds rows 3, 4 and
		/// 5 joined by Const.KUGIRI, with Const.NOT_SHOW for a row not shown.
		/// </summary>
		private static ItemRows readItemRows(SQLiteDataReader reader, string kind, string numColumn)
		{
			ItemRows rows = new ItemRows();
			rows.Labels = splitRows(reader, kind + "Title", kind + "2Title", kind + "3Title");
			rows.Values = splitRows(reader, kind, kind + "2", kind + "3");
			// The count column is read as text and parsed as an int.
			rows.Num = int.Parse(StringUtil.checkStringIsNumOrNot(reader[numColumn].ToString()));
			return rows;
		}

		private static string[] splitRows(SQLiteDataReader reader, string column1, string column2, string column3)
		{
			// Example: column1 = a, column2 = b, and column3 = c, KUGIRI, d give [a, b, c, d,
			// NOT_SHOW]. The padding guarantees indexes 0 to 4 exist. If column3 holds more than
			// three parts the array is longer, but only the first five are read.
			List<string> parts = new List<string> { Util.getStringFromObject(reader[column1]), Util.getStringFromObject(reader[column2]) };
			parts.AddRange(Util.getStringFromObject(reader[column3]).Split(new[] { Const.KUGIRI }, StringSplitOptions.None));
			while (parts.Count < 5)
			{
				parts.Add(Const.NOT_SHOW);
			}
			// Entries marked NOT_SHOW, and entries that fail to decrypt, become empty strings.
			return parts.Select(part => part == Const.NOT_SHOW ? "" : AES256Cipher.decryptString(part) ?? "").ToArray();
		}

		/// <summary>
		/// AES256Cipherだけで復号できなければ、先にユーザーのパスワードの暗号を外す
		/// </summary>
		private string decryptTwoLayers(string value)
		{
			// A null result from AES256Cipher is taken to mean the user's layer is still on. That
			// layer is removed first, and AES256Cipher is then tried again; if this also fails,
			// the result is an empty string.
			if (AES256Cipher.decryptString(value) == null)
			{
				value = mAes256cipher.decryptString(value);
			}
			return AES256Cipher.decryptString(value) ?? "";
		}

		private static void showRows(ItemRows rows, Label[] labels, TextBox[] textBoxes, Grid[] grids)
		{
			// Grid i is shown when i < Num; for example, Num = 2 shows rows 1 and 2 and collapses
			// row 3.
			for (int i = 0; i < labels.Length; i++)
			{
				labels[i].Content = rows.Labels[i];
				textBoxes[i].Text = rows.Values[i];
				grids[i].Visibility = i < rows.Num ? Visibility.Visible : Visibility.Collapsed;
			}
		}

		/// <summary>
		/// 項目の追加
		/// </summary>
		private void button1_Click(object sender, RoutedEventArgs e)
		{
			// With no category selected, the new item goes to the Unclassified category.
			string category = listBox_categories.SelectedItem as string ?? Properties.Resources.Unclassified;
			NewItemInfoInput win = new NewItemInfoInput(mTmpDBFullPath, category, mAes256cipher, mIsUpperV4);
			win.Owner = this;
			if (win.ShowDialog() == true)
			{
				// The new title is reselected only when the dialog's
				// Flag_orgSelectedCategoryStillSelected is true; otherwise nothing is selected.
				refreshItems(win.Flag_orgSelectedCategoryStillSelected ? win.textBox_title.Text : null);
			}
		}

		/// <summary>
		/// 項目の編集
		/// </summary>
		private void button3_Click(object sender, RoutedEventArgs e)
		{
			string title = listBox_items.SelectedItem as string;
			if (title == null)
			{
				return;
			}
			// Row 1 of each kind is always passed as shown, and row n is flagged when Num >= n;
			// Num = 3 turns on rows 2 and 3 and leaves rows 4 and 5 off. The dialog also gets
			// every category this title belongs to.
			NewItemInfoInput win = new NewItemInfoInput(mTmpDBFullPath, title,
				mIdRows.Labels[0], mIdRows.Values[0],
				mIdRows.Labels[1], mIdRows.Values[1], mIdRows.Num >= 2,
				mIdRows.Labels[2], mIdRows.Values[2], mIdRows.Num >= 3,
				mIdRows.Labels[3], mIdRows.Values[3], mIdRows.Num >= 4,
				mIdRows.Labels[4], mIdRows.Values[4], mIdRows.Num >= 5,
				mPassRows.Labels[0], mPassRows.Values[0],
				mPassRows.Labels[1], mPassRows.Values[1], mPassRows.Num >= 2,
				mPassRows.Labels[2], mPassRows.Values[2], mPassRows.Num >= 3,
				mPassRows.Labels[3], mPassRows.Values[3], mPassRows.Num >= 4,
				mPassRows.Labels[4], mPassRows.Values[4], mPassRows.Num >= 5,
				(string)listBox_categories.SelectedItem,
				DBUtil.getPlainCategories_itemOrderTable(mTmpDBFullPath, title),
				mUrlRows.Labels[0], mUrlRows.Values[0],
				mUrlRows.Labels[1], mUrlRows.Values[1], mUrlRows.Num >= 2,
				mUrlRows.Labels[2], mUrlRows.Values[2], mUrlRows.Num >= 3,
				mUrlRows.Labels[3], mUrlRows.Values[3], mUrlRows.Num >= 4,
				mUrlRows.Labels[4], mUrlRows.Values[4], mUrlRows.Num >= 5,
				mRemarks, mAes256cipher);
			win.Owner = this;
			if (win.ShowDialog() == true)
			{
				refreshItems(win.Flag_orgSelectedCategoryStillSelected ? win.textBox_title.Text : null);
			}
		}

		/// <summary>
		/// 項目の削除。複数のカテゴリにあれば選択中のカテゴリからだけ外す
		/// </summary>
		private void button2_Click(object sender, RoutedEventArgs e)
		{
			string title = listBox_items.SelectedItem as string;
			if (title == null || MessageBox.Show(title + Properties.Resources.MSG_WillBeDeleted, Properties.Resources.ApplicationName,
				MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
			{
				return;
			}
			string base64Title = AES256Cipher.encryptString(title);
			// An item in several categories loses only its link to the selected category.
			// Otherwise its new_table row and all its item order rows are deleted, with @0 used by
			// both statements.
			if (DBUtil.titleIsInMultiCategory(mTmpDBFullPath, title))
			{
				executeNonQuery("DELETE FROM " + DBUtil.TABLE_ITEM_ORDER + " WHERE Title=@0 AND Category=@1",
					base64Title, encryptCategory((string)listBox_categories.SelectedItem));
			}
			else
			{
				executeNonQuery("DELETE FROM new_table WHERE Title=@0 AND Categoryflag='Item'; "
					+ "DELETE FROM " + DBUtil.TABLE_ITEM_ORDER + " WHERE Title=@0", base64Title);
			}
			refreshItems(null);
		}

		/// <summary>
		/// 一覧の選択行をstepだけ動かした並びを返す。動かせなければnull
		/// </summary>
		private static List<string> moveSelected(ListBox listBox, int step)
		{
			int index = listBox.SelectedIndex;
			// Example: with four items, index 3 and step +1 give 4, which is beyond the end, so
			// the method returns null; with no selection the index is -1, so it also returns null.
			if (index < 0 || index + step < 0 || index + step >= listBox.Items.Count)
			{
				return null;
			}
			// The swap happens in a copy; the list box changes only when the caller writes the new
			// order and refreshes.
			List<string> names = listBox.Items.Cast<string>().ToList();
			names[index] = names[index + step];
			names[index + step] = (string)listBox.SelectedItem;
			return names;
		}

		/// <summary>
		/// 項目を並びの順にOrderId 1, 2, ...と振り直す
		/// </summary>
		private void moveItem(int step)
		{
			string title = listBox_items.SelectedItem as string;
			List<string> titles = moveSelected(listBox_items, step);
			if (titles == null)
			{
				return;
			}
			string base64Category = encryptCategory((string)listBox_categories.SelectedItem);
			// Every title in the category is renumbered, not just the two swapped. For example,
			// [A, B, C] with B moved up becomes [B, A, C], with OrderId B = 1, A = 2, C = 3.
			for (int i = 0; i < titles.Count; i++)
			{
				executeNonQuery("UPDATE " + DBUtil.TABLE_ITEM_ORDER + " SET " + DBUtil.ORDER_ID + "=@0 WHERE Title=@1 AND Category=@2",
					i + 1, AES256Cipher.encryptString(titles[i]), base64Category);
			}
			// The moved title is reselected by name, so it stays selected at its new position.
			refreshItems(title);
		}

		private void button_itemUp_Click(object sender, RoutedEventArgs e)
		{
			moveItem(-1);
		}

		private void button_itemDown_Click(object sender, RoutedEventArgs e)
		{
			moveItem(1);
		}

		/// <summary>
		/// カテゴリの追加。IdNumは最後の後ろ
		/// </summary>
		private void button4_Click(object sender, RoutedEventArgs e)
		{
			NewCategoryNameInput win = new NewCategoryNameInput(mTmpDBFullPath);
			win.Owner = this;
			if (win.ShowDialog() == true)
			{
				string name = win.textBox_categoryName.Text;
				// The order value is the current count plus one; for example, four categories give
				// the new one 5.
				executeNonQuery("INSERT INTO new_table (Title, Categoryflag, IdNum) VALUES (@0, @1, @2)",
					encryptCategory(name), DBUtil.CATEGORY_FLAG_CATEGORY, DBUtil.getCategoryCount(mTmpDBFullPath) + 1);
				refreshCategories(name);
			}
		}

		/// <summary>
		/// 選択中のカテゴリ名。未選択ならnull、Unclassifiedならmessageを表示してnull
		/// </summary>
		private string getSelectedCategoryExceptUnclassified(string message)
		{
			string name = listBox_categories.SelectedItem as string;
			if (name == Properties.Resources.Unclassified)
			{
				MessageBox.Show(message);
				return null;
			}
			return name;
		}

		/// <summary>
		/// カテゴリ名の変更。カテゴリの行、項目のCategory、item_order_tableのすべてを変える
		/// </summary>
		private void button5_Click(object sender, RoutedEventArgs e)
		{
			string name = getSelectedCategoryExceptUnclassified(Properties.Resources.MSG_NotEditUnclassified);
			if (name == null)
			{
				return;
			}
			NewCategoryNameInput win = new NewCategoryNameInput(mTmpDBFullPath, name);
			win.Owner = this;
			if (win.ShowDialog() == true)
			{
				string newName = win.textBox_categoryName.Text;
				// @0 is the old encrypted name and @1 the new one. NewCategoryNameInput has
				// already rejected an empty name or one that exists.
				executeNonQuery("UPDATE new_table SET Title=@1 WHERE Title=@0 AND Categoryflag='Category'; "
					+ "UPDATE new_table SET Category=@1 WHERE Category=@0; "
					+ "UPDATE " + DBUtil.TABLE_ITEM_ORDER + " SET Category=@1 WHERE Category=@0",
					encryptCategory(name), encryptCategory(newName));
				refreshCategories(newName);
			}
		}

		/// <summary>
		/// カテゴリの削除。項目はUnclassifiedへ移す
		/// </summary>
		private void button6_Click(object sender, RoutedEventArgs e)
		{
			string name = getSelectedCategoryExceptUnclassified(Properties.Resources.MSG_NotDeleteUnclassified);
			if (name == null)
			{
				return;
			}
			if (MessageBox.Show(name + Properties.Resources.MSG_WillBeDeleted, Properties.Resources.ApplicationName,
				MessageBoxButton.YesNo, MessageBoxImage.Question) != MessageBoxResult.Yes)
			{
				return;
			}
			// Items are moved to Unclassified before the category row is removed.
			DBUtil.moveCategoryToUnclassifiedForDeleteCategory(mTmpDBFullPath, name);
			DBUtil.deletePlainCategoryFromNewTable(mTmpDBFullPath, name);
			refreshCategories(null);
		}

		/// <summary>
		/// カテゴリを並びの順にIdNum 1, 2, ...と振り直す
		/// </summary>
		private void moveCategory(int step)
		{
			string name = listBox_categories.SelectedItem as string;
			List<string> names = moveSelected(listBox_categories, step);
			if (names == null)
			{
				return;
			}
			// Renumbers every category in the new list order, as moveItem does for items.
			for (int i = 0; i < names.Count; i++)
			{
				executeNonQuery("UPDATE new_table SET " + DBUtil.CATEGORY_ORDER_ID + "=@0 WHERE Title=@1 AND Categoryflag='Category'",
					i + 1, encryptCategory(names[i]));
			}
			refreshCategories(name);
		}

		private void button_categoryUp_Click(object sender, RoutedEventArgs e)
		{
			moveCategory(-1);
		}

		private void button_categoryDown_Click(object sender, RoutedEventArgs e)
		{
			moveCategory(1);
		}

		/// <summary>
		/// コピーボタン。Tagのテキストボックスの内容をコピーする
		/// </summary>
		private void button_copy_Click(object sender, RoutedEventArgs e)
		{
			// Each copy button's Tag must be the TextBox it copies from; any other Tag makes the
			// cast throw.
			Util.copyText(((TextBox)((Button)sender).Tag).Text);
		}

		/// <summary>
		/// 開くボタン。TagのテキストボックスのURLをブラウザで開く。空なら何もしない
		/// </summary>
		private void button_open_url_Click(object sender, RoutedEventArgs e)
		{
			string url = ((TextBox)((Button)sender).Tag).Text;
			if (url != "")
			{
				// The URL text is passed to Process.Start unchanged.
				Process.Start(url);
			}
		}

		private void checkBox_viewPassword_Checked(object sender, RoutedEventArgs e)
		{
			// Each of the three pairs swaps together: the masked box is collapsed and the text box
			// is shown.
			MyPasswordBox.Visibility = Visibility.Collapsed;
			textBox_password.Visibility = Visibility.Visible;
			MyPasswordBox2.Visibility = Visibility.Collapsed;
			textBox_password2.Visibility = Visibility.Visible;
			MyPasswordBox3.Visibility = Visibility.Collapsed;
			textBox_password3.Visibility = Visibility.Visible;
		}

		private void checkBox_viewPassword_Unchecked(object sender, RoutedEventArgs e)
		{
			MyPasswordBox.Visibility = Visibility.Visible;
			textBox_password.Visibility = Visibility.Collapsed;
			MyPasswordBox2.Visibility = Visibility.Visible;
			textBox_password2.Visibility = Visibility.Collapsed;
			MyPasswordBox3.Visibility = Visibility.Visible;
			textBox_password3.Visibility = Visibility.Collapsed;
		}


		/// <summary>
		/// 上書き
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MenuItem_Migration(object sender, RoutedEventArgs e)
		{
			// Writes the working data back into the opened file, then reopens that file. If it
			// reads as JSON, MainJsonVersion opens and this window closes; otherwise this window
			// stays open.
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

		/// <summary>
		/// Set in the constructor; every write-back and reopen uses this path.
		/// </summary>
		private string mFileFullPath = "";

		/// <summary>
		/// check json or sqlite
		/// </summary>
		/// <param name="fileFullPath"></param>
		/// <returns></returns>
		private void checkJsonOrSqliteAndOpenFile(string fileFullPath)
		{
			// Only a file whose first line starts with JSON_PREFIX is opened. An empty file or any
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
			// The new window is shown before this one closes.
			newWin.Show();
			Close();
		}
	}
}
