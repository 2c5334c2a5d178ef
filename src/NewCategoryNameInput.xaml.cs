/*
 * A dialog that asks for a category name, either empty for a new category or filled with the
 * current name for a rename. It first reads every category row of new_table, decrypts each title
 * and strips the "+[category]" suffix, so names are compared in plain text. OK refuses an empty
 * name or one already in that list. Otherwise it sets DialogResult, and the caller reads
 * textBox_categoryName.Text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Data.SQLite;

namespace CalraDex
{
	/// <summary>
	/// NewCategoryNameInput.xaml の相互作用ロジック
	/// </summary>
	public partial class NewCategoryNameInput : Window
	{
		private string mDbPath;
		private List<string> mCategoriesList;

		/// <summary>
		/// インスタンス化
		/// </summary>
		/// <param name="dbPath"></param>
		public NewCategoryNameInput(string dbPath)
		{
			InitializeComponent();
			initialize(dbPath);
		}

		/// <summary>
		/// インスタンス化
		/// </summary>
		/// <param name="dbPath"></param>
		public NewCategoryNameInput(string dbPath, string orgName)
		{
			InitializeComponent();
			// The old name is also in mCategoriesList, so confirming a rename without changing the
			// name is refused as a duplicate.
			textBox_categoryName.Text = orgName;
			initialize(dbPath);
		}

		/// <summary>
		/// initialize
		/// </summary>
		/// <param name="dbPath"></param>
		private void initialize(string dbPath) {
			mDbPath = dbPath;

			mCategoriesList = new List<string>();
			this.getAndSetCategoryTitle();

			textBox_categoryName.Focus();
		}

		/// <summary>
		/// カテゴリ表示・設定
		/// </summary>
		/// <returns></returns>
		private void getAndSetCategoryTitle()
		{
			string connectionString = @"Data Source=" + mDbPath + ";Version=3;";
			using (SQLiteConnection connection = new SQLiteConnection(connectionString))
			using (SQLiteCommand command = connection.CreateCommand())
			{
				connection.Open();
				command.CommandText = "SELECT Title FROM new_table WHERE Categoryflag='Category'";

				using (SQLiteDataReader reader = command.ExecuteReader())
				{
					string title;
					while (reader.Read())
					{
						string dec;

						title = (string)reader[0];
						dec = AES256Cipher.decryptString(title);
						// Removes the suffix that the main window adds before encrypting a
						// category name.
						dec = dec.Replace("+[category]", "");

						mCategoriesList.Add(dec);
					}
				}
				connection.Close();
			}
		}

		/// <summary>
		/// ok button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_OK_Click(object sender, RoutedEventArgs e)
		{
			if(null == textBox_categoryName.Text || textBox_categoryName.Text.Length < 1){
				MessageBox.Show("タイトルの入力は必須です。", Properties.Resources.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			// The match is exact and case-sensitive.
			if (mCategoriesList.IndexOf(textBox_categoryName.Text) >= 0 )
			{
				MessageBox.Show("既に同じ名称が存在します。", Properties.Resources.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Warning);
				return;
			}

			// Setting DialogResult closes the dialog, and ShowDialog returns true to the caller.
			this.DialogResult = true;
		}

		/// <summary>
		/// cancel button
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void button_Cancel_Click(object sender, RoutedEventArgs e)
		{
			this.DialogResult = false;
		}
	}
}
