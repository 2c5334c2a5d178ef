/*
 * Dialog for adding or editing one entry made of a title, user ID, password, URL and remarks.
 * Either constructor first loads into mItemsList the decrypted titles of every title_table row
 * whose Categoryflag is '0'. The second constructor also fills the fields and records the starting
 * title, which switches the OK path from insert to update. OK checks that the title is non-empty
 * and not already taken, then calls setDB or updateDB. Each of these writes passmgr_table and then
 * title_table over a single connection, after which OK sets DialogResult.
 */
using System.Collections.Generic;
using System.Data.SQLite;
using System.Windows;

namespace CalraDex {
  /// <summary>
  /// ItemInfoInputForFreeVersion.xaml の相互作用ロジック
  /// </summary>
  public partial class ItemInfoInputForFreeVersion : Window {
    /// <summary>
    /// SQLite file path; each database method builds its own connection string from it and opens a
    /// fresh connection.
    /// </summary>
    private string mDbPath = "";
    /// <summary>
    /// Decrypted titles loaded at construction; button_OK_Click uses them only for the
    /// duplicate-title check.
    /// </summary>
    private List<string> mItemsList;
    /// <summary>
    /// False when the adding constructor was used and true for the editing one; it chooses between
    /// the duplicate rule and setDB or updateDB.
    /// </summary>
    private bool mEditFlag;
    /// <summary>
    /// Title as it was when editing began; updateDB finds the rows by its encrypted form, and the
    /// duplicate check lets the entry keep it.
    /// </summary>
    private string mOrgTitle = "";
    /// <summary>
    /// Second cipher, applied on top of AES256Cipher to the user ID and password only.
    /// </summary>
    AES256CipherWithArg mAes256cipher;

    public ItemInfoInputForFreeVersion(string dbPath, AES256CipherWithArg aes256cipher) {
      InitializeComponent();
      mDbPath = dbPath;
      mItemsList = new List<string>();
      mEditFlag = false;
      mAes256cipher = aes256cipher;
      getAndSetItemsTitle();
      textBox_title.Focus();
    }

    /// <summary>
    /// The password is written into both the PasswordBox and the plain TextBox, so either view
    /// starts with the same value.
    /// </summary>
    public ItemInfoInputForFreeVersion(string dbPath, string title, string userId, string pass, string url, string remarks, AES256CipherWithArg aes256cipher) {
      InitializeComponent();
      mDbPath = dbPath;
      mItemsList = new List<string>();
      mEditFlag = true;
      mAes256cipher = aes256cipher;
      getAndSetItemsTitle();

      textBox_title.Text = title;
      textBox_userId.Text = userId;
      MyPasswordBox.Password = pass;
      textBox_password.Text = pass;
      textBox_url.Text = url;
      textBox_remarks.Text = remarks;
      mOrgTitle = title;
      textBox_title.Focus();
    }

    /// <summary>
    /// Only rows with Categoryflag '0' are read, so titles stored under other flags never count as
    /// duplicates.
    /// </summary>
    private void getAndSetItemsTitle() {
      string sqlDbPath =
        "Data Source="
        + mDbPath
        + ";Version=3;";
      using (SQLiteConnection sqlConnection = new SQLiteConnection(sqlDbPath)) {
        using (SQLiteCommand sqlCommand = sqlConnection.CreateCommand()) {
          sqlConnection.Open();

          sqlCommand.CommandText = "SELECT Title FROM title_table WHERE Categoryflag='0'";
          using (SQLiteDataReader reader = sqlCommand.ExecuteReader()) {
            while (reader.Read()) {
              string encryptedVal = (string)reader[0];
              string val = AES256Cipher.decryptString(encryptedVal);
              mItemsList.Add(val);
            }
          }
          sqlConnection.Close();
        }
      }
    }

    /// <summary>
    /// Switching views copies the password into the control that is shown, so both stay in step.
    /// </summary>
    private void checkBox_viewPassword_Checked(object sender, RoutedEventArgs e) {
      textBox_password.Text = MyPasswordBox.Password;
      MyPasswordBox.Visibility = Visibility.Collapsed;
      textBox_password.Visibility = Visibility.Visible;
      textBox_password.Focus();
    }

    /// <summary>
    /// Copies the visible text back into the PasswordBox, so edits made in plain view survive
    /// hiding the password.
    /// </summary>
    private void checkBox_viewPassword_Unchecked(object sender, RoutedEventArgs e) {
      MyPasswordBox.Password = textBox_password.Text;
      MyPasswordBox.Visibility = Visibility.Visible;
      textBox_password.Visibility = Visibility.Collapsed;
      MyPasswordBox.Focus();
    }

    /// <summary>
    /// Each check stops at its first failure with a warning and leaves the dialog open. IndexOf is
    /// an exact, case-sensitive match, so "Mail" and "mail" can coexist.
    /// </summary>
    private void button_OK_Click(object sender, RoutedEventArgs e) {
      if ((textBox_title.Text == null) || (textBox_title.Text.Length < 1)) {
        MessageBox.Show("タイトルの入力は必須です。", CalraDex.Properties.Resources.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Warning);
        return;
      }
      if (mEditFlag == false) {
        if (mItemsList.IndexOf(textBox_title.Text) >= 0) {
          MessageBox.Show("既に同じ名称が存在します。", CalraDex.Properties.Resources.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Warning);
          return;
        }
      } else {
        // In edit mode the entry may keep its own title: when editing "Mail", saving "Mail"
        // passes, but renaming it to another existing title is rejected.
        if ((mItemsList.IndexOf(textBox_title.Text) >= 0) && (textBox_title.Text.Equals(mOrgTitle) == false)) {
          MessageBox.Show("既に同じ名称が存在します。", CalraDex.Properties.Resources.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Warning);
          return;
        }
      }
      if (mEditFlag == false) {
        setDB();
      } else {
        updateDB();
      }
      // When the dialog was opened with ShowDialog, this closes it and makes ShowDialog return
      // true.
      DialogResult = true;
    }

    private void button_Cancel_Click(object sender, RoutedEventArgs e) {
      DialogResult = false;
    }

    /// <summary>
    /// Adds one row to passmgr_table and a matching row to title_table. The password is read from
    /// the password control that is shown.
    /// </summary>
    private void setDB() {
      string title = textBox_title.Text;
      string userId = textBox_userId.Text;
      // When the box is checked, the plain TextBox is the visible control and holds the latest
      // edits.
      string passwd = checkBox_viewPassword.IsChecked == true ? textBox_password.Text : MyPasswordBox.Password;
      string url = textBox_url.Text;
      string remarks = textBox_remarks.Text;

      string sqlDbPath =
        "Data Source="
        + mDbPath
        + ";Version=3;";
      using (SQLiteConnection sqlConnection = new SQLiteConnection(sqlDbPath)) {
        using (SQLiteCommand sqlCommand = sqlConnection.CreateCommand()) {
          sqlConnection.Open();

          sqlCommand.CommandText =
            "INSERT INTO passmgr_table (Title, Id, Pass, Url, Remarks) VALUES (@Title, @Id, @Pass, @Url, @Remarks)";
          sqlCommand.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
          // User ID and password are encrypted twice, first with AES256Cipher and then with
          // mAes256cipher; the other columns get only the first layer.
          sqlCommand.Parameters.AddWithValue("@Id", mAes256cipher.encryptString(AES256Cipher.encryptString(userId)));
          sqlCommand.Parameters.AddWithValue("@Pass", mAes256cipher.encryptString(AES256Cipher.encryptString(passwd)));
          sqlCommand.Parameters.AddWithValue("@Url", AES256Cipher.encryptString(url));
          sqlCommand.Parameters.AddWithValue("@Remarks", AES256Cipher.encryptString(remarks));
          sqlCommand.ExecuteNonQuery();
          // Clearing the parameters lets the same command object run the second statement without
          // carrying over the old values.
          sqlCommand.Parameters.Clear();

          // Categoryflag 0 is what getAndSetItemsTitle filters on, so the new title takes part in
          // later duplicate checks.
          sqlCommand.CommandText =
            "INSERT INTO title_table (Title, Category, Categoryflag, NewOld) VALUES("
            + "@Title, "
            + "@Category, "
            + "0, "
            + "'old')";
          sqlCommand.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
          sqlCommand.Parameters.AddWithValue("@Category", AES256Cipher.encryptString(CalraDex.Properties.Resources.Unclassified + "+[category]"));
          sqlCommand.ExecuteNonQuery();

          sqlConnection.Close();
        }
      }
    }

    /// <summary>
    /// Rewrites every passmgr_table row and every flag-0 title_table row whose stored Title equals
    /// the encrypted mOrgTitle. A row is matched only if AES256Cipher.encryptString returns the
    /// same text for the same input. The two statements run separately, so if the second one
    /// throws, the first stays applied.
    /// </summary>
    private void updateDB() {
      string title = textBox_title.Text;
      string userId = textBox_userId.Text;
      string passwd = checkBox_viewPassword.IsChecked == true ? textBox_password.Text : MyPasswordBox.Password;
      string url = textBox_url.Text;
      string remarks = textBox_remarks.Text;

      string sqlDbPath =
        "Data Source="
        + mDbPath
        + ";Version=3;";
      using (SQLiteConnection sqlConnection = new SQLiteConnection(sqlDbPath)) {
        using (SQLiteCommand sqlCommand = sqlConnection.CreateCommand()) {
          sqlConnection.Open();

          sqlCommand.CommandText =
            "UPDATE passmgr_table"
            + " SET "
            + "Title=@Title, "
            + "Id=@Id, "
            + "Pass=@Pass, "
            + "Url=@Url, "
            + "Remarks=@Remarks"
            + " WHERE "
            + "Title=@OrgTitle";
          sqlCommand.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
          sqlCommand.Parameters.AddWithValue("@Id", mAes256cipher.encryptString(AES256Cipher.encryptString(userId)));
          sqlCommand.Parameters.AddWithValue("@Pass", mAes256cipher.encryptString(AES256Cipher.encryptString(passwd)));
          sqlCommand.Parameters.AddWithValue("@Url", AES256Cipher.encryptString(url));
          sqlCommand.Parameters.AddWithValue("@Remarks", AES256Cipher.encryptString(remarks));
          sqlCommand.Parameters.AddWithValue("@OrgTitle", AES256Cipher.encryptString(mOrgTitle));
          sqlCommand.ExecuteNonQuery();
          sqlCommand.Parameters.Clear();

          sqlCommand.CommandText =
            "UPDATE title_table"
            + " SET "
            + "Title=@Title, "
            + "Category=@Category"
            + " WHERE "
            + "Categoryflag=0"
            + " AND "
            + "Title=@OrgTitle";
          sqlCommand.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
          // The category is reset to the unclassified value on every edit rather than kept from
          // the old row.
          sqlCommand.Parameters.AddWithValue("@Category", AES256Cipher.encryptString(CalraDex.Properties.Resources.Unclassified + "+[category]"));
          sqlCommand.Parameters.AddWithValue("@OrgTitle", AES256Cipher.encryptString(mOrgTitle));
          sqlCommand.ExecuteNonQuery();

          sqlConnection.Close();
        }
      }
    }

  }
}
