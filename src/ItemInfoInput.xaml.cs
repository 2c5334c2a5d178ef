/*
 * Builds a WPF dialog that creates or edits one password entry in a SQLite file and writes it back
 * encrypted. Each constructor fills the category list and the set of existing entry titles from
 * title_table, then sets row visibility, button states and window height, in that order. On OK,
 * the title is checked and empty labels are filled in, then setDB (new entry) or updateDB (edit)
 * writes passmgr_table and title_table; mIsUpperV4 decides whether only the five base columns or
 * also the extra ID, password and URL rows and their labels are stored. The user ID and password
 * rows can each grow to three by plus and minus buttons, and each password row can be filled by a
 * random generator driven by application settings.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Data.SQLite;
using System.Security.Cryptography;
using System.Text;

namespace CalraDex
{
    /// <summary>
    /// ItemInfoInput.xaml の相互作用ロジック
    /// </summary>
    public partial class ItemInfoInput : Window
    {
        /// <summary>
        /// Path of the SQLite file; every query in this class builds its own connection string from
        /// it, so it must be set before the category and title lists are loaded.
        /// </summary>
        private string mDbPath = "";
        /// <summary>
        /// Decrypted titles of all stored entries (rows with Categoryflag 0), loaded once at
        /// construction and used only by the OK handler's duplicate-title check; it is not
        /// refreshed while the dialog is open.
        /// </summary>
        private List<string> mItemsList;
        /// <summary>
        /// Title the entry had when an edit dialog opened; updateDB encrypts it to find the rows to
        /// change, so a renamed entry is still located by its old title. It stays empty for a new
        /// entry.
        /// </summary>
        private string mOrgTitle = "";
        /// <summary>
        /// False when the dialog registers a new entry, true when it edits one; it picks setDB or
        /// updateDB and changes how the duplicate-title check treats the current title.
        /// </summary>
        private bool mEditFlag;
        /// <summary>
        /// Pixels added to or taken from the window height for each optional row shown or hidden,
        /// so the window grows and shrinks with the layout.
        /// </summary>
        private int HEIGHT_STEP = 38;
        /// <summary>
        /// Second cipher, passed in by the caller; only the primary user ID and password get this
        /// outer layer on top of the static AES256Cipher encryption.
        /// </summary>
        private AES256CipherWithArg mAes256cipher;
        /// <summary>
        /// When true, saves also store the extra rows, their labels and the visible-row counts;
        /// when false, only Title, Id, Pass, Url and Remarks are written.
        /// </summary>
        private bool mIsUpperV4;

        /// <summary>
        /// 新規登録用
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="selectedCategory"></param>
        /// <param name="aes256cipher"></param>
        /// <param name="isUpperV4"></param>
        public ItemInfoInput(string dbPath, string selectedCategory, AES256CipherWithArg aes256cipher, bool isUpperV4)
        {
            // InitializeComponent must run first so that the named controls exist before any of
            // them are filled.
            InitializeComponent();
            this.mDbPath = dbPath;
            this.mItemsList = new List<string>();
            this.mEditFlag = false;
            this.mAes256cipher = aes256cipher;
            this.mIsUpperV4 = isUpperV4;
            //初期値
            this.getAndSetCategoryTitle();
            // Loads the existing titles so the OK handler can reject a new entry whose title is
            // already taken.
            this.getAndSetItemsTitle();
            // Runs after the combo box has been filled, so the preselected category can match one
            // of the names just loaded.
            this.comboBox_category.SelectedValue = selectedCategory;
            //ボタン押下の制御
            this.setEnableOrDisableButton();
            //動的に表示切り替えのため初期値を調整
            this.setDefaultHeight();
            //フォーカスを当てる
            this.textBox_title.Focus();
        }

        /// <summary>
        /// 編集用old
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="title"></param>
        /// <param name="userId"></param>
        /// <param name="pass"></param>
        /// <param name="category"></param>
        /// <param name="url"></param>
        /// <param name="remarks"></param>
        public ItemInfoInput(string dbPath, String title, String userId, String pass, String category, String url, String remarks, AES256CipherWithArg aes256cipher)
        {
            // In this constructor mIsUpperV4 is never assigned and keeps its default false, so
            // saving goes through the five-column branch of updateDB and the extra rows are
            // neither read nor written.
            InitializeComponent();
            this.mDbPath = dbPath;
            this.mItemsList = new List<string>();
            this.mEditFlag = true;
            this.mAes256cipher = aes256cipher;
            //初期値
            this.getAndSetCategoryTitle();
            this.getAndSetItemsTitle();
            this.textBox_title.Text = title;
            this.textBox_userId.Text = userId;
            // The password goes into both the hidden-text box and the plain-text box, so it is
            // correct whichever view the checkbox shows.
            this.MyPasswordBox.Password = pass;
            this.textBox_password.Text = pass;
            this.comboBox_category.SelectedValue = category;
            this.textBox_url.Text = url;
            this.textBox_remarks.Text = remarks;
            //ボタン押下の制御
            this.setEnableOrDisableButton();
            //動的に表示切り替えのため初期値を調整
            this.setDefaultHeight();
            // Kept after the fields are filled; updateDB matches rows by this original title, so
            // renaming the entry still updates the right rows.
            this.mOrgTitle = title;
            //フォーカスを当てる
            this.textBox_title.Focus();
        }

        /// <summary>
        /// 編集用
        /// </summary>
        /// <param name="dbPath"></param>
        /// <param name="title"></param>
        /// <param name="userIdLabel"></param>
        /// <param name="userId"></param>
        /// <param name="userIdLabel2"></param>
        /// <param name="userId2"></param>
        /// <param name="visible_grid_userId2"></param>
        /// <param name="userIdLabel3"></param>
        /// <param name="userId3"></param>
        /// <param name="visible_grid_userId3"></param>
        /// <param name="passLabel"></param>
        /// <param name="pass"></param>
        /// <param name="passLabel2"></param>
        /// <param name="pass2"></param>
        /// <param name="visible_grid_pass2"></param>
        /// <param name="passLabel3"></param>
        /// <param name="pass3"></param>
        /// <param name="visible_grid_pass3"></param>
        /// <param name="category"></param>
        /// <param name="urlLabel"></param>
        /// <param name="url"></param>
        /// <param name="urlLabel2"></param>
        /// <param name="url2"></param>
        /// <param name="visible_grid_url2"></param>
        /// <param name="urlLabel3"></param>
        /// <param name="url3"></param>
        /// <param name="visible_grid_url3"></param>
        /// <param name="remarks"></param>
        /// <param name="aes256cipher"></param>
        public ItemInfoInput(string dbPath, String title,
            String userIdLabel, String userId, String userIdLabel2, String userId2, bool visible_grid_userId2, String userIdLabel3, String userId3, bool visible_grid_userId3,
            String passLabel, String pass, String passLabel2, String pass2, bool visible_grid_pass2, String passLabel3, String pass3, bool visible_grid_pass3,
            String category,
            String urlLabel, String url, String urlLabel2, String url2, bool visible_grid_url2, String urlLabel3, String url3, bool visible_grid_url3,
            String remarks, AES256CipherWithArg aes256cipher)
        {
            // This constructor always sets mIsUpperV4 to true, so saving writes the extra rows,
            // their labels and the row counts as well.
            this.InitializeComponent();
            this.mIsUpperV4 = true;
            this.mDbPath = dbPath;
            this.mItemsList = new List<string>();
            this.mEditFlag = true;
            this.mAes256cipher = aes256cipher;
            //初期値
            this.getAndSetCategoryTitle();
            this.getAndSetItemsTitle();
            this.textBox_title.Text = title;
            //入力ラベルからコロンを削除
            this.label_input_userId.Text = modifyInputTitleString(userIdLabel);
            this.label_input_userId2.Text = modifyInputTitleString(userIdLabel2);
            this.label_input_userId3.Text = modifyInputTitleString(userIdLabel3);
            this.textBox_userId.Text = userId;
            this.textBox_userId2.Text = userId2;
            this.textBox_userId3.Text = userId3;
            //入力ラベルからコロンを削除
            this.label_input_password.Text = modifyInputTitleString(passLabel);
            this.label_input_password2.Text = modifyInputTitleString(passLabel2);
            this.label_input_password3.Text = modifyInputTitleString(passLabel3);
            this.MyPasswordBox.Password = pass;
            this.textBox_password.Text = pass;
            this.MyPasswordBox2.Password = pass2;
            this.textBox_password2.Text = pass2;
            this.MyPasswordBox3.Password = pass3;
            this.textBox_password3.Text = pass3;
            this.comboBox_category.SelectedValue = category;
            //入力ラベルからコロンを削除
            this.label_input_url.Text = modifyInputTitleString(urlLabel);
            this.label_input_url2.Text = modifyInputTitleString(urlLabel2);
            this.label_input_url3.Text = modifyInputTitleString(urlLabel3);
            this.textBox_url.Text = url;
            this.textBox_url2.Text = url2;
            this.textBox_url3.Text = url3;
            this.textBox_remarks.Text = remarks;

            // Row visibility must be set before setEnableOrDisableButton and setDefaultHeight,
            // because both count the visible rows to decide button states and the window height.
            if (visible_grid_userId2)
            {
                this.stack_grid_input_userId2.Visibility = Visibility.Visible;
            }
            else
            {
                this.stack_grid_input_userId2.Visibility = Visibility.Collapsed;
            }
            if (visible_grid_userId3)
            {
                this.stack_grid_input_userId3.Visibility = Visibility.Visible;
            }
            else
            {
                this.stack_grid_input_userId3.Visibility = Visibility.Collapsed;
            }
            if (visible_grid_pass2)
            {
                this.stack_grid_input_Password2.Visibility = Visibility.Visible;
            }
            else
            {
                this.stack_grid_input_Password2.Visibility = Visibility.Collapsed;
            }
            if (visible_grid_pass3)
            {
                this.stack_grid_input_Password3.Visibility = Visibility.Visible;
            }
            else
            {
                this.stack_grid_input_Password3.Visibility = Visibility.Collapsed;
            }
            if (visible_grid_url2)
            {
                this.stack_grid_input_Url2.Visibility = Visibility.Visible;
            }
            else
            {
                this.stack_grid_input_Url2.Visibility = Visibility.Collapsed;
            }
            if (visible_grid_url3)
            {
                this.stack_grid_input_Url3.Visibility = Visibility.Visible;
            }
            else
            {
                this.stack_grid_input_Url3.Visibility = Visibility.Collapsed;
            }
            //ボタン押下の制御
            this.setEnableOrDisableButton();
            //動的に表示切り替えのため初期値を調整
            this.setDefaultHeight();
            // Stored last; only updateDB reads it, to find the existing rows by their original
            // title.
            this.mOrgTitle = title;
            //フォーカスを当てる
            this.textBox_title.Focus();
        }

        /// <summary>
        /// カテゴリの入力コンボボックス表示項目を取得する
        /// </summary>
        private void getAndSetCategoryTitle()
        {
            // Each loader opens its own short-lived connection; the using blocks dispose the
            // connection and command even if a read or decryption throws.
            string connectionString = "Data Source=" + this.mDbPath + ";Version=3;";
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            using (SQLiteCommand command = connection.CreateCommand())
            {
                //DB接続
                connection.Open();
                // Rows with Categoryflag '1' are categories, and rows with '0' are entries; both
                // kinds share title_table and are told apart only by this flag.
                command.CommandText = "SELECT Title FROM title_table WHERE Categoryflag='1'";
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // SELECTのTitle列を指定
                        string title = (string)reader["Title"];
                        // The stored title is decrypted, then the "+[category]" marker that setDB
                        // and updateDB append to category names is removed, so the combo box shows
                        // the bare name.
                        string name = AES256Cipher.decryptString(title);
                        // For example, a decrypted value of "Work+[category]" becomes "Work"; a
                        // value without the marker is left unchanged.
                        name = name.Replace("+[category]", "");
                        //カテゴリに項目追加
                        this.comboBox_category.Items.Add(name);
                    }
                }
                //DB切断
                connection.Close();
            }
        }

        /// <summary>
        /// 登録済みアイテム情報を取得する
        /// </summary>
        private void getAndSetItemsTitle()
        {
            string connectionString = "Data Source=" + this.mDbPath + ";Version=3;";
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            using (SQLiteCommand command = connection.CreateCommand())
            {
                //DB接続
                connection.Open();
                // Entry titles are kept exactly as decrypted, with no marker removed, so the
                // duplicate check compares them character for character with the typed title.
                command.CommandText = "SELECT Title FROM title_table WHERE Categoryflag='0'";
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // SELECTのTitle列を指定
                        string title = (string)reader["Title"];
                        // A row whose Title is not a string fails the cast on the line above;
                        // nothing here catches that, so the exception leaves the constructor.
                        string name = AES256Cipher.decryptString(title);
                        this.mItemsList.Add(name);
                    }
                }
                //DB切断
                connection.Close();
            }
        }

        /// <summary>
        /// The PasswordBox and TextBox of each row share one grid cell. Switching views copies
        /// each password into the control that is shown, so both stay in step.
        /// </summary>
        private void checkBox_viewPassword_Checked(object sender, RoutedEventArgs e)
        {
            textBox_password.Text = MyPasswordBox.Password;
            textBox_password2.Text = MyPasswordBox2.Password;
            textBox_password3.Text = MyPasswordBox3.Password;
            MyPasswordBox.Visibility = Visibility.Collapsed;
            textBox_password.Visibility = Visibility.Visible;
            MyPasswordBox2.Visibility = Visibility.Collapsed;
            textBox_password2.Visibility = Visibility.Visible;
            MyPasswordBox3.Visibility = Visibility.Collapsed;
            textBox_password3.Visibility = Visibility.Visible;
            // Focus moves to the first visible password control, since the box that had focus has
            // just been collapsed.
            textBox_password.Focus();
        }

        /// <summary>
        /// Reverse of the Checked handler: text typed in the plain boxes is copied back into the
        /// password boxes before they are shown, so no edits made while visible are lost.
        /// </summary>
        private void checkBox_viewPassword_Unchecked(object sender, RoutedEventArgs e)
        {
            MyPasswordBox.Password = textBox_password.Text;
            MyPasswordBox2.Password = textBox_password2.Text;
            MyPasswordBox3.Password = textBox_password3.Text;
            MyPasswordBox.Visibility = Visibility.Visible;
            textBox_password.Visibility = Visibility.Collapsed;
            MyPasswordBox2.Visibility = Visibility.Visible;
            textBox_password2.Visibility = Visibility.Collapsed;
            MyPasswordBox3.Visibility = Visibility.Visible;
            textBox_password3.Visibility = Visibility.Collapsed;
            MyPasswordBox.Focus();
        }

        /// <summary>
        /// 登録ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_OK_Click(object sender, RoutedEventArgs e)
        {
            //タイトルはREQUIREDとする
            if (textBox_title.Text == null || textBox_title.Text.Length < 1)
            {
                // An empty title stops the save before any database work; the dialog stays open
                // with everything the user typed.
                MessageBox.Show("タイトルの入力は必須です。", Properties.Resources.ApplicationName,
                        MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            else if (!this.mEditFlag)
            {
                //登録時にタイトル重複チェック
                if (mItemsList.IndexOf(textBox_title.Text) >= 0)
                {
                    // List.IndexOf compares by exact, case-sensitive string equality, so "Mail"
                    // and "mail" count as different titles.
                    MessageBox.Show("既に同じ名称が存在します。", Properties.Resources.ApplicationName,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else
            {
                //登録時にタイトル重複チェック（既にタイトルが存在し、タイトルがオリジナルではない場合エラー）
                if (mItemsList.IndexOf(textBox_title.Text) >= 0 &&
                    !textBox_title.Text.Equals(mOrgTitle))
                {
                    // When editing, a title found in the list is allowed only if it is the entry's
                    // own original title; a title that belongs to another entry is rejected.
                    MessageBox.Show("既に同じ名称が存在します。", Properties.Resources.ApplicationName,
                    MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            // Each empty label is replaced by its resource default before saving, so no label
            // column is written with an empty name.
            if (this.label_input_userId.Text.Length < 1)
            {
                this.label_input_userId.Text = Properties.Resources.Default_UserId;
            }
            if (this.label_input_userId2.Text.Length < 1)
            {
                this.label_input_userId2.Text = Properties.Resources.Default_UserId2;
            }
            if (this.label_input_userId3.Text.Length < 1)
            {
                this.label_input_userId3.Text = Properties.Resources.Default_UserId3;
            }
            if (this.label_input_password.Text.Length < 1)
            {
                this.label_input_password.Text = Properties.Resources.Default_Password;
            }
            if (this.label_input_password2.Text.Length < 1)
            {
                this.label_input_password2.Text = Properties.Resources.Default_Password2;
            }
            if (this.label_input_password3.Text.Length < 1)
            {
                this.label_input_password3.Text = Properties.Resources.Default_Password3;
            }
            if (this.label_input_url.Text.Length < 1)
            {
                this.label_input_url.Text = Properties.Resources.Default_Url;
            }
            if (this.label_input_url2.Text.Length < 1)
            {
                this.label_input_url2.Text = Properties.Resources.Default_Url2;
            }
            if (this.label_input_url3.Text.Length < 1)
            {
                this.label_input_url3.Text = Properties.Resources.Default_Url3;
            }
            //DB更新処理
            bool saved;
            // Which save runs depends only on the constructor used: the new-entry constructor
            // leads to setDB, and both edit constructors lead to updateDB.
            if (!this.mEditFlag)
            {
                saved = setDB();
            }
            else
            {
                saved = updateDB();
            }
            // A failed write has been shown already; the dialog stays open with what was typed.
            if (!saved)
            {
                return;
            }
            // Labels are reset to their defaults and the extra fields cleared only after a
            // successful save; a failed save returns above and keeps the input.
            initializeText();
            // Setting DialogResult to true closes a window opened with ShowDialog and hands true
            // back to the caller.
            this.DialogResult = true;
        }

        /// <summary>
        /// 入力項目を初期化する
        /// </summary>
        private void initializeText()
        {
            // The try covers only control resets; any exception is shown in a message box and not
            // rethrown, so the OK handler still goes on to set DialogResult.
            try
            {
                this.label_input_userId.Text = Properties.Resources.Default_UserId;
                this.label_input_userId2.Text = Properties.Resources.Default_UserId2;
                this.label_input_userId3.Text = Properties.Resources.Default_UserId3;
                this.label_input_password.Text = Properties.Resources.Default_Password;
                this.label_input_password2.Text = Properties.Resources.Default_Password2;
                this.label_input_password3.Text = Properties.Resources.Default_Password3;
                this.label_input_url.Text = Properties.Resources.Default_Url;
                this.label_input_url2.Text = Properties.Resources.Default_Url2;
                this.label_input_url3.Text = Properties.Resources.Default_Url3;
                // Only the plain-text password boxes and the second and third ID and URL boxes are
                // cleared; the title, first ID, first URL, remarks and the password boxes keep
                // their values.
                this.textBox_password.Text = null;
                this.textBox_password2.Text = null;
                this.textBox_password3.Text = null;
                this.textBox_url2.Text = null;
                this.textBox_url3.Text = null;
                this.textBox_userId2.Text = null;
                this.textBox_userId3.Text = null;
            }
            catch (Exception ex)
            {
                // The message holds the full exception text, stack trace included.
                MessageBox.Show("initializeText():\n" + ex.ToString());
            }
        }

        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // False tells a ShowDialog caller that nothing was saved; no database work runs on
            // this path.
            this.DialogResult = false;
        }

        /// <summary>
        /// DBの新規INSERT処理
        /// </summary>
        private bool setDB()
        {
            // Any exception inside the try, including a failed decryption, encryption or SQL call,
            // ends in the catch below, which shows it and returns false.
            try
            {
                //Title
                string title = textBox_title.Text;
                string userId = textBox_userId.Text;
                // The password is read from whichever control is visible, since only that one
                // holds the latest edits while the other was last synced at the toggle.
                string pass = checkBox_viewPassword.IsChecked == true ? textBox_password.Text : MyPasswordBox.Password;
                string url = textBox_url.Text;
                string remarks = textBox_remarks.Text;
                // With no category selected, SelectedValue is null and ToString throws; the catch
                // turns that into an error message and a false result, so no row is written.
                string category = comboBox_category.SelectedValue.ToString();
                string connectionString = "Data Source=" + this.mDbPath + ";Version=3;";
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    //DB接続
                    connection.Open();

                    // Both branches insert the same five columns first; the newer-format branch
                    // then updates that new row with the extra fields.
                    if (!mIsUpperV4)
                    {
                        //passmgr_tableへInsert
                        command.CommandText = "INSERT INTO passmgr_table (" +
                            "Title, " +
                            "Id, " +
                            "Pass, " +
                            "Url, " +
                            "Remarks) " +
                            "VALUES (" +
                            "@Title, " +
                            "@Id, " +
                            "@Pass, " +
                            "@Url, " +
                            "@Remarks)";
                        command.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
                        // The ID and password get two layers: AES256Cipher first, then
                        // mAes256cipher over that result. Reading them back must remove the outer
                        // mAes256cipher layer first.
                        command.Parameters.AddWithValue("@Id", mAes256cipher.encryptString(AES256Cipher.encryptString(userId)));
                        command.Parameters.AddWithValue("@Pass", mAes256cipher.encryptString(AES256Cipher.encryptString(pass)));
                        command.Parameters.AddWithValue("@Url", AES256Cipher.encryptString(url));
                        command.Parameters.AddWithValue("@Remarks", AES256Cipher.encryptString(remarks));
                        command.ExecuteNonQuery();
                    }
                    else
                    {
                        //Version4.0以降対応の場合、全データ更新する

                        //passmgr_tableへInsert
                        command.CommandText = "INSERT INTO passmgr_table (" +
                            "Title, " +
                            "Id, " +
                            "Pass, " +
                            "Url, " +
                            "Remarks) " +
                            "VALUES (" +
                            "@Title, " +
                            "@Id, " +
                            "@Pass, " +
                            "@Url, " +
                            "@Remarks)";
                        command.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
                        command.Parameters.AddWithValue("@Id", mAes256cipher.encryptString(AES256Cipher.encryptString(userId)));
                        command.Parameters.AddWithValue("@Pass", mAes256cipher.encryptString(AES256Cipher.encryptString(pass)));
                        command.Parameters.AddWithValue("@Url", AES256Cipher.encryptString(url));
                        command.Parameters.AddWithValue("@Remarks", AES256Cipher.encryptString(remarks));
                        command.ExecuteNonQuery();

                        // Row counts are stored as text, from "1" to "3", equal to the number of
                        // rows currently visible in each group.
                        string userIdNum = getUserIdGridVisibleNum().ToString();
                        string userIdTitle = label_input_userId.Text;
                        string userIdTitle2 = label_input_userId2.Text;
                        string userIdTitle3 = label_input_userId3.Text;
                        string userId2 = textBox_userId2.Text;
                        string userId3 = textBox_userId3.Text;
                        string passNum = getPasswordGridVisibleNum().ToString();
                        string passTitle = label_input_password.Text;
                        string passTitle2 = label_input_password2.Text;
                        string passTitle3 = label_input_password3.Text;
                        // The second and third passwords are also taken from whichever control is
                        // visible, for the same reason as the first.
                        string pass2 = checkBox_viewPassword.IsChecked == true ? textBox_password2.Text : MyPasswordBox2.Password;
                        string pass3 = checkBox_viewPassword.IsChecked == true ? textBox_password3.Text : MyPasswordBox3.Password;
                        string urlNum = getUrlGridVisibleNum().ToString();
                        string urlTitle = label_input_url.Text;
                        string urlTitle2 = label_input_url2.Text;
                        string urlTitle3 = label_input_url3.Text;
                        string url2 = textBox_url2.Text;
                        string url3 = textBox_url3.Text;

                        //VER4.0以降の新規登録対象を更新する
                        command.Parameters.Clear();
                        // The INSERT's parameters are cleared first so this UPDATE starts with
                        // none. The row is found by the encrypted title just inserted, which works
                        // only if AES256Cipher.encryptString gives the same text for the same
                        // title each time.
                        command.CommandText = "UPDATE passmgr_table SET " +
                                "Title=@Title, " +
                                "IdNum=@IdNum, " +
                                "IdTitle=@IdTitle, " +
                                "Id=@Id, " +
                                "Id2Title=@Id2Title, " +
                                "Id2=@Id2, " +
                                "Id3Title=@Id3Title, " +
                                "Id3=@Id3, " +
                                "PassNum=@PassNum, " +
                                "PassTitle=@PassTitle, " +
                                "Pass=@Pass, " +
                                "Pass2Title=@Pass2Title, " +
                                "Pass2=@Pass2, " +
                                "Pass3Title=@Pass3Title, " +
                                "Pass3=@Pass3, " +
                                "UrlNum=@UrlNum, " +
                                "UrlTitle=@UrlTitle, " +
                                "Url=@Url, " +
                                "Url2Title=@Url2Title, " +
                                "Url2=@Url2, " +
                                "Url3Title=@Url3Title, " +
                                "Url3=@Url3, " +
                                "Remarks=@Remarks " +
                                //更新処理においては暗号化されたタイトルで条件設定する
                                //（ユーザーが指定した場合、文字列長が短くなり、意図しないパスワードエントリを更新してしまう可能性があるため）
                            "WHERE Title=@Title";
                        // Title is set to the value it already has and also serves as the match
                        // condition, so this statement adds the new columns without renaming the
                        // row.
                        command.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
                        command.Parameters.AddWithValue("@IdNum", userIdNum);
                        command.Parameters.AddWithValue("@IdTitle", AES256Cipher.encryptString(userIdTitle));
                        command.Parameters.AddWithValue("@Id", mAes256cipher.encryptString(AES256Cipher.encryptString(userId)));
                        command.Parameters.AddWithValue("@Id2Title", AES256Cipher.encryptString(userIdTitle2));
                        // Unlike the first ID and password, the second and third ones get only the
                        // single AES256Cipher layer, so readers must decrypt them without the
                        // mAes256cipher step.
                        command.Parameters.AddWithValue("@Id2", AES256Cipher.encryptString(userId2));
                        command.Parameters.AddWithValue("@Id3Title", AES256Cipher.encryptString(userIdTitle3));
                        command.Parameters.AddWithValue("@Id3", AES256Cipher.encryptString(userId3));
                        command.Parameters.AddWithValue("@PassNum", passNum);
                        command.Parameters.AddWithValue("@PassTitle", AES256Cipher.encryptString(passTitle));
                        command.Parameters.AddWithValue("@Pass", mAes256cipher.encryptString(AES256Cipher.encryptString(pass)));
                        command.Parameters.AddWithValue("@Pass2Title", AES256Cipher.encryptString(passTitle2));
                        command.Parameters.AddWithValue("@Pass2", AES256Cipher.encryptString(pass2));
                        command.Parameters.AddWithValue("@Pass3Title", AES256Cipher.encryptString(passTitle3));
                        command.Parameters.AddWithValue("@Pass3", AES256Cipher.encryptString(pass3));
                        command.Parameters.AddWithValue("@UrlNum", urlNum);
                        command.Parameters.AddWithValue("@UrlTitle", AES256Cipher.encryptString(urlTitle));
                        command.Parameters.AddWithValue("@Url", AES256Cipher.encryptString(url));
                        command.Parameters.AddWithValue("@Url2Title", AES256Cipher.encryptString(urlTitle2));
                        command.Parameters.AddWithValue("@Url2", AES256Cipher.encryptString(url2));
                        command.Parameters.AddWithValue("@Url3Title", AES256Cipher.encryptString(urlTitle3));
                        command.Parameters.AddWithValue("@Url3", AES256Cipher.encryptString(url3));
                        command.Parameters.AddWithValue("@Remarks", AES256Cipher.encryptString(remarks));
                        command.ExecuteNonQuery();
                    }
                    //title_tableへInsert
                    command.Parameters.Clear();
                    // Every new entry also gets a title_table row with Categoryflag 0, which is
                    // what getAndSetItemsTitle reads; NewOld is always written as the literal
                    // 'old'.
                    command.CommandText = "INSERT INTO title_table (" +
                        "Title, " +
                        "Category, " +
                        "Categoryflag, " +
                        "NewOld) " +
                        "VALUES (" +
                        "@Title, " +
                        "@Category, " +
                        "0,'old')";
                    command.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
                    // The category name is stored with the "+[category]" marker appended before
                    // encryption, the same form the category loader strips back off.
                    command.Parameters.AddWithValue("@Category", AES256Cipher.encryptString(category + "+[category]"));
                    command.ExecuteNonQuery();
                    //DB切断
                    connection.Close();
                }
            }
            catch (Exception ee)
            {
                // Errors are reported in a message box and handed to Util.copyText; nothing is
                // rethrown, and false tells the caller the entry was not saved.
                MessageBox.Show("setDB():\n" + ee.ToString());
                Util.copyText("setDB():\n" + ee.ToString());
                return false;
            }
            // Reached only after both tables were written without an exception; there is no
            // transaction, so a failure after the passmgr_table write leaves that row in place.
            return true;
        }

        /// <summary>
        /// DBの更新処理
        /// </summary>
        private bool updateDB()
        {
            // Same structure as setDB, but rows are found by the encrypted original title instead
            // of being inserted.
            try
            {
                //Title
                string title = textBox_title.Text;
                string userId = textBox_userId.Text;
                string pass = checkBox_viewPassword.IsChecked == true ? textBox_password.Text : MyPasswordBox.Password;
                string url = textBox_url.Text;
                string remarks = textBox_remarks.Text;
                // As in setDB, a null SelectedValue throws here and the catch returns false before
                // any row changes.
                string category = this.comboBox_category.SelectedValue.ToString();
                string connectionString = "Data Source=" + this.mDbPath + ";Version=3;";
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    //DB接続
                    connection.Open();
                    // The old-format branch updates only the five base columns; the extra columns
                    // of the matched row keep whatever they held.
                    if (!mIsUpperV4)
                    {
                        //passmgr_tableへUpdate
                        command.CommandText = "UPDATE passmgr_table SET " +
                                "Title=@Title, " +
                                "Id=@Id, " +
                                "Pass=@Pass, " +
                                "Url=@Url, " +
                                "Remarks=@Remarks " +
                            //更新処理においては暗号化されたタイトルで条件設定する
                            //（ユーザーが指定した場合、文字列長が短くなり、意図しないパスワードエントリを更新してしまう可能性があるため）
                            "WHERE Title=@OrgTitle";
                        command.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
                        command.Parameters.AddWithValue("@Id", mAes256cipher.encryptString(AES256Cipher.encryptString(userId)));
                        command.Parameters.AddWithValue("@Pass", mAes256cipher.encryptString(AES256Cipher.encryptString(pass)));
                        command.Parameters.AddWithValue("@Url", AES256Cipher.encryptString(url));
                        command.Parameters.AddWithValue("@Remarks", AES256Cipher.encryptString(remarks));
                        // The original title, not the typed one, selects the row, so a rename
                        // updates the existing entry instead of missing it.
                        command.Parameters.AddWithValue("@OrgTitle", AES256Cipher.encryptString(this.mOrgTitle));
                        command.ExecuteNonQuery();
                    }
                    else
                    {

                        //Version4.0以降対応の場合、全データ更新する

                        string userIdNum = getUserIdGridVisibleNum().ToString();
                        // Labels are read after the OK handler has put defaults into any empty
                        // ones, so these values are never empty.
                        string userIdTitle = label_input_userId.Text;
                        string userIdTitle2 = label_input_userId2.Text;
                        string userIdTitle3 = label_input_userId3.Text;
                        string userId2 = textBox_userId2.Text;
                        string userId3 = textBox_userId3.Text;
                        string passNum = getPasswordGridVisibleNum().ToString();
                        string passTitle = label_input_password.Text;
                        string passTitle2 = label_input_password2.Text;
                        string passTitle3 = label_input_password3.Text;
                        string pass2 = checkBox_viewPassword.IsChecked == true ? textBox_password2.Text : MyPasswordBox2.Password;
                        string pass3 = checkBox_viewPassword.IsChecked == true ? textBox_password3.Text : MyPasswordBox3.Password;
                        string urlNum = getUrlGridVisibleNum().ToString();
                        string urlTitle = label_input_url.Text;
                        string urlTitle2 = label_input_url2.Text;
                        string urlTitle3 = label_input_url3.Text;
                        string url2 = textBox_url2.Text;
                        string url3 = textBox_url3.Text;

                        //VER4.0以降の登録対象を更新する
                        command.CommandText = "UPDATE passmgr_table SET " +
                                "Title=@Title, " +
                                "IdNum=@IdNum, " +
                                "IdTitle=@IdTitle, " +
                                "Id=@Id, " +
                                "Id2Title=@Id2Title, " +
                                "Id2=@Id2, " +
                                "Id3Title=@Id3Title, " +
                                "Id3=@Id3, " +
                                "PassNum=@PassNum, " +
                                "PassTitle=@PassTitle, " +
                                "Pass=@Pass, " +
                                "Pass2Title=@Pass2Title, " +
                                "Pass2=@Pass2, " +
                                "Pass3Title=@Pass3Title, " +
                                "Pass3=@Pass3, " +
                                "UrlNum=@UrlNum, " +
                                "UrlTitle=@UrlTitle, " +
                                "Url=@Url, " +
                                "Url2Title=@Url2Title, " +
                                "Url2=@Url2, " +
                                "Url3Title=@Url3Title, " +
                                "Url3=@Url3, " +
                                "Remarks=@Remarks " +
                            //更新処理においては暗号化されたタイトルで条件設定する
                            //（ユーザーが指定した場合、文字列長が短くなり、意図しないパスワードエントリを更新してしまう可能性があるため）
                            "WHERE Title=@OrgTitle";
                        // The new title is written while the WHERE clause still uses the original,
                        // which lets one statement both rename the entry and update all its
                        // fields.
                        command.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
                        command.Parameters.AddWithValue("@IdNum", userIdNum);
                        command.Parameters.AddWithValue("@IdTitle", AES256Cipher.encryptString(userIdTitle));
                        command.Parameters.AddWithValue("@Id", mAes256cipher.encryptString(AES256Cipher.encryptString(userId)));
                        command.Parameters.AddWithValue("@Id2Title", AES256Cipher.encryptString(userIdTitle2));
                        command.Parameters.AddWithValue("@Id2", AES256Cipher.encryptString(userId2));
                        command.Parameters.AddWithValue("@Id3Title", AES256Cipher.encryptString(userIdTitle3));
                        command.Parameters.AddWithValue("@Id3", AES256Cipher.encryptString(userId3));
                        command.Parameters.AddWithValue("@PassNum", passNum);
                        command.Parameters.AddWithValue("@PassTitle", AES256Cipher.encryptString(passTitle));
                        command.Parameters.AddWithValue("@Pass", mAes256cipher.encryptString(AES256Cipher.encryptString(pass)));
                        command.Parameters.AddWithValue("@Pass2Title", AES256Cipher.encryptString(passTitle2));
                        command.Parameters.AddWithValue("@Pass2", AES256Cipher.encryptString(pass2));
                        command.Parameters.AddWithValue("@Pass3Title", AES256Cipher.encryptString(passTitle3));
                        command.Parameters.AddWithValue("@Pass3", AES256Cipher.encryptString(pass3));
                        command.Parameters.AddWithValue("@UrlNum", urlNum);
                        command.Parameters.AddWithValue("@UrlTitle", AES256Cipher.encryptString(urlTitle));
                        command.Parameters.AddWithValue("@Url", AES256Cipher.encryptString(url));
                        command.Parameters.AddWithValue("@Url2Title", AES256Cipher.encryptString(urlTitle2));
                        command.Parameters.AddWithValue("@Url2", AES256Cipher.encryptString(url2));
                        command.Parameters.AddWithValue("@Url3Title", AES256Cipher.encryptString(urlTitle3));
                        command.Parameters.AddWithValue("@Url3", AES256Cipher.encryptString(url3));
                        command.Parameters.AddWithValue("@Remarks", AES256Cipher.encryptString(remarks));
                        // If the original title matches no row, ExecuteNonQuery changes nothing
                        // and no error is raised; its row count is not checked.
                        command.Parameters.AddWithValue("@OrgTitle", AES256Cipher.encryptString(this.mOrgTitle));
                        command.ExecuteNonQuery();
                    }
                    //title_tableへUpdate
                    command.Parameters.Clear();
                    // The Categoryflag=0 condition limits the update to entry rows, so a category
                    // row with the same encrypted title is never renamed.
                    command.CommandText = "UPDATE title_table SET " +
                            "Title=@Title, " +
                            "Category=@Category " +
                        "WHERE Categoryflag=0 AND " +
                        //更新処理においては暗号化されたタイトルで条件設定する
                        //（ユーザーが指定した場合、文字列長が短くなり、意図しないパスワードエントリを更新してしまう可能性があるため）
                        "Title=@OrgTitle";
                    command.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
                    // The category is stored again with its marker, so changing the combo box
                    // moves the entry to another category.
                    command.Parameters.AddWithValue("@Category", AES256Cipher.encryptString(category + "+[category]"));
                    command.Parameters.AddWithValue("@OrgTitle", AES256Cipher.encryptString(this.mOrgTitle));
                    command.ExecuteNonQuery();
                    //DB切断
                    connection.Close();
                }
            }
            catch (Exception ee)
            {
                MessageBox.Show("updateDB():\n" + ee.ToString());
                Util.copyText("updateDB():\n" + ee.ToString());
                // As in setDB, the error was already shown, and false keeps the dialog open with
                // the user's input.
                return false;
            }
            return true;
        }

        /// <summary>
        /// ID入力欄表示数を取得する
        /// </summary>
        /// <returns></returns>
        private int getUserIdGridVisibleNum()
        {
            // The first row in each group is always counted, so the result runs from 1 to 3; the
            // password and URL counters below follow the same rule.
            int num = 1;
            if (this.stack_grid_input_userId2.Visibility == Visibility.Visible)
            {
                num++;
            }
            if (this.stack_grid_input_userId3.Visibility == Visibility.Visible)
            {
                num++;
            }
            return num;
        }

        /// <summary>
        /// パスワード入力欄表示数を取得する
        /// </summary>
        /// <returns></returns>
        private int getPasswordGridVisibleNum()
        {
            int num = 1;
            if (this.stack_grid_input_Password2.Visibility == Visibility.Visible)
            {
                num++;
            }
            if (this.stack_grid_input_Password3.Visibility == Visibility.Visible)
            {
                num++;
            }
            return num;
        }

        /// <summary>
        /// URL入力欄表示数を取得する
        /// </summary>
        /// <returns></returns>
        private int getUrlGridVisibleNum()
        {
            int num = 1;
            if (this.stack_grid_input_Url2.Visibility == Visibility.Visible)
            {
                num++;
            }
            if (this.stack_grid_input_Url3.Visibility == Visibility.Visible)
            {
                num++;
            }
            return num;
        }

        /// <summary>
        /// ボタンの押下制御
        /// </summary>
        private void setEnableOrDisableButton()
        {
            // The counts are always between 1 and 3, so in each group exactly one branch runs:
            // plus is disabled at 3 rows, minus at 1, and both are enabled at 2.
            if (this.getUserIdGridVisibleNum() == 1)
            {
                this.button_userId_plus.IsEnabled = true;
                this.button_userId_minus.IsEnabled = false;
            }
            else if (this.getUserIdGridVisibleNum() == 2)
            {
                this.button_userId_plus.IsEnabled = true;
                this.button_userId_minus.IsEnabled = true;
            }
            else if (this.getUserIdGridVisibleNum() == 3)
            {
                this.button_userId_plus.IsEnabled = false;
                this.button_userId_minus.IsEnabled = true;
            }
            if (this.getPasswordGridVisibleNum() == 1)
            {
                this.button_password_plus.IsEnabled = true;
                this.button_password_minus.IsEnabled = false;
            }
            else if (this.getPasswordGridVisibleNum() == 2)
            {
                this.button_password_plus.IsEnabled = true;
                this.button_password_minus.IsEnabled = true;
            }
            else if (this.getPasswordGridVisibleNum() == 3)
            {
                this.button_password_plus.IsEnabled = false;
                this.button_password_minus.IsEnabled = true;
            }
            if (this.getUrlGridVisibleNum() == 1)
            {
                this.button_url_plus.IsEnabled = true;
                this.button_url_minus.IsEnabled = false;
            }
            else if (this.getUrlGridVisibleNum() == 2)
            {
                this.button_url_plus.IsEnabled = true;
                this.button_url_minus.IsEnabled = true;
            }
            else if (this.getUrlGridVisibleNum() == 3)
            {
                this.button_url_plus.IsEnabled = false;
                this.button_url_minus.IsEnabled = true;
            }
        }

        /// <summary>
        /// デフォルトのウィンドウ高さを設定する
        /// </summary>
        private void setDefaultHeight()
        {
            // Adds one step for every visible row beyond the first in each group. For example, 3
            // ID rows, 1 URL row and 2 password rows give (2 + 0 + 1) × 38 = 114 pixels on top of
            // the height from the layout.
            this.Height += ((this.getUserIdGridVisibleNum() - 1)
                + (this.getUrlGridVisibleNum() - 1)
                + (this.getPasswordGridVisibleNum() - 1)) * HEIGHT_STEP;
        }

        /// <summary>
        /// ユーザID＋ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_userId_plus_Click(object sender, RoutedEventArgs e)
        {
            // Rows are shown in order, row 2 before row 3, so the visible rows always form a block
            // from the top. At 3 rows nothing changes, and the button is disabled there anyway.
            if (this.getUserIdGridVisibleNum() == 1)
            {
                this.stack_grid_input_userId2.Visibility = Visibility.Visible;
                this.Height += HEIGHT_STEP;
            }
            else if (this.getUserIdGridVisibleNum() == 2)
            {
                this.stack_grid_input_userId3.Visibility = Visibility.Visible;
                this.Height += HEIGHT_STEP;
            }
            this.setEnableOrDisableButton();
        }

        /// <summary>
        /// ユーザID-ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_userId_minus_Click(object sender, RoutedEventArgs e)
        {
            // Rows are hidden from the bottom up, row 3 before row 2, and the first row can never
            // be hidden. Hidden rows keep their text, and the save still reads it.
            if (this.getUserIdGridVisibleNum() == 3)
            {
                this.stack_grid_input_userId3.Visibility = Visibility.Collapsed;
                this.Height -= HEIGHT_STEP;
            }
            else if (this.getUserIdGridVisibleNum() == 2)
            {
                this.stack_grid_input_userId2.Visibility = Visibility.Collapsed;
                this.Height -= HEIGHT_STEP;
            }
            this.setEnableOrDisableButton();
        }

        /// <summary>
        /// パスワード＋ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_password_plus_Click(object sender, RoutedEventArgs e)
        {
            // Same show-in-order and height rules as the user ID plus button, applied to the
            // password rows.
            if (this.getPasswordGridVisibleNum() == 1)
            {
                this.stack_grid_input_Password2.Visibility = Visibility.Visible;
                this.Height += HEIGHT_STEP;
            }
            else if (this.getPasswordGridVisibleNum() == 2)
            {
                this.stack_grid_input_Password3.Visibility = Visibility.Visible;
                this.Height += HEIGHT_STEP;
            }
            this.setEnableOrDisableButton();
        }

        /// <summary>
        /// パスワード-ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_password_minus_Click(object sender, RoutedEventArgs e)
        {
            // Same hide-from-the-bottom rule as the user ID minus button; a hidden password row
            // keeps its value and is still saved.
            if (this.getPasswordGridVisibleNum() == 3)
            {
                this.stack_grid_input_Password3.Visibility = Visibility.Collapsed;
                this.Height -= HEIGHT_STEP;
            }
            else if (this.getPasswordGridVisibleNum() == 2)
            {
                this.stack_grid_input_Password2.Visibility = Visibility.Collapsed;
                this.Height -= HEIGHT_STEP;
            }
            this.setEnableOrDisableButton();
        }

        /// <summary>
        /// URL＋ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_url_plus_Click(object sender, RoutedEventArgs e)
        {
            // Same show-in-order and height rules, applied to the URL rows.
            if (this.getUrlGridVisibleNum() == 1)
            {
                this.stack_grid_input_Url2.Visibility = Visibility.Visible;
                this.Height += HEIGHT_STEP;
            }
            else if (this.getUrlGridVisibleNum() == 2)
            {
                this.stack_grid_input_Url3.Visibility = Visibility.Visible;
                this.Height += HEIGHT_STEP;
            }
            this.setEnableOrDisableButton();
        }

        /// <summary>
        /// URL-ボタン押下時の処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void button_url_minus_Click(object sender, RoutedEventArgs e)
        {
            // Same hide-from-the-bottom rule, applied to the URL rows; the window shrinks by one
            // step for each row hidden.
            if (this.getUrlGridVisibleNum() == 3)
            {
                this.stack_grid_input_Url3.Visibility = Visibility.Collapsed;
                this.Height -= HEIGHT_STEP;
            }
            else if (this.getUrlGridVisibleNum() == 2)
            {
                this.stack_grid_input_Url2.Visibility = Visibility.Collapsed;
                this.Height -= HEIGHT_STEP;
            }
            this.setEnableOrDisableButton();
        }

        /// <summary>
        /// 入力用コロンを削除する
        /// </summary>
        /// <param name="title"></param>
        /// <returns></returns>
        private string modifyInputTitleString(String title)
        {
            //値が設定されていない（ウィンドウの入力ではなくテスト入力コマンドの初期化などで利用）場合はnullのままreturn
            if (title != null)
            {
                // TrimEnd treats Divider as a set of characters and removes every trailing
                // character found in that set, so a label ending in two divider characters loses
                // both, while one in the middle is kept.
                return title.TrimEnd(Properties.Resources.Divider.ToCharArray());
            }
            else
            {
                // A null label is passed through as null, and assigning it to the label clears the
                // text.
                return title;
            }
        }

        private void button_pass_gen1_Click(object sender, RoutedEventArgs e)
        {
            // The three generator buttons differ only in the row number they pass on.
            password_generation(1);
        }

        private void button_pass_gen2_Click(object sender, RoutedEventArgs e)
        {
            password_generation(2);
        }

        private void button_pass_gen3_Click(object sender, RoutedEventArgs e)
        {
            password_generation(3);
        }

        private void password_generation(int num)
        {
            // Row 1 is the default, so any number other than 2 or 3 fills the first password row.
            PasswordBox passwordBox = MyPasswordBox;
            TextBox textBox = textBox_password;
            if (num == 2)
            {
                passwordBox = MyPasswordBox2;
                textBox = textBox_password2;
            }
            else if (num == 3)
            {
                passwordBox = MyPasswordBox3;
                textBox = textBox_password3;
            }
            // The new password goes into both controls of the row, so it shows whichever view the
            // checkbox has selected. If no character set is enabled, the text "Error" is placed
            // there instead.
            string password = password_generator_core();
            passwordBox.Password = password;
            textBox.Text = password;
        }

        private string password_generator_core()
        {
            // Settings are read on every call, so changes saved to Properties.Settings.Default,
            // for example from the settings window, apply to the next password generated.
            int PasswordLength = Properties.Settings.Default.PasswordLength;
            bool PasswordNum = Properties.Settings.Default.PasswordNum;
            bool PasswordLowerAlphabet = Properties.Settings.Default.PasswordLowerAlphabet;
            bool PasswordCapitalAlphabet = Properties.Settings.Default.PasswordCapitalAlphabet;
            bool PasswordSign = Properties.Settings.Default.PasswordSign;
            // With all four sets enabled, the pool is 10 + 26 + 26 + 7 = 69 characters.
            string chars = "";
            if (PasswordNum)
                chars += "0123456789";
            if (PasswordLowerAlphabet)
                chars += "abcdefghijklnmopqrstuvwxyz";
            if (PasswordCapitalAlphabet)
                chars += "ABCDEFGHIJKLNMOPQRSTUVWXYZ";
            if (PasswordSign)
                chars += "#$-=?[]";
            // With no character set enabled the pool would be empty; returning early also keeps
            // getRandomIndex from being called with a max of 0.
            if (!PasswordNum && !PasswordLowerAlphabet &&
                !PasswordCapitalAlphabet && !PasswordSign)
            {
                return "Error";
            }

            // 文字列を作成する
            StringBuilder password = new StringBuilder(PasswordLength);
            // ランダムな文字列作成のためのインスタンス作成
            using (RNGCryptoServiceProvider random = new RNGCryptoServiceProvider())
            {
                // 指定した文字の長さになるまで続ける
                for (int i = 0; i < PasswordLength; i++)
                {
                    // 文字配列の長さをランダムで取得する
                    int num = getRandomIndex(random, chars.Length);

                    // 文字配列の中からランダムで文字を取得する
                    char pass_char = chars[num];

                    // ランダムで取得した文字を追加する
                    password.Append(pass_char);
                }
            }
            // Each character is picked on its own with equal chance from the pool, and repeats are
            // allowed; a length of 0 gives an empty string.
            return password.ToString();
        }

        /// <summary>
        /// 0以上max未満の乱数を偏りなく取得する
        /// </summary>
        /// <param name="random"></param>
        /// <param name="max"></param>
        /// <returns></returns>
        private static int getRandomIndex(RandomNumberGenerator random, int max)
        {
            // Each draw uses four random bytes, read as one unsigned 32-bit value.
            byte[] buffer = new byte[4];
            // limit is the largest multiple of max that fits in a uint. For max 69: uint.MaxValue
            // % 69 = 57, so limit = 4294967238 = 69 × 62245902, and each remainder from 0 to 68
            // comes from exactly 62245902 accepted values.
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)max);
            uint value;
            do
            {
                random.GetBytes(buffer);
                // Values at or above limit would make the low remainders more likely, so they are
                // thrown away and redrawn. For max 69 that happens for only 57 of the 2^32
                // possible values.
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            // The accepted value is below limit, so the remainder falls in the range 0 to max − 1
            // with every index equally likely.
            return (int)(value % (uint)max);
        }

        private void button1_Click(object sender, RoutedEventArgs e)
        {
            // Opens the generator settings without blocking this dialog, 5 pixels below this
            // window's top edge and 5 pixels to the right of its right edge.
            PwGenSetting pwGenSetting = new PwGenSetting();
            pwGenSetting.Top = this.Top + 5;
            pwGenSetting.Left = this.Left + this.Width + 5;
            // Setting Owner keeps the settings window above this dialog and closes it when this
            // dialog closes.
            pwGenSetting.Owner = this;
            pwGenSetting.Show();
        }
    }
}
