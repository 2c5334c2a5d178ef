/*
 * Runs a WPF dialog that creates a new item or edits an existing one, storing its title, ID,
 * password and URL rows, remarks and categories encrypted in the SQLite table new_table and in a
 * per-category order table. The constructor chosen sets the mode: one for a new item, three for
 * editing with one, three or five rows per kind. Each constructor loads the decrypted item titles
 * for the duplicate check, fills the fields, then derives button states and window height from the
 * visible rows. On OK the title is validated and empty row labels get defaults. Then setDB inserts
 * or updateDB rewrites the item and reconciles its order rows, and DialogResult true closes the
 * dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace CalraDex
{
    public partial class NewItemInfoInput : Window
    {
        /// <summary>
        /// Set only by button_OK_Click just before the dialog closes. While editing it is always
        /// true; for a new item it tells whether orgSelectedCategory is among the categories
        /// checked in the list. A cancelled dialog leaves it at its default false.
        /// </summary>
        public bool Flag_orgSelectedCategoryStillSelected { get; set; }
        /// <summary>
        /// Path of the SQLite file; every connection string here and each DBUtil call is built from
        /// it.
        /// </summary>
        private string mDbPath = "";
        /// <summary>
        /// Decrypted titles of every row with Categoryflag 'Item'. getAndSetItemsTitle fills it
        /// once per constructor, and only the duplicate check in button_OK_Click reads it.
        /// </summary>
        private List<string> mItemsList;
        /// <summary>
        /// False only for the first constructor. It selects setDB over updateDB on OK, lets an
        /// unchanged title pass the duplicate check, and decides how the category list is
        /// preselected when the combo box loads.
        /// </summary>
        private bool mEditFlag;
        /// <summary>
        /// Title the item had when the dialog opened. updateDB encrypts it to find the row in
        /// new_table and the item's rows in the order table, so it must keep the pre-edit value
        /// until saving ends.
        /// </summary>
        private string mOrgTitle = "";
        /// <summary>
        /// Outer cipher that doubleEncryption applies to the first ID and first password on top of
        /// the static AES256Cipher layer; when it is null those two values get only the inner
        /// layer.
        /// </summary>
        private AES256CipherWithArg mAes256cipher;
        /// <summary>
        /// Selects updateDB's branch: true writes every column, false writes only title, category,
        /// first ID, first password, first URL and remarks. Both wide constructors set it true, the
        /// first constructor copies its argument, and the second leaves it false.
        /// </summary>
        private bool mIsUpperV4;
        /// <summary>
        /// Single category that is preselected for a new item and compared with the final selection
        /// on OK; the five-row edit constructor also sets it from its category argument.
        /// </summary>
        private string orgSelectedCategory;
        /// <summary>
        /// Categories to check when an edit dialog loads. Values may carry the "+[category]"
        /// marker, which comboBox_multicategory_Loaded strips before selecting.
        /// </summary>
        private string[] orgSelectedCategories;
        /// <summary>
        /// Height added or removed for each ID, password or URL row that is shown or hidden.
        /// </summary>
        private int HEIGHT_STEP = 38;

        /// <summary>
        /// New-item mode. Item titles load first so the duplicate check has data. Button states and
        /// height come from the rows the XAML leaves visible, and the category preselection waits
        /// for the combo box Loaded event.
        /// </summary>
        public NewItemInfoInput(string dbPath, string selectedCategory, AES256CipherWithArg aes256cipher, bool isUpperV4)
        {
            InitializeComponent();
            mDbPath = dbPath;
            mItemsList = new List<string>();
            mEditFlag = false;
            mAes256cipher = aes256cipher;
            mIsUpperV4 = isUpperV4;

            // Must run before OK can be pressed, because button_OK_Click compares the typed title
            // against this list.
            getAndSetItemsTitle();

            orgSelectedCategory = selectedCategory;
            setEnableOrDisableButton();
            setDefaultHeight();
            textBox_title.Focus();

        }

        /// <summary>
        /// Edit mode for an item with one ID, one password and one URL. mIsUpperV4 keeps its
        /// default false here, so updateDB later writes only those basic columns.
        /// </summary>
        public NewItemInfoInput(string dbPath, string title, string userId, string pass, string category, string url, string remarks, AES256CipherWithArg aes256cipher)
        {
            InitializeComponent();
            mDbPath = dbPath;
            mItemsList = new List<string>();
            mEditFlag = true;
            mAes256cipher = aes256cipher;
            // This single category becomes the only preselected entry when
            // comboBox_multicategory_Loaded runs.
            orgSelectedCategories = new string[] { category };

            getAndSetItemsTitle();

            textBox_title.Text = title;
            textBox_userId.Text = userId;
            // Both controls of the row get the value, so it shows whether the masked box or the
            // plain text box is visible.
            MyPasswordBox.Password = pass;
            textBox_password.Text = pass;
            textBox_url.Text = url;
            textBox_remarks.Text = remarks;

            setEnableOrDisableButton();
            setDefaultHeight();
            mOrgTitle = title;
            textBox_title.Focus();
        }

        /// <summary>
        /// Edit mode for an item with up to five ID, password and URL rows and several categories.
        /// Labels pass through modifyInputTitleString, each of rows 2 to 5 is shown or collapsed by
        /// its flag, and only after that are button states and height derived from the visible
        /// rows.
        /// </summary>
        public NewItemInfoInput(string dbPath, string title, 
                                string userIdLabel, string userId,
                                string userIdLabel2, string userId2, bool visible_grid_userId2,
                                string userIdLabel3, string userId3, bool visible_grid_userId3,
                                string userIdLabel4, string userId4, bool visible_grid_userId4,
                                string userIdLabel5, string userId5, bool visible_grid_userId5,
                                string passLabel, string pass,
                                string passLabel2, string pass2, bool visible_grid_pass2,
                                string passLabel3, string pass3, bool visible_grid_pass3,
                                string passLabel4, string pass4, bool visible_grid_pass4,
                                string passLabel5, string pass5, bool visible_grid_pass5,
                                string category,
                                string[] categories,
                                string urlLabel, string url,
                                string urlLabel2, string url2, bool visible_grid_url2,
                                string urlLabel3, string url3, bool visible_grid_url3,
                                string urlLabel4, string url4, bool visible_grid_url4,
                                string urlLabel5, string url5, bool visible_grid_url5,
                                string remarks,
                                AES256CipherWithArg aes256cipher)
        {
            InitializeComponent();
            mIsUpperV4 = true;
            mDbPath = dbPath;
            mItemsList = new List<string>();
            mEditFlag = true;
            mAes256cipher = aes256cipher;
            // These selections are applied to the list box when the combo box loads, not here.
            orgSelectedCategories = categories;

            getAndSetItemsTitle();

            textBox_title.Text = title;

            // Trailing divider characters are trimmed from each stored label before it is shown.
            label_input_userId.Text = modifyInputTitleString(userIdLabel);
            label_input_userId2.Text = modifyInputTitleString(userIdLabel2);
            label_input_userId3.Text = modifyInputTitleString(userIdLabel3);
            label_input_userId4.Text = modifyInputTitleString(userIdLabel4);
            label_input_userId5.Text = modifyInputTitleString(userIdLabel5);
            textBox_userId.Text = userId;
            textBox_userId2.Text = userId2;
            textBox_userId3.Text = userId3;
            textBox_userId4.Text = userId4;
            textBox_userId5.Text = userId5;

            label_input_password.Text = modifyInputTitleString(passLabel);
            label_input_password2.Text = modifyInputTitleString(passLabel2);
            label_input_password3.Text = modifyInputTitleString(passLabel3);
            label_input_password4.Text = modifyInputTitleString(passLabel4);
            label_input_password5.Text = modifyInputTitleString(passLabel5);
            MyPasswordBox.Password = pass;
            textBox_password.Text = pass;
            MyPasswordBox2.Password = pass2;
            textBox_password2.Text = pass2;
            MyPasswordBox3.Password = pass3;
            textBox_password3.Text = pass3;
            MyPasswordBox4.Password = pass4;
            textBox_password4.Text = pass4;
            MyPasswordBox5.Password = pass5;
            textBox_password5.Text = pass5;

            orgSelectedCategory = category;

            label_input_url.Text = modifyInputTitleString(urlLabel);
            label_input_url2.Text = modifyInputTitleString(urlLabel2);
            label_input_url3.Text = modifyInputTitleString(urlLabel3);
            label_input_url4.Text = modifyInputTitleString(urlLabel4);
            label_input_url5.Text = modifyInputTitleString(urlLabel5);
            textBox_url.Text = url;
            textBox_url2.Text = url2;
            textBox_url3.Text = url3;
            textBox_url4.Text = url4;
            textBox_url5.Text = url5;

            textBox_remarks.Text = remarks;

            // The visibility set here is what getUserIdGridVisibleNum and its password and URL
            // counterparts count. It therefore decides the IdNum, PassNum and UrlNum written on
            // save, and whether rows 4 and 5 are stored or replaced by Const.NOT_SHOW.
            if (visible_grid_userId2)
            {
                stack_grid_input_userId2.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_userId2.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_userId3)
            {
                stack_grid_input_userId3.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_userId3.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_userId4)
            {
                stack_grid_input_userId4.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_userId4.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_userId5)
            {
                stack_grid_input_userId5.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_userId5.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_pass2)
            {
                stack_grid_input_Password2.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_Password2.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_pass3)
            {
                stack_grid_input_Password3.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_Password3.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_pass4)
            {
                stack_grid_input_Password4.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_Password4.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_pass5)
            {
                stack_grid_input_Password5.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_Password5.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_url2)
            {
                stack_grid_input_Url2.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_Url2.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_url3)
            {
                stack_grid_input_Url3.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_Url3.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_url4)
            {
                stack_grid_input_Url4.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_Url4.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_url5)
            {
                stack_grid_input_Url5.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_Url5.Visibility = System.Windows.Visibility.Collapsed;
            }

            // Runs after every visibility flag above so that button states and window height match
            // the rows shown. setDefaultHeight adds to the current height, so it is called only
            // once per dialog.
            setEnableOrDisableButton();
            setDefaultHeight();
            mOrgTitle = title;
            textBox_title.Focus();
        }

        /// <summary>
        /// Edit mode for an item with up to three rows per kind and one category; rows 4 and 5 keep
        /// their XAML visibility. Unlike the other edit constructors, it fills the category list at
        /// once through getListBox, which applies the combo box template first.
        /// </summary>
        public NewItemInfoInput(string dbPath, string title,
                                string userIdLabel, string userId,
                                string userIdLabel2, string userId2, bool visible_grid_userId2,
                                string userIdLabel3, string userId3, bool visible_grid_userId3,
                                string passLabel, string pass,
                                string passLabel2, string pass2, bool visible_grid_pass2,
                                string passLabel3, string pass3, bool visible_grid_pass3,
                                string category,
                                string urlLabel, string url,
                                string urlLabel2, string url2, bool visible_grid_url2,
                                string urlLabel3, string url3, bool visible_grid_url3,
                                string remarks,
                                AES256CipherWithArg aes256cipher)
        {
            InitializeComponent();
            mIsUpperV4 = true;
            mDbPath = dbPath;
            mItemsList = new List<string>();
            mEditFlag = true;
            mAes256cipher = aes256cipher;
            // Only the single category argument is preselected. orgSelectedCategory stays null in
            // this mode, which does not matter because editing always reports the flag as true.
            orgSelectedCategories = new string[] { category };

            // comboBox_multicategory_Loaded clears and refills the list again later, so entries
            // are not doubled.
            getAndSetCategoryTitle();
            getAndSetItemsTitle();

            textBox_title.Text = title;

            label_input_userId.Text = modifyInputTitleString(userIdLabel);
            label_input_userId2.Text = modifyInputTitleString(userIdLabel2);
            label_input_userId3.Text = modifyInputTitleString(userIdLabel3);
            textBox_userId.Text = userId;
            textBox_userId2.Text = userId2;
            textBox_userId3.Text = userId3;

            label_input_password.Text = modifyInputTitleString(passLabel);
            label_input_password2.Text = modifyInputTitleString(passLabel2);
            label_input_password3.Text = modifyInputTitleString(passLabel3);
            MyPasswordBox.Password = pass;
            textBox_password.Text = pass;
            MyPasswordBox2.Password = pass2;
            textBox_password2.Text = pass2;
            MyPasswordBox3.Password = pass3;
            textBox_password3.Text = pass3;

            label_input_url.Text = modifyInputTitleString(urlLabel);
            label_input_url2.Text = modifyInputTitleString(urlLabel2);
            label_input_url3.Text = modifyInputTitleString(urlLabel3);
            textBox_url.Text = url;
            textBox_url2.Text = url2;
            textBox_url3.Text = url3;

            textBox_remarks.Text = remarks;

            if (visible_grid_userId2)
            {
                stack_grid_input_userId2.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_userId2.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_userId3)
            {
                stack_grid_input_userId3.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_userId3.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_pass2)
            {
                stack_grid_input_Password2.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_Password2.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_pass3)
            {
                stack_grid_input_Password3.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_Password3.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_url2)
            {
                stack_grid_input_Url2.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_Url2.Visibility = System.Windows.Visibility.Collapsed;
            }

            if (visible_grid_url3)
            {
                stack_grid_input_Url3.Visibility = System.Windows.Visibility.Visible;
            }
            else
            {
                stack_grid_input_Url3.Visibility = System.Windows.Visibility.Collapsed;
            }

            // As in the five-row constructor, button states and height are derived only after
            // every visibility flag has been applied.
            setEnableOrDisableButton();
            setDefaultHeight();
            mOrgTitle = title;
            textBox_title.Focus();
        }

        /// <summary>
        /// Called from the three-row edit constructor and again from comboBox_multicategory_Loaded.
        /// getListBox applies the template first, so both calls find the list box.
        /// </summary>
        private void getAndSetCategoryTitle()
        {
            // Fills the list box with every plain category name, replacing what an earlier call
            // put there. A null result leaves the list unchanged.
            var resultList = DBUtil.getPlainCategoryNameList(mDbPath);
            if (resultList != null)
            {
                getListBox().Items.Clear();

                foreach (var category in resultList)
                {
                    var listBox = getListBox();
                    listBox.Items.Add(category);
                }
            }
        }

        /// <summary>
        /// Returns the toggle button from the combo box template, or null when FindName finds no
        /// element by that name.
        /// </summary>
        private ToggleButton getCategoryToggleButton()
        {
            var toggleButtonTemplate = comboBox_multicategory.Template;
            var categoryToggleButton = (ToggleButton)toggleButtonTemplate.FindName("categoryToggleButton", comboBox_multicategory);

            return categoryToggleButton;
        }

        /// <summary>
        /// Reads the title of every item row and decrypts it with the static cipher into
        /// mItemsList. Titles are appended, not replaced, so a second call would list each title
        /// twice; each constructor calls it once.
        /// </summary>
        private void getAndSetItemsTitle()
        {
            string connectionString = "Data Source=" + mDbPath + ";Version=3;";
            using (var connection = new SQLiteConnection(connectionString))
            using (SQLiteCommand command = connection.CreateCommand())
            {
                connection.Open();
                // Only rows marked 'Item' are read, so the names of other row kinds never block a
                // title.
                command.CommandText = "SELECT Title FROM new_table WHERE Categoryflag='Item'";
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // The cast expects Title to hold text; a NULL or non-text value throws
                        // InvalidCastException.
                        string encTitle = (string)reader[0];
                        string title = AES256Cipher.decryptString(encTitle);
                        mItemsList.Add(title);
                    }
                }
                connection.Close();
            }
        }

        /// <summary>
        /// Switches all five rows to plain text. syncPasswordPairs runs first, while the masked
        /// boxes are still visible, so it copies what they hold into the text boxes about to be
        /// shown.
        /// </summary>
        private void checkBox_viewPassword_Checked(object sender, RoutedEventArgs e)
        {
            syncPasswordPairs();
            MyPasswordBox.Visibility = System.Windows.Visibility.Collapsed;
            textBox_password.Visibility = System.Windows.Visibility.Visible;

            MyPasswordBox2.Visibility = System.Windows.Visibility.Collapsed;
            textBox_password2.Visibility = System.Windows.Visibility.Visible;

            MyPasswordBox3.Visibility = System.Windows.Visibility.Collapsed;
            textBox_password3.Visibility = System.Windows.Visibility.Visible;

            MyPasswordBox4.Visibility = System.Windows.Visibility.Collapsed;
            textBox_password4.Visibility = System.Windows.Visibility.Visible;

            MyPasswordBox5.Visibility = System.Windows.Visibility.Collapsed;
            textBox_password5.Visibility = System.Windows.Visibility.Visible;
            // Focus moves to the first row's text box, which is now the visible control.
            textBox_password.Focus();
        }

        /// <summary>
        /// Reverses the Checked handler. The sync runs while the text boxes are still visible, so
        /// their edits reach the masked boxes before those are shown again.
        /// </summary>
        private void checkBox_viewPassword_Unchecked(object sender, RoutedEventArgs e)
        {
            syncPasswordPairs();
            MyPasswordBox.Visibility = System.Windows.Visibility.Visible;
            textBox_password.Visibility = System.Windows.Visibility.Collapsed;

            MyPasswordBox2.Visibility = System.Windows.Visibility.Visible;
            textBox_password2.Visibility = System.Windows.Visibility.Collapsed;

            MyPasswordBox3.Visibility = System.Windows.Visibility.Visible;
            textBox_password3.Visibility = System.Windows.Visibility.Collapsed;

            MyPasswordBox4.Visibility = System.Windows.Visibility.Visible;
            textBox_password4.Visibility = System.Windows.Visibility.Collapsed;

            MyPasswordBox5.Visibility = System.Windows.Visibility.Visible;
            textBox_password5.Visibility = System.Windows.Visibility.Collapsed;
            // Focus returns to the first masked box, now the visible control of row 1.
            MyPasswordBox.Focus();
        }

        /// <summary>
        /// Copies each password row from the box on screen to its hidden twin, so both hold what
        /// the user typed whichever one setDB and updateDB read.
        /// </summary>
        private void syncPasswordPairs()
        {
            // Both arrays list rows 1 to 5 in the same order, and the loop pairs them by index.
            PasswordBox[] passwordBoxes = { MyPasswordBox, MyPasswordBox2, MyPasswordBox3, MyPasswordBox4, MyPasswordBox5 };
            TextBox[] textBoxes = { textBox_password, textBox_password2, textBox_password3, textBox_password4, textBox_password5 };
            for (int i = 0; i < passwordBoxes.Length; i++)
            {
                // The visible control is the source. A visible text box means view mode, so its
                // text wins; otherwise the masked box's password is copied into the text box.
                if (textBoxes[i].Visibility == System.Windows.Visibility.Visible)
                {
                    passwordBoxes[i].Password = textBoxes[i].Text;
                }
                else
                {
                    textBoxes[i].Text = passwordBoxes[i].Password;
                }
            }
        }

        /// <summary>
        /// Saves the dialog in a fixed order: sync password pairs, require a title, reject a
        /// duplicate title, fill empty row labels with defaults, write to the database, compute the
        /// category flag, reset the fields and close. Any early return leaves the dialog open with
        /// its input.
        /// </summary>
        private void button_OK_Click(object sender, RoutedEventArgs e)
        {
            // Syncing first makes the values read by setDB and updateDB match what the user sees,
            // in view mode or masked mode.
            syncPasswordPairs();
            // An empty title shows a warning and the dialog stays open.
            if (textBox_title.Text == null || textBox_title.Text.Length < 1)
            {
                MessageBox.Show("タイトルの入力は必須です。",
                    Properties.Resources.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }

            if (!mEditFlag)
            {
                // The comparison is exact and case sensitive, against the decrypted titles of
                // every stored item.
                if (mItemsList.IndexOf(textBox_title.Text) >= 0)
                {
                    MessageBox.Show("既に同じ名称が存在します。",
                        Properties.Resources.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }
            else
            {
                // An edited item may keep its own title: editing "Mail" and saving it as "Mail"
                // passes, while renaming it to an existing "Bank" is refused.
                if (mItemsList.IndexOf(textBox_title.Text) >= 0 && !textBox_title.Text.Equals(mOrgTitle))
                {
                    MessageBox.Show("既に同じ名称が存在します。",
                        Properties.Resources.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Warning);
                    return;
                }
            }

            //入力項目名を初期化
            if (label_input_userId.Text.Length < 1)
            {
                label_input_userId.Text = Properties.Resources.Default_UserId;
            }
            if (label_input_userId2.Text.Length < 1)
            {
                label_input_userId2.Text = Properties.Resources.Default_UserId2;
            }
            if (label_input_userId3.Text.Length < 1)
            {
                label_input_userId3.Text = Properties.Resources.Default_UserId3;
            }
            if (label_input_userId4.Text.Length < 1)
            {
                label_input_userId4.Text = Properties.Resources.Default_UserId4;
            }
            if (label_input_userId5.Text.Length < 1)
            {
                label_input_userId5.Text = Properties.Resources.Default_UserId5;
            }
            if (label_input_password.Text.Length < 1)
            {
                label_input_password.Text = Properties.Resources.Default_Password;
            }
            if (label_input_password2.Text.Length < 1)
            {
                label_input_password2.Text = Properties.Resources.Default_Password2;
            }
            if (label_input_password3.Text.Length < 1)
            {
                label_input_password3.Text = Properties.Resources.Default_Password3;
            }
            if (label_input_password4.Text.Length < 1)
            {
                label_input_password4.Text = Properties.Resources.Default_Password4;
            }
            if (label_input_password5.Text.Length < 1)
            {
                label_input_password5.Text = Properties.Resources.Default_Password5;
            }
            if (label_input_url.Text.Length < 1)
            {
                label_input_url.Text = Properties.Resources.Default_Url;
            }
            if (label_input_url2.Text.Length < 1)
            {
                label_input_url2.Text = Properties.Resources.Default_Url2;
            }
            if (label_input_url3.Text.Length < 1)
            {
                label_input_url3.Text = Properties.Resources.Default_Url3;
            }
            if (label_input_url4.Text.Length < 1)
            {
                label_input_url4.Text = Properties.Resources.Default_Url4;
            }
            if (label_input_url5.Text.Length < 1)
            {
                label_input_url5.Text = Properties.Resources.Default_Url5;
            }

            if (!mEditFlag)
            {
                // A failed insert has been shown already; the dialog stays open with what was
                // typed.
                if (!setDB())
                {
                    return;
                }
            }
            else
            {
                // updateDB returns no result; an exception thrown by it leaves this handler before
                // DialogResult is set, so the dialog stays open.
                updateDB();
            }

            var listBox = getListBox();
            // Cast<string> needs every selected entry to be a string. For example, a dialog opened
            // from "Bank" and saved under "Mail" alone gives false.
            bool stillSelectedFlag = listBox.SelectedItems.Cast<string>().Any(item => item.Equals(orgSelectedCategory));
            Flag_orgSelectedCategoryStillSelected = stillSelectedFlag;
            if (mEditFlag)
            {
                // Editing always reports true, whatever categories are checked.
                Flag_orgSelectedCategoryStillSelected = true;
            }

            // Labels go back to their resource defaults and the ID, URL and plain password text
            // boxes are cleared before the dialog closes.
            initializeText();
            // Setting DialogResult closes a window shown with ShowDialog and hands true to the
            // caller.
            DialogResult = true;
        }

        /// <summary>
        /// Resets every row label to its resource default and clears the ID, URL and plain password
        /// text boxes. Title, remarks and the PasswordBox controls keep their contents.
        /// </summary>
        private void initializeText()
        {
            label_input_userId.Text = Properties.Resources.Default_UserId;
            label_input_userId2.Text = Properties.Resources.Default_UserId2;
            label_input_userId3.Text = Properties.Resources.Default_UserId3;
            label_input_userId4.Text = Properties.Resources.Default_UserId4;
            label_input_userId5.Text = Properties.Resources.Default_UserId5;
            label_input_password.Text = Properties.Resources.Default_Password;
            label_input_password2.Text = Properties.Resources.Default_Password2;
            label_input_password3.Text = Properties.Resources.Default_Password3;
            label_input_password4.Text = Properties.Resources.Default_Password4;
            label_input_password5.Text = Properties.Resources.Default_Password5;
            label_input_url.Text = Properties.Resources.Default_Url;
            label_input_url2.Text = Properties.Resources.Default_Url2;
            label_input_url3.Text = Properties.Resources.Default_Url3;
            label_input_url4.Text = Properties.Resources.Default_Url4;
            label_input_url5.Text = Properties.Resources.Default_Url5;

            textBox_password.Text = null;
            textBox_password2.Text = null;
            textBox_password3.Text = null;
            textBox_password4.Text = null;
            textBox_password5.Text = null;
            textBox_url.Text = null;
            textBox_url2.Text = null;
            textBox_url3.Text = null;
            textBox_url4.Text = null;
            textBox_url5.Text = null;
            textBox_userId.Text = null;
            textBox_userId2.Text = null;
            textBox_userId3.Text = null;
            textBox_userId4.Text = null;
            textBox_userId5.Text = null;
        }

        private void button_Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Closes the dialog without writing anything; Flag_orgSelectedCategoryStillSelected
            // keeps its default false.
            DialogResult = false;
        }

        /// <summary>
        /// Inserts one item row into new_table and one order row per checked category, all on one
        /// connection. It returns false only when the item insert throws SQLiteException. An
        /// order-row failure is shown and skipped, and the method still returns true.
        /// </summary>
        private bool setDB()
        {
            string title = textBox_title.Text;
            string id = textBox_userId.Text;
            // The first password is read from the PasswordBox. Rows 2 to 5 are read from their
            // TextBox twins, which syncPasswordPairs has brought in step.
            string pass = MyPasswordBox.Password;
            string url = textBox_url.Text;
            string remarks = textBox_remarks.Text;

            var listBox = getListBox();
            IList items = listBox.SelectedItems;
            // After the loop this holds the last selected category. With nothing selected it is
            // never assigned, and the stored Category is the encrypted marker alone.
            string selectedItem = "";
            for (int i = 0; i < items.Count; i++)
            {
                selectedItem = items[i].ToString();
            }

            // InsertとかUpdateとかDeleteする場合はExecuteNonQuery
            string connectionString = "Data Source=" + mDbPath + ";Version=3;";
            using (var connection = new SQLiteConnection(connectionString))
            using (SQLiteCommand command = connection.CreateCommand())
            {
                connection.Open();

                // Each count runs from 1 to 5 and is stored as text: the first row plus each
                // visible row from 2 to 5. With ID rows 2 and 3 visible and 4 and 5 hidden, IdNum
                // is "3".
                var userIdNum = getUserIdGridVisibleNum();
                var cntUserIdNum = userIdNum.ToString();

                string id_title = label_input_userId.Text;
                string id2_title = label_input_userId2.Text;
                string id3_title = label_input_userId3.Text;

                // Rows 2 and 3 are read and encrypted even when collapsed; only the count records
                // whether they are shown.
                string id2 = textBox_userId2.Text;
                string id3 = textBox_userId3.Text;

                var passNum = getPasswordGridVisibleNum();
                var cntPassNum = passNum.ToString();

                string pass_title = label_input_password.Text;
                string pass2_title = label_input_password2.Text;
                string pass3_title = label_input_password3.Text;

                string pass2 = textBox_password2.Text;
                string pass3 = textBox_password3.Text;

                var urlNum = getUrlGridVisibleNum();
                var cntUrlNum = urlNum.ToString();

                string url_title = label_input_url.Text;
                string url2_title = label_input_url2.Text;
                string url3_title = label_input_url3.Text;

                string url2 = textBox_url2.Text;
                string url3 = textBox_url3.Text;

                // The "+[category]" marker is appended to the category name before encryption, the
                // same form the order table and updateDB use.
                string encTitle = AES256Cipher.encryptString(title);
                string encCategory = AES256Cipher.encryptString(selectedItem + "+[category]");

                // Only the first ID and first password get the two-layer doubleEncryption; every
                // other value gets the single static layer.
                string encId = doubleEncryption(id);
                string encId2 = AES256Cipher.encryptString(id2);
                string encId3 = AES256Cipher.encryptString(id3);
                // Rows 4 and 5 have no columns of their own. A hidden row keeps Const.NOT_SHOW for
                // its label and value; a visible row gets its encrypted label and value.
                string enc_Id4_title = Const.NOT_SHOW;
                string enc_Id5_title = Const.NOT_SHOW;
                string enc_Id4 = Const.NOT_SHOW;
                string enc_Id5 = Const.NOT_SHOW;
                string encId_title = AES256Cipher.encryptString(id_title);
                string encId2_title = AES256Cipher.encryptString(id2_title);
                string encId3_title = AES256Cipher.encryptString(id3_title);
                if (stack_grid_input_userId4.Visibility == System.Windows.Visibility.Visible)
                {
                    enc_Id4_title = AES256Cipher.encryptString(label_input_userId4.Text);
                    enc_Id4 = AES256Cipher.encryptString(textBox_userId4.Text);
                }
                if (stack_grid_input_userId5.Visibility == System.Windows.Visibility.Visible)
                {
                    enc_Id5_title = AES256Cipher.encryptString(label_input_userId5.Text);
                    enc_Id5 = AES256Cipher.encryptString(textBox_userId5.Text);
                }
                // The third-row title and value columns hold rows 3, 4 and 5 joined by
                // Const.KUGIRI. With rows 4 and 5 hidden, Id3 becomes enc(id3) + KUGIRI + NOT_SHOW
                // + KUGIRI + NOT_SHOW, so readers must split on KUGIRI to get rows 4 and 5 back.
                encId3_title = encId3_title + Const.KUGIRI
                                            + enc_Id4_title + Const.KUGIRI
                                            + enc_Id5_title;
                encId3 = encId3 + Const.KUGIRI
                                + enc_Id4 + Const.KUGIRI
                                + enc_Id5;

                string encPass = doubleEncryption(pass);
                string encPass2 = AES256Cipher.encryptString(pass2);
                string encPass3 = AES256Cipher.encryptString(pass3);
                string enc_Pass4_title = Const.NOT_SHOW;
                string enc_Pass5_title = Const.NOT_SHOW;
                string enc_Pass4 = Const.NOT_SHOW;
                string enc_Pass5 = Const.NOT_SHOW;
                string encPass_title = AES256Cipher.encryptString(pass_title);
                string encPass2_title = AES256Cipher.encryptString(pass2_title);
                string encPass3_title = AES256Cipher.encryptString(pass3_title);
                if (stack_grid_input_Password4.Visibility == System.Windows.Visibility.Visible)
                {
                    enc_Pass4_title = AES256Cipher.encryptString(label_input_password4.Text);
                    enc_Pass4 = AES256Cipher.encryptString(textBox_password4.Text);
                }
                if (stack_grid_input_Password5.Visibility == System.Windows.Visibility.Visible)
                {
                    enc_Pass5_title = AES256Cipher.encryptString(label_input_password5.Text);
                    enc_Pass5 = AES256Cipher.encryptString(textBox_password5.Text);
                }
                // Password rows 3 to 5 are packed the same way into Pass3Title and Pass3.
                encPass3_title = encPass3_title + Const.KUGIRI
                                                + enc_Pass4_title + Const.KUGIRI
                                                + enc_Pass5_title;
                encPass3 = encPass3 + Const.KUGIRI
                                    + enc_Pass4 + Const.KUGIRI
                                    + enc_Pass5;

                string encUrl = AES256Cipher.encryptString(url);
                string encUrl2 = AES256Cipher.encryptString(url2);
                string encUrl3 = AES256Cipher.encryptString(url3);
                string enc_Url4_title = Const.NOT_SHOW;
                string enc_Url5_title = Const.NOT_SHOW;
                string enc_Url4 = Const.NOT_SHOW;
                string enc_Url5 = Const.NOT_SHOW;
                string encUrl_title = AES256Cipher.encryptString(url_title);
                string encUrl2_title = AES256Cipher.encryptString(url2_title);
                string encUrl3_title = AES256Cipher.encryptString(url3_title);
                if (stack_grid_input_Url4.Visibility == System.Windows.Visibility.Visible)
                {
                    enc_Url4_title = AES256Cipher.encryptString(label_input_url4.Text);
                    enc_Url4 = AES256Cipher.encryptString(textBox_url4.Text);
                }
                if (stack_grid_input_Url5.Visibility == System.Windows.Visibility.Visible)
                {
                    enc_Url5_title = AES256Cipher.encryptString(label_input_url5.Text);
                    enc_Url5 = AES256Cipher.encryptString(textBox_url5.Text);
                }
                // URL rows 3 to 5 are packed the same way into Url3Title and Url3.
                encUrl3_title = encUrl3_title + Const.KUGIRI
                                              + enc_Url4_title + Const.KUGIRI
                                              + enc_Url5_title;
                encUrl3 = encUrl3 + Const.KUGIRI
                                  + enc_Url4 + Const.KUGIRI
                                  + enc_Url5;

                // The creation time is stored encrypted, like the other text columns.
                string encDateTime = AES256Cipher.encryptString(Util.createDateTimeString());
                string encRemarks = AES256Cipher.encryptString(remarks);

                // Categoryflag 'Item', Openflag 'Close' and NewOld 'New' are literals, as are the
                // Pic, IconSrc and Drawable values written for every new item. Every other value
                // goes in through a parameter.
                command.CommandText = "INSERT INTO new_table (Title, Category, Categoryflag, Openflag, NewOld, IdNum, IdTitle, Id2Title, Id3title, Id, Id2, Id3, PassNum, PassTitle, Pass2Title, Pass3Title, Pass, Pass2, Pass3, UrlNum, UrlTitle, Url2Title, Url3Title, Url, Url2, Url3, Pic1, Pic2, Pic3, IconSrc, Drawable, UpdatedDateTime, Option1, Option2, Option3, Remarks) VALUES (@Title, @Category, 'Item', 'Close', 'New', @IdNum, @IdTitle, @Id2Title, @Id3Title, @Id, @Id2, @Id3, @PassNum, @PassTitle, @Pass2Title, @Pass3Title, @Pass, @Pass2, @Pass3, @UrlNum, @UrlTitle, @Url2Title, @Url3Title, @Url, @Url2, @Url3, 'null', 'null', 'null', 'DU5RWsZhYvmXZGsW37urLA==', 'KFcjHqz+Ldt9oFwRy8bIfw==', @UpdatedDateTime, @Option1, @Option2, @Option3, @Remarks)";
                command.Parameters.AddWithValue("@Title", encTitle);
                command.Parameters.AddWithValue("@Category", encCategory);
                command.Parameters.AddWithValue("@IdNum", cntUserIdNum);
                command.Parameters.AddWithValue("@IdTitle", encId_title);
                command.Parameters.AddWithValue("@Id2Title", encId2_title);
                command.Parameters.AddWithValue("@Id3Title", encId3_title);
                command.Parameters.AddWithValue("@Id", encId);
                command.Parameters.AddWithValue("@Id2", encId2);
                command.Parameters.AddWithValue("@Id3", encId3);
                command.Parameters.AddWithValue("@PassNum", cntPassNum);
                command.Parameters.AddWithValue("@PassTitle", encPass_title);
                command.Parameters.AddWithValue("@Pass2Title", encPass2_title);
                command.Parameters.AddWithValue("@Pass3Title", encPass3_title);
                command.Parameters.AddWithValue("@Pass", encPass);
                command.Parameters.AddWithValue("@Pass2", encPass2);
                command.Parameters.AddWithValue("@Pass3", encPass3);
                command.Parameters.AddWithValue("@UrlNum", cntUrlNum);
                command.Parameters.AddWithValue("@UrlTitle", encUrl_title);
                command.Parameters.AddWithValue("@Url2Title", encUrl2_title);
                command.Parameters.AddWithValue("@Url3Title", encUrl3_title);
                command.Parameters.AddWithValue("@Url", encUrl);
                command.Parameters.AddWithValue("@Url2", encUrl2);
                command.Parameters.AddWithValue("@Url3", encUrl3);
                command.Parameters.AddWithValue("@UpdatedDateTime", encDateTime);
                // A new item stores DBUtil.ENC_EMPTY in all three option columns.
                command.Parameters.AddWithValue("@Option1", DBUtil.ENC_EMPTY);
                command.Parameters.AddWithValue("@Option2", DBUtil.ENC_EMPTY);
                command.Parameters.AddWithValue("@Option3", DBUtil.ENC_EMPTY);
                command.Parameters.AddWithValue("@Remarks", encRemarks);
                // A failed insert shows a message and returns false, and no order rows are
                // written for the item that was not saved.
                try
                {
                    command.ExecuteNonQuery();
                }
                catch (SQLiteException)
                {
                    MessageBox.Show(Properties.Resources.SQLiteToJsonPleaseSave, Properties.Resources.ApplicationName, MessageBoxButton.OK, MessageBoxImage.Information);
                    return false;
                }

                // Order rows are added only after the item row is in. Each checked category gets
                // its current highest order id plus one: if the highest id is 4, the new row gets
                // "5", stored as text.
                foreach (var item in items)
                {
                    selectedItem = item.ToString();

                    string encCategoryItem = AES256Cipher.encryptString(selectedItem + "+[category]");
                    int orderId = DBUtil.getMaxOrderId_itemOrderTable(mDbPath, encCategoryItem);

                    // The item insert's parameters are cleared before the same command is reused
                    // for the order table.
                    command.Parameters.Clear();
                    command.CommandText = "INSERT INTO " + DBUtil.TABLE_ITEM_ORDER + " (Title, Category, " + DBUtil.ORDER_ID + ") VALUES (@Title, @Category, @OrderId)";
                    command.Parameters.AddWithValue("@Title", encTitle);
                    command.Parameters.AddWithValue("@Category", encCategoryItem);
                    command.Parameters.AddWithValue("@OrderId", (orderId + 1).ToString());
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (SQLiteException ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }

                connection.Close();
            }
            return true;
        }

        /// <summary>
        /// Rewrites the new_table row whose encrypted Title equals the encrypted mOrgTitle, then
        /// aligns the order table with the checked categories. The match depends on encryptString
        /// returning the same text for the same input each time. Exceptions from the new_table
        /// update and from the order-table update and delete are not caught here.
        /// </summary>
        private void updateDB()
        {
            string title = textBox_title.Text;
            string id = textBox_userId.Text;
            string pass = MyPasswordBox.Password;
            string url = textBox_url.Text;
            string remarks = textBox_remarks.Text;

            // This is the list box's live SelectedItems collection; both branches and the loops
            // below read it.
            var listBox = getListBox();
            IList items = listBox.SelectedItems;

            // InsertとかUpdateとかDeleteする場合はExecuteNonQuery
            string connectionString = "Data Source=" + mDbPath + ";Version=3;";

            using (var connection = new SQLiteConnection(connectionString))
            using (SQLiteCommand command = connection.CreateCommand())
            {
                connection.Open();
                if (!mIsUpperV4)
                {
                    // The category written is the last checked entry. Indexing needs at least one
                    // selection, and Popup_Closed adds the unclassified entry when the popup
                    // closes with nothing checked.
                    string selectedItem = items[items.Count - 1].ToString();
                    // Only the basic columns change; the count, label, extra-row, time and option
                    // columns keep their stored values.
                    command.CommandText = "UPDATE new_table "
                                            + "SET Title=@Title"
                                            + ", Category=@Category"
                                            + ", Id=@Id"
                                            + ", Pass=@Pass"
                                            + ", Url=@Url"
                                            + ", Remarks=@Remarks"
                                            + " WHERE Categoryflag='Item' AND Title=@OrgTitle";
                    command.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
                    command.Parameters.AddWithValue("@Category", AES256Cipher.encryptString(selectedItem + "+[category]"));
                    command.Parameters.AddWithValue("@Id", doubleEncryption(id));
                    command.Parameters.AddWithValue("@Pass", doubleEncryption(pass));
                    command.Parameters.AddWithValue("@Url", AES256Cipher.encryptString(url));
                    command.Parameters.AddWithValue("@Remarks", AES256Cipher.encryptString(remarks));
                    command.Parameters.AddWithValue("@OrgTitle", AES256Cipher.encryptString(mOrgTitle));
                    command.ExecuteNonQuery();
                }
                else
                {

                    // Full branch: every column is computed as setDB computes it for a new row,
                    // including the Const.KUGIRI packing of rows 3 to 5.
                    string selectedItem = items[items.Count - 1].ToString();

                    var userIdNum = getUserIdGridVisibleNum();
                    var cntUserIdNum = userIdNum.ToString();

                    string id_title = label_input_userId.Text;
                    string id2_title = label_input_userId2.Text;
                    string id3_title = label_input_userId3.Text;

                    string id2 = textBox_userId2.Text;
                    string id3 = textBox_userId3.Text;

                    var passNum = getPasswordGridVisibleNum();
                    var cntPassNum = passNum.ToString();

                    string pass_title = label_input_password.Text;
                    string pass2_title = label_input_password2.Text;
                    string pass3_title = label_input_password3.Text;

                    string pass2 = textBox_password2.Text;
                    string pass3 = textBox_password3.Text;

                    var urlNum = getUrlGridVisibleNum();
                    var cntUrlNum = urlNum.ToString();

                    string url_title = label_input_url.Text;
                    string url2_title = label_input_url2.Text;
                    string url3_title = label_input_url3.Text;

                    string url2 = textBox_url2.Text;
                    string url3 = textBox_url3.Text;

                    // Defaults for hidden rows 4 and 5; below, only rows that are shown replace
                    // them.
                    string enc_Id4_title = Const.NOT_SHOW;
                    string enc_Id5_title = Const.NOT_SHOW;
                    string enc_Id4 = Const.NOT_SHOW;
                    string enc_Id5 = Const.NOT_SHOW;
                    string enc_Pass4_title = Const.NOT_SHOW;
                    string enc_Pass5_title = Const.NOT_SHOW;
                    string enc_Pass4 = Const.NOT_SHOW;
                    string enc_Pass5 = Const.NOT_SHOW;
                    string enc_Url4_title = Const.NOT_SHOW;
                    string enc_Url5_title = Const.NOT_SHOW;
                    string enc_Url4 = Const.NOT_SHOW;
                    string enc_Url5 = Const.NOT_SHOW;
                    if (stack_grid_input_userId4.Visibility == System.Windows.Visibility.Visible)
                    {
                        enc_Id4_title = AES256Cipher.encryptString(label_input_userId4.Text);
                        enc_Id4 = AES256Cipher.encryptString(textBox_userId4.Text);
                    }
                    if (stack_grid_input_userId5.Visibility == System.Windows.Visibility.Visible)
                    {
                        enc_Id5_title = AES256Cipher.encryptString(label_input_userId5.Text);
                        enc_Id5 = AES256Cipher.encryptString(textBox_userId5.Text);
                    }

                    // The variables are reused. id3_title and id3 now hold the packed, already
                    // encrypted text and are passed to the command as they are, not encrypted
                    // again.
                    id3_title = AES256Cipher.encryptString(id3_title) + Const.KUGIRI
                                                                      + enc_Id4_title + Const.KUGIRI
                                                                      + enc_Id5_title;
                    id3 = AES256Cipher.encryptString(id3) + Const.KUGIRI
                                                          + enc_Id4 + Const.KUGIRI
                                                          + enc_Id5;

                    if (stack_grid_input_Password4.Visibility == System.Windows.Visibility.Visible)
                    {
                        enc_Pass4_title = AES256Cipher.encryptString(label_input_password4.Text);
                        enc_Pass4 = AES256Cipher.encryptString(textBox_password4.Text);
                    }
                    if (stack_grid_input_Password5.Visibility == System.Windows.Visibility.Visible)
                    {
                        enc_Pass5_title = AES256Cipher.encryptString(label_input_password5.Text);
                        enc_Pass5 = AES256Cipher.encryptString(textBox_password5.Text);
                    }
                    pass3_title = AES256Cipher.encryptString(pass3_title) + Const.KUGIRI
                                                                          + enc_Pass4_title + Const.KUGIRI
                                                                          + enc_Pass5_title;
                    pass3 = AES256Cipher.encryptString(pass3) + Const.KUGIRI
                                                              + enc_Pass4 + Const.KUGIRI
                                                              + enc_Pass5;

                    if (stack_grid_input_Url4.Visibility == System.Windows.Visibility.Visible)
                    {
                        enc_Url4_title = AES256Cipher.encryptString(label_input_url4.Text);
                        enc_Url4 = AES256Cipher.encryptString(textBox_url4.Text);
                    }
                    if (stack_grid_input_Url5.Visibility == System.Windows.Visibility.Visible)
                    {
                        enc_Url5_title = AES256Cipher.encryptString(label_input_url5.Text);
                        enc_Url5 = AES256Cipher.encryptString(textBox_url5.Text);
                    }
                    url3_title = AES256Cipher.encryptString(url3_title) + Const.KUGIRI
                                                                        + enc_Url4_title + Const.KUGIRI
                                                                        + enc_Url5_title;
                    url3 = AES256Cipher.encryptString(url3) + Const.KUGIRI
                                                            + enc_Url4 + Const.KUGIRI
                                                            + enc_Url5;

                    command.CommandText = "UPDATE new_table "
                                            + "SET Title=@Title"
                                            + ", Category=@Category"
                                            + ", IdNum=@IdNum"
                                            + ", IdTitle=@IdTitle"
                                            + ", Id=@Id"
                                            + ", Id2Title=@Id2Title"
                                            + ", Id2=@Id2"
                                            + ", Id3Title=@Id3Title"
                                            + ", Id3=@Id3"
                                            + ", PassNum=@PassNum"
                                            + ", PassTitle=@PassTitle"
                                            + ", Pass=@Pass"
                                            + ", Pass2Title=@Pass2Title"
                                            + ", Pass2=@Pass2"
                                            + ", Pass3Title=@Pass3Title"
                                            + ", Pass3=@Pass3"
                                            + ", UrlNum=@UrlNum"
                                            + ", UrlTitle=@UrlTitle"
                                            + ", Url=@Url"
                                            + ", Url2Title=@Url2Title"
                                            + ", Url2=@Url2"
                                            + ", Url3Title=@Url3Title"
                                            + ", Url3=@Url3"
                                            + ", UpdatedDateTime=@UpdatedDateTime"
                                            + ", Option1=@Option1"
                                            + ", Option2=@Option2"
                                            + ", Option3=@Option3"
                                            + ", Remarks=@Remarks WHERE Categoryflag='Item' AND Title=@OrgTitle";
                    command.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
                    command.Parameters.AddWithValue("@Category", AES256Cipher.encryptString(selectedItem + "+[category]"));
                    command.Parameters.AddWithValue("@IdNum", cntUserIdNum);
                    command.Parameters.AddWithValue("@IdTitle", AES256Cipher.encryptString(id_title));
                    command.Parameters.AddWithValue("@Id", doubleEncryption(id));
                    command.Parameters.AddWithValue("@Id2Title", AES256Cipher.encryptString(id2_title));
                    command.Parameters.AddWithValue("@Id2", AES256Cipher.encryptString(id2));
                    command.Parameters.AddWithValue("@Id3Title", id3_title);
                    command.Parameters.AddWithValue("@Id3", id3);
                    command.Parameters.AddWithValue("@PassNum", cntPassNum);
                    command.Parameters.AddWithValue("@PassTitle", AES256Cipher.encryptString(pass_title));
                    command.Parameters.AddWithValue("@Pass", doubleEncryption(pass));
                    command.Parameters.AddWithValue("@Pass2Title", AES256Cipher.encryptString(pass2_title));
                    command.Parameters.AddWithValue("@Pass2", AES256Cipher.encryptString(pass2));
                    command.Parameters.AddWithValue("@Pass3Title", pass3_title);
                    command.Parameters.AddWithValue("@Pass3", pass3);
                    command.Parameters.AddWithValue("@UrlNum", cntUrlNum);
                    command.Parameters.AddWithValue("@UrlTitle", AES256Cipher.encryptString(url_title));
                    command.Parameters.AddWithValue("@Url", AES256Cipher.encryptString(url));
                    command.Parameters.AddWithValue("@Url2Title", AES256Cipher.encryptString(url2_title));
                    command.Parameters.AddWithValue("@Url2", AES256Cipher.encryptString(url2));
                    command.Parameters.AddWithValue("@Url3Title", url3_title);
                    command.Parameters.AddWithValue("@Url3", url3);
                    // Every save refreshes the update time and resets all three option columns.
                    command.Parameters.AddWithValue("@UpdatedDateTime", AES256Cipher.encryptString(Util.createDateTimeString()));
                    command.Parameters.AddWithValue("@Option1", AES256Cipher.encryptString(""));
                    command.Parameters.AddWithValue("@Option2", AES256Cipher.encryptString(""));
                    command.Parameters.AddWithValue("@Option3", AES256Cipher.encryptString(""));
                    command.Parameters.AddWithValue("@Remarks", AES256Cipher.encryptString(remarks));
                    command.Parameters.AddWithValue("@OrgTitle", AES256Cipher.encryptString(mOrgTitle));
                    command.ExecuteNonQuery();
                }


                // Categories checked
                foreach (var item in items)
                {
                    // Each checked category is handled on its own; the name gets the "+[category]"
                    // marker before encryption, as in new_table.
                    string category = item.ToString();

                    string encCategory = AES256Cipher.encryptString(category + "+[category]");

                    // The lookup uses the old title because order rows still carry it at this
                    // point; only new_table has been renamed. A checked category without a row
                    // gets a new row under the new title with the next order id. An existing row
                    // is renamed in place.
                    if (!DBUtil.isAlreadyExists_In_ItemOrderTable(mDbPath, AES256Cipher.encryptString(mOrgTitle), encCategory))
                    {
                        int orderId = DBUtil.getMaxOrderId_itemOrderTable(mDbPath, encCategory);

                        command.Parameters.Clear();
                        command.CommandText = "INSERT INTO " + DBUtil.TABLE_ITEM_ORDER + " (Title, Category, " + DBUtil.ORDER_ID + ") VALUES (@Title, @Category, @OrderId)";
                        command.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
                        command.Parameters.AddWithValue("@Category", encCategory);
                        command.Parameters.AddWithValue("@OrderId", (orderId + 1).ToString());
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (SQLiteException ex)
                        {
                            MessageBox.Show(ex.Message);
                        }
                    }
                    else
                    {
                        command.Parameters.Clear();
                        // Renaming in place keeps the stored order id, so the item stays at its
                        // position within that category.
                        command.CommandText = "UPDATE " + DBUtil.TABLE_ITEM_ORDER + " SET Title=@Title WHERE Title=@OrgTitle AND Category=@Category;";
                        command.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(title));
                        command.Parameters.AddWithValue("@OrgTitle", AES256Cipher.encryptString(mOrgTitle));
                        command.Parameters.AddWithValue("@Category", encCategory);
                        command.ExecuteNonQuery();
                    }
                }

                // Every listed category that is not checked loses this item's order row. Except
                // compares the entries by value, so a category that is both listed and checked is
                // left alone.
                var list_all_item = listBox.Items;

                var list_unchecked_items = list_all_item.Cast<object>().Except(items.Cast<object>());

                foreach (var item in list_unchecked_items)
                {
                    string encCategory = AES256Cipher.encryptString(item + "+[category]");

                    command.Parameters.Clear();
                    // Rows are matched by the original title. The rename loop above touched only
                    // checked categories, so rows in unchecked ones still carry that title.
                    command.CommandText = "DELETE FROM " + DBUtil.TABLE_ITEM_ORDER + " WHERE Title=@Title AND Category=@Category";
                    command.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(mOrgTitle));
                    command.Parameters.AddWithValue("@Category", encCategory);
                    command.ExecuteNonQuery();
                }

                connection.Close();
            }

            // Runs after the using block has disposed the connection, working from the database
            // path alone.
            DBUtil.deleteItemFrom_itemOrderTable_MultipleItems(mDbPath);
        }

        /// <summary>
        /// Counts the visible ID rows, from 1 to 5: the first row always counts and rows 2 to 5 add
        /// one each only when Visible, so Collapsed or Hidden rows are not counted.
        /// </summary>
        private int getUserIdGridVisibleNum()
        {
            int num = 1;

            if (stack_grid_input_userId2.Visibility == System.Windows.Visibility.Visible)
            {
                num++;
            }
            if (stack_grid_input_userId3.Visibility == System.Windows.Visibility.Visible)
            {
                num++;
            }
            if (stack_grid_input_userId4.Visibility == System.Windows.Visibility.Visible)
            {
                num++;
            }
            if (stack_grid_input_userId5.Visibility == System.Windows.Visibility.Visible)
            {
                num++;
            }

            return num;
        }

        /// <summary>
        /// Counts the visible password rows in the same way, from 1 to 5.
        /// </summary>
        private int getPasswordGridVisibleNum()
        {
            int num = 1;

            if (stack_grid_input_Password2.Visibility == System.Windows.Visibility.Visible)
            {
                num++;
            }
            if (stack_grid_input_Password3.Visibility == System.Windows.Visibility.Visible)
            {
                num++;
            }
            if (stack_grid_input_Password4.Visibility == System.Windows.Visibility.Visible)
            {
                num++;
            }
            if (stack_grid_input_Password5.Visibility == System.Windows.Visibility.Visible)
            {
                num++;
            }

            return num;
        }

        /// <summary>
        /// Counts the visible URL rows in the same way, from 1 to 5.
        /// </summary>
        private int getUrlGridVisibleNum()
        {
            int num = 1;

            if (stack_grid_input_Url2.Visibility == System.Windows.Visibility.Visible)
            {
                num++;
            }
            if (stack_grid_input_Url3.Visibility == System.Windows.Visibility.Visible)
            {
                num++;
            }
            if (stack_grid_input_Url4.Visibility == System.Windows.Visibility.Visible)
            {
                num++;
            }
            if (stack_grid_input_Url5.Visibility == System.Windows.Visibility.Visible)
            {
                num++;
            }

            return num;
        }

        /// <summary>
        /// For each kind, plus is enabled below five rows and minus above one. Three ID rows leave
        /// both ID buttons on; five turn ID plus off. It runs after every add or remove and at the
        /// end of each constructor.
        /// </summary>
        private void setEnableOrDisableButton()
        {
            if (getUserIdGridVisibleNum() == 1)
            {
                button_userId_plus.IsEnabled = true;
                button_userId_minus.IsEnabled = false;
            }
            else if (getUserIdGridVisibleNum() == 2)
            {
                button_userId_plus.IsEnabled = true;
                button_userId_minus.IsEnabled = true;
            }
            else if (getUserIdGridVisibleNum() == 3)
            {
                button_userId_plus.IsEnabled = true;
                button_userId_minus.IsEnabled = true;
            }
            else if (getUserIdGridVisibleNum() == 4)
            {
                button_userId_plus.IsEnabled = true;
                button_userId_minus.IsEnabled = true;
            }
            else if (getUserIdGridVisibleNum() == 5)
            {
                button_userId_plus.IsEnabled = false;
                button_userId_minus.IsEnabled = true;
            }

            if (getPasswordGridVisibleNum() == 1)
            {
                button_password_plus.IsEnabled = true;
                button_password_minus.IsEnabled = false;
            }
            else if (getPasswordGridVisibleNum() == 2)
            {
                button_password_plus.IsEnabled = true;
                button_password_minus.IsEnabled = true;
            }
            else if (getPasswordGridVisibleNum() == 3)
            {
                button_password_plus.IsEnabled = true;
                button_password_minus.IsEnabled = true;
            }
            else if (getPasswordGridVisibleNum() == 4)
            {
                button_password_plus.IsEnabled = true;
                button_password_minus.IsEnabled = true;
            }
            else if (getPasswordGridVisibleNum() == 5)
            {
                button_password_plus.IsEnabled = false;
                button_password_minus.IsEnabled = true;
            }

            if (getUrlGridVisibleNum() == 1)
            {
                button_url_plus.IsEnabled = true;
                button_url_minus.IsEnabled = false;
            }
            else if (getUrlGridVisibleNum() == 2)
            {
                button_url_plus.IsEnabled = true;
                button_url_minus.IsEnabled = true;
            }
            else if (getUrlGridVisibleNum() == 3)
            {
                button_url_plus.IsEnabled = true;
                button_url_minus.IsEnabled = true;
            }
            else if (getUrlGridVisibleNum() == 4)
            {
                button_url_plus.IsEnabled = true;
                button_url_minus.IsEnabled = true;
            }
            else if (getUrlGridVisibleNum() == 5)
            {
                button_url_plus.IsEnabled = false;
                button_url_minus.IsEnabled = true;
            }
        }

        /// <summary>
        /// Adds one step for each row beyond the first of each kind. Three ID rows, one URL row and
        /// two password rows give (3 + 1 + 2 - 3) x 38 = 114 added to the XAML height. Because it
        /// adds to the current height, another call would grow the window again.
        /// </summary>
        private void setDefaultHeight()
        {
            this.Height += (getUserIdGridVisibleNum() + getUrlGridVisibleNum() + getPasswordGridVisibleNum() - 3) * HEIGHT_STEP;
        }

        /// <summary>
        /// Grows the window by one step only while its height is under 600; rows added past that
        /// point share the existing height.
        /// </summary>
        private void addHeightStep()
        {
            if (this.Height < 600)
            {
                this.Height += HEIGHT_STEP;
            }
        }

        /// <summary>
        /// Shrinks the window by one step only while its height is over 600; at or under 600 the
        /// window keeps its size when a row is hidden.
        /// </summary>
        private void minusHeightStep()
        {
            if (this.Height > 600)
            {
                this.Height -= HEIGHT_STEP;
            }
        }

        /// <summary>
        /// Shows the lowest hidden ID row: with two rows visible, row 3 appears. At five rows no
        /// branch matches and only the button refresh runs. The count-based choice works because
        /// these buttons reveal and hide rows in order.
        /// </summary>
        private void button_userId_plus_Click(object sender, RoutedEventArgs e)
        {
            if (getUserIdGridVisibleNum() == 1)
            {
                stack_grid_input_userId2.Visibility = System.Windows.Visibility.Visible;
                addHeightStep();
            }
            else if (getUserIdGridVisibleNum() == 2)
            {
                stack_grid_input_userId3.Visibility = System.Windows.Visibility.Visible;
                addHeightStep();
            }
            else if (getUserIdGridVisibleNum() == 3)
            {
                stack_grid_input_userId4.Visibility = System.Windows.Visibility.Visible;
                addHeightStep();
            }
            else if (getUserIdGridVisibleNum() == 4)
            {
                stack_grid_input_userId5.Visibility = System.Windows.Visibility.Visible;
                addHeightStep();
            }

            setEnableOrDisableButton();
        }

        /// <summary>
        /// Hides the highest visible ID row; the first row never hides. With four visible, row 4
        /// collapses. Text in a hidden row stays in its box, and for rows 2 and 3 it is still
        /// saved.
        /// </summary>
        private void button_userId_minus_Click(object sender, RoutedEventArgs e)
        {
            if (getUserIdGridVisibleNum() == 5)
            {
                stack_grid_input_userId5.Visibility = System.Windows.Visibility.Collapsed;
                minusHeightStep();
            }
            else if (getUserIdGridVisibleNum() == 4)
            {
                stack_grid_input_userId4.Visibility = System.Windows.Visibility.Collapsed;
                minusHeightStep();
            }
            else if (getUserIdGridVisibleNum() == 3)
            {
                stack_grid_input_userId3.Visibility = System.Windows.Visibility.Collapsed;
                minusHeightStep();
            }
            else if (getUserIdGridVisibleNum() == 2)
            {
                stack_grid_input_userId2.Visibility = System.Windows.Visibility.Collapsed;
                minusHeightStep();
            }

            setEnableOrDisableButton();
        }

        /// <summary>
        /// Reveals the next password row in order, from row 2 up to row 5, exactly as the ID plus
        /// button does.
        /// </summary>
        private void button_password_plus_Click(object sender, RoutedEventArgs e)
        {
            if (getPasswordGridVisibleNum() == 1)
            {
                stack_grid_input_Password2.Visibility = System.Windows.Visibility.Visible;
                addHeightStep();
            }
            else if (getPasswordGridVisibleNum() == 2)
            {
                stack_grid_input_Password3.Visibility = System.Windows.Visibility.Visible;
                addHeightStep();
            }
            else if (getPasswordGridVisibleNum() == 3)
            {
                stack_grid_input_Password4.Visibility = System.Windows.Visibility.Visible;
                addHeightStep();
            }
            else if (getPasswordGridVisibleNum() == 4)
            {
                stack_grid_input_Password5.Visibility = System.Windows.Visibility.Visible;
                addHeightStep();
            }

            setEnableOrDisableButton();
        }

        /// <summary>
        /// Hides the highest visible password row, never the first, exactly as the ID minus button
        /// does.
        /// </summary>
        private void button_password_minus_Click(object sender, RoutedEventArgs e)
        {
            if (getPasswordGridVisibleNum() == 5)
            {
                stack_grid_input_Password5.Visibility = System.Windows.Visibility.Collapsed;
                minusHeightStep();
            }
            else if (getPasswordGridVisibleNum() == 4)
            {
                stack_grid_input_Password4.Visibility = System.Windows.Visibility.Collapsed;
                minusHeightStep();
            }
            else if (getPasswordGridVisibleNum() == 3)
            {
                stack_grid_input_Password3.Visibility = System.Windows.Visibility.Collapsed;
                minusHeightStep();
            }
            else if (getPasswordGridVisibleNum() == 2)
            {
                stack_grid_input_Password2.Visibility = System.Windows.Visibility.Collapsed;
                minusHeightStep();
            }

            setEnableOrDisableButton();
        }

        /// <summary>
        /// Reveals the next URL row in order, from row 2 up to row 5.
        /// </summary>
        private void button_url_plus_Click(object sender, RoutedEventArgs e)
        {
            if (getUrlGridVisibleNum() == 1)
            {
                stack_grid_input_Url2.Visibility = System.Windows.Visibility.Visible;
                addHeightStep();
            }
            else if (getUrlGridVisibleNum() == 2)
            {
                stack_grid_input_Url3.Visibility = System.Windows.Visibility.Visible;
                addHeightStep();
            }
            else if (getUrlGridVisibleNum() == 3)
            {
                stack_grid_input_Url4.Visibility = System.Windows.Visibility.Visible;
                addHeightStep();
            }
            else if (getUrlGridVisibleNum() == 4)
            {
                stack_grid_input_Url5.Visibility = System.Windows.Visibility.Visible;
                addHeightStep();
            }

            setEnableOrDisableButton();
        }

        /// <summary>
        /// Hides the highest visible URL row, never the first.
        /// </summary>
        private void button_url_minus_Click(object sender, RoutedEventArgs e)
        {
            if (getUrlGridVisibleNum() == 5)
            {
                stack_grid_input_Url5.Visibility = System.Windows.Visibility.Collapsed;
                minusHeightStep();
            }
            else if (getUrlGridVisibleNum() == 4)
            {
                stack_grid_input_Url4.Visibility = System.Windows.Visibility.Collapsed;
                minusHeightStep();
            }
            else if (getUrlGridVisibleNum() == 3)
            {
                stack_grid_input_Url3.Visibility = System.Windows.Visibility.Collapsed;
                minusHeightStep();
            }
            else if (getUrlGridVisibleNum() == 2)
            {
                stack_grid_input_Url2.Visibility = System.Windows.Visibility.Collapsed;
                minusHeightStep();
            }

            setEnableOrDisableButton();
        }

        /// <summary>
        /// Removes trailing characters that appear anywhere in Properties.Resources.Divider. They
        /// are treated as a set and stripped repeatedly until a character not in it is reached; the
        /// same characters inside the label stay. A null label is returned unchanged.
        /// </summary>
        private string modifyInputTitleString(string title)
        {
            if (title == null)
            {
                return title;
            }
            else
            {
                return title.TrimEnd(Properties.Resources.Divider.ToCharArray());
            }
        }

        /// <summary>
        /// Each of the five generate buttons passes its own row number to password_generation.
        /// </summary>
        private void button_pass_gen1_Click(object sender, RoutedEventArgs e)
        {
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

        private void button_pass_gen4_Click(object sender, RoutedEventArgs e)
        {
            password_generation(4);
        }

        private void button_pass_gen5_Click(object sender, RoutedEventArgs e)
        {
            password_generation(5);
        }

        /// <summary>
        /// Puts a fresh password into both controls of one row, so it shows in either mode. Numbers
        /// other than 2 to 5 fall through to the first row.
        /// </summary>
        private void password_generation(int num)
        {
            PasswordBox pb = MyPasswordBox;
            TextBox tb = textBox_password;

            if (num == 2)
            {
                pb = MyPasswordBox2;
                tb = textBox_password2;
            }
            else if (num == 3)
            {
                pb = MyPasswordBox3;
                tb = textBox_password3;
            }
            else if (num == 4)
            {
                pb = MyPasswordBox4;
                tb = textBox_password4;
            }
            else if (num == 5)
            {
                pb = MyPasswordBox5;
                tb = textBox_password5;
            }

            //パスワード作成開始
            string genPassword = password_generator_core();
            //パスワードボックスにセット
            pb.Password = genPassword;
            tb.Text = genPassword;
        }

        /// <summary>
        /// Builds a password of the configured length from the enabled character groups, drawing
        /// each character with a cryptographic random generator. Settings are read on every call,
        /// so changes made in PwGenSetting apply to the next click. A length of 0 gives an empty
        /// string.
        /// </summary>
        private string password_generator_core()
        {
            // 設定に従ってパスワードを作成。

            int len = Properties.Settings.Default.PasswordLength;
            bool number = Properties.Settings.Default.PasswordNum;
            bool lowalphabet = Properties.Settings.Default.PasswordLowerAlphabet;
            bool capalphabet = Properties.Settings.Default.PasswordCapitalAlphabet;
            bool signalphabet = Properties.Settings.Default.PasswordSign;

            //パスワード文字列
            string pw_strings = "";
            // The pool is the enabled groups joined end to end. Every position in it is equally
            // likely, so a larger group supplies more characters on average.
            if (number == true)     { pw_strings = pw_strings + "2345679"; }
            if (lowalphabet == true){ pw_strings = pw_strings + "abcdefghijknmpqrstuvwxyz"; }
            if (capalphabet == true){ pw_strings = pw_strings + "ABCEFGHJKLNMPQRSTUVWXYZ"; }
            if (signalphabet == true){ pw_strings = pw_strings + "#$-=?[[]-"; }

            // With every group off, the method returns the literal text "Error", which
            // password_generation then puts into the boxes like any password.
            if(number == false && lowalphabet == false && capalphabet == false && signalphabet == false)
            {
                return "Error";
            }

            StringBuilder result = new StringBuilder(len);

            //pw_stringsの中から文字を選ぶ
            using (var rng = new RNGCryptoServiceProvider())
            {
                for (int i = 0; i < len; i++)
                {
                    // pw_strings is not empty here, because at least one group is on.
                    int index = getRandomIndex(rng, pw_strings.Length);
                    char ch = pw_strings[index];

                    result.Append(ch);
                }
            }
            return result.ToString();

        }

        /// <summary>
        /// Returns an index in [0, max) without bias, and needs max above 0. Four random bytes form
        /// a uint, and values at or above the largest multiple of max are drawn again. For max 7,
        /// limit is 4294967292, so 0 to 4294967291 are kept and each remainder occurs 613566756
        /// times. The chance of a redraw stays under max / 2^32 per try.
        /// </summary>
        private static int getRandomIndex(RandomNumberGenerator rng, int max)
        {
            byte[] buffer = new byte[4];
            uint limit = uint.MaxValue - (uint.MaxValue % (uint)max);
            uint value;
            do
            {
                rng.GetBytes(buffer);
                // The byte order BitConverter uses follows the machine; for random bytes this does
                // not change the distribution.
                value = BitConverter.ToUInt32(buffer, 0);
            } while (value >= limit);
            return (int)(value % (uint)max);
        }

        /// <summary>
        /// Opens the password settings window without blocking this dialog. It sits 5 units below
        /// this window's top and 5 units past its right edge, and as an owned window it stays in
        /// front of this dialog.
        /// </summary>
        private void button1_Click(object sender, RoutedEventArgs e)
        {
            PwGenSetting pwGenSetting = new PwGenSetting();
            pwGenSetting.Top = this.Top + 5;
            pwGenSetting.Left = this.Left + this.Width + 5;
            pwGenSetting.Owner = this;
            pwGenSetting.Show();
        }

        /// <summary>
        /// The first ID and first password pass through here. They always get the static
        /// AES256Cipher layer, plus the outer mAes256cipher layer when one was given. setDB and
        /// updateDB both use it, so reading a value back needs the same layers.
        /// </summary>
        private string doubleEncryption(string data)
        {
            if (mAes256cipher == null) return AES256Cipher.encryptString(data);
            else return mAes256cipher.encryptString(AES256Cipher.encryptString(data));
        }

        /// <summary>
        /// Fills and preselects the category list once the combo box template is ready; nothing
        /// happens if the template has no "categoryToggleButton". Edit mode checks each original
        /// category. New-item mode selects orgSelectedCategory and writes it on the toggle button.
        /// </summary>
        private void comboBox_multicategory_Loaded(object sender, RoutedEventArgs e)
        {
            var comboBox = sender as ComboBox;

            var categoryToggleButton = comboBox.Template.FindName("categoryToggleButton", comboBox) as ToggleButton;

            // Now your ToggleButton is accessible.
            if (categoryToggleButton != null)
            {
                getAndSetCategoryTitle();

                var listBox = getListBox();
                if (mEditFlag)
                {
                    foreach (var category in orgSelectedCategories)
                    {
                        // Stored categories carry the "+[category]" marker; it is stripped so they
                        // match the plain names in the list.
                        listBox.SelectedItems.Add(category.Replace("+[category]", ""));
                    }
                }
                else
                {
                    // For a new item only one category is preselected, and the toggle button text
                    // is set here as well.
                    listBox.SelectedValue = orgSelectedCategory;
                    categoryToggleButton.Content = orgSelectedCategory;
                }
            }
        }

        /// <summary>
        /// Applies the template before searching it, so calls from a constructor, before the window
        /// is shown, still find the list box. FindName gives null when no element has that name,
        /// and an element of another type makes the cast throw.
        /// </summary>
        private ListBox getListBox()
        {
            comboBox_multicategory.ApplyTemplate();
            return (ListBox)comboBox_multicategory.Template.
                         FindName("categoryListBox", comboBox_multicategory);
        }

        /// <summary>
        /// Shows the checked category names on the toggle button, joined by ", " in the order of
        /// SelectedItems: "Bank" and "Mail" become "Bank, Mail". No selection gives an empty label.
        /// </summary>
        private void categoryListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

            var listBox = sender as System.Windows.Controls.ListBox;

            string toggleButtonContent = string.Join(", ", listBox.SelectedItems
                                                     .Cast<object>().Select(item => item.ToString()));


            var categoryToggleButton = comboBox_multicategory.Template.FindName("categoryToggleButton", comboBox_multicategory) as ToggleButton;
            categoryToggleButton.Content = toggleButtonContent;
        }

        /// <summary>
        /// When the popup closes with nothing checked, Properties.Resources.Unclassified is added
        /// to the selection, so a save made after the popup has been used has at least one
        /// category.
        /// </summary>
        private void Popup_Closed(object sender, EventArgs e)
        {
            var listBox = this.getListBox();
            if (listBox.SelectedItems.Count == 0)
            {
                listBox.SelectedItems.Add(Properties.Resources.Unclassified);
            }
        }
    }
}
