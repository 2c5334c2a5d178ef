/*
 * Reads and edits a local SQLite store in which titles and category names are kept encrypted by
 * AES256Cipher. Methods that take plain text encrypt it before querying, and methods that return
 * plain text decrypt the rows they read. Category names get "+[category]" appended before
 * encryption. The item-order table links each title to one or more categories, with an OrderId
 * that sets the order within a category. Each database method opens its own connection from
 * dbPath, so the helpers can be chained: deleting a category lists its titles, checks each against
 * Unclassified, moves or deletes rows, and then drops duplicate rows.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Windows;

namespace CalraDex
{
    class DBUtil
    {
        /// <summary>
        /// Ends in a newline, the same form fixEnc gives its results.
        /// </summary>
        public static string ENC_EMPTY = "3b6RUTRJAqDmgilS0QU3YQ==" + "\n";
        public static string TITLE = "Title";
        public static string CATEGORY = "Category";
        /// <summary>
        /// Column that tells category rows from item rows in new_table; getCategoryCount and
        /// getPlainCategoryNameList select rows where it is 'Category', the value of
        /// CATEGORY_FLAG_CATEGORY.
        /// </summary>
        public static string CATEGORY_FLAG = "Categoryflag";
        public static string CATEGORY_FLAG_ITEM = "Item";
        public static string CATEGORY_FLAG_CATEGORY = "Category";

        public static string OPEN_FLAG = "Openflag";
        public static string OPEN_FLAG_OPEN = "Open";
        public static string OPEN_FLAG_CLOSE = "Close";
        public static string NEWOLD = "NewOld";

        public static string NEWOLD_NEW = "New";
        public static string NEWOLD_OLD = "Old";
        public static string ID_NUM = "IdNum";
        public static string ID_TITLE = "IdTitle";
        public static string ID2_TITLE = "Id2Title";
        public static string ID3_TITLE = "Id3Title";
        public static string ID = "Id";
        public static string ID2 = "Id2";
        public static string ID3 = "Id3";

        public static string PW_NUM = "PassNum";
        public static string PW_TITLE = "PassTitle";
        public static string PW2_TITLE = "Pass2Title";
        public static string PW3_TITLE = "Pass3Title";
        public static string PW = "Pass";
        public static string PW2 = "Pass2";
        public static string PW3 = "Pass3";

        public static string URL_NUM = "UrlNum";
        public static string URL = "Url";
        public static string URL2 = "Url2";
        public static string URL3 = "Url3";
        public static string URL_TITLE = "UrlTitle";
        public static string URL2_TITLE = "Url2Title";
        public static string URL3_TITLE = "Url3Title";

        public static string REMARKS = "Remarks";

        public static string PIC1 = "Pic1";
        public static string PIC2 = "Pic2";
        public static string PIC3 = "Pic3";
        public static string PIC1TITLE = "Pic1Title";
        public static string PIC2TITLE = "Pic2Title";
        public static string PIC3TITLE = "Pic3Title";

        public static string ICON_SRC = "IconSrc";
        public static string ICON_SRC_VELTEVIK = "Inner";
        public static string ICON_SRC_PLUGIN = "Plugin";
        public static string ICON_SRC_NONE = "null";

        public static string ICON_DRAWABLE = "Drawable";
        public static string ICON_DRAWABLE_NONE = "icon_trans";
        public static string NUM_DEF = "VcGwjGdg5fgAHZUAKWujYg==" + "\n";
        public static string TABLE_BACKUP = "backuppass_table";
        public static string TABLE_AUTH = "auth_table";

        public static string SPLIT_KEY = "-<!>-";
        public static string TABLE_NEW = "new_table";
        public static string TABLE_ITEM_ORDER = "item_order_table";
        /// <summary>
        /// Same column name as ID_NUM; getPlainCategoryNameList orders the category rows of
        /// new_table by it.
        /// </summary>
        public static string CATEGORY_ORDER_ID = "IdNum";
        /// <summary>
        /// Position of a title within its category in item_order_table; lower values come first,
        /// and a moved entry takes the category's current maximum plus one.
        /// </summary>
        public static string ORDER_ID = "OrderId";

        public static string UPDATED_DATE_TIME = "UpdatedDateTime";

        public static string OPTION_1 = "Option1";

        public static string OPTION_2 = "Option2";
        public static string OPTION_3 = "Option3";

        /// <summary>
        /// v7で旧タイプの暗号化が存在したので、その修正
        /// </summary>
        public static string fixEnc(string base64String)
        {
            // When decryptString returns null, the input is kept as it is apart from newline
            // handling.
            string previousPlain = AES256Cipher.decryptString(base64String);
            if (previousPlain == null)
            {
                // Every newline is removed and exactly one is added at the end, e.g. "abc\n\n"
                // becomes "abc\n" and "ab\ncd" becomes "abcd\n".
                return base64String.Replace("\n", "") + "\n";
            }
            else
            {
                // Readable text is encrypted again with encryptString, so the result takes
                // whatever form encryptString currently produces, with one trailing newline.
                return AES256Cipher.encryptString(previousPlain).Replace("\n", "") + "\n";
            }


        }

        /// <summary>
        /// Returns the still-encrypted titles filed under one category, ordered by OrderId
        /// ascending. The category must already be in the encrypted "+[category]" form, as
        /// moveCategoryToUnclassifiedForDeleteCategory builds it.
        /// </summary>
        public static List<string> getBase64TitleList_in_itemOrderTable(
            string dbPath,
            string base64Category)
        {
            List<string> strlst = new List<string>();

            string dbConnectionString = "Data Source=" + dbPath + ";Version=3;";
            using (SQLiteConnection conn = new SQLiteConnection(dbConnectionString))
            using (SQLiteCommand command = conn.CreateCommand())
            {
                conn.Open();
                command.CommandText = "SELECT Title FROM item_order_table WHERE Category=@Category ORDER BY " + ORDER_ID + " ASC";
                command.Parameters.AddWithValue("@Category", base64Category);

                // A SQLiteException is swallowed, so a failed query yields the titles read so far,
                // or an empty list, rather than an error.
                try
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string itemValue = (string)reader[0];
                            strlst.Add(itemValue);


                        }

                    }


                }
                catch (SQLiteException)
                {
                    /*
                     * V9 local dbなのでAndroidのように即時マイグレーションできない
                     * ここで注意しても誰も見てくれない
                     * */
                }
                finally
                {
                    conn.Close();


                }

                
            }

            return strlst;
        }

        /// <summary>
        /// Returns the decrypted titles of rows that match both the encrypted title and the
        /// encrypted category; this is zero or one entry unless duplicate rows exist.
        /// </summary>
        public static string[] getItems_in_itemOrderTable(string dbPath, string base64Title, string base64Category)
        {
            List<string> strlst = new List<string>();

            string dbConnectionString = "Data Source=" + dbPath + ";Version=3;";
            using (SQLiteConnection conn = new SQLiteConnection(dbConnectionString))
            using (SQLiteCommand command = conn.CreateCommand())
            {
                conn.Open();
                command.CommandText = "SELECT Title FROM item_order_table WHERE Title=@Title AND Category=@Category";
                command.Parameters.AddWithValue("@Title", base64Title);
                command.Parameters.AddWithValue("@Category", base64Category);
                try
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            string itemValue = (string)reader[0];
                            string plain = AES256Cipher.decryptString(itemValue);
                            strlst.Add(plain);


                        }


                    }

                }
                catch (SQLiteException)
                {
                    /*
                     * V9 local dbなのでAndroidのように即時マイグレーションできない
                     * ここで注意しても誰も見てくれない
                     * */
                }
                finally
                {
                    conn.Close();
                }

            }

            return strlst.ToArray<string>();
        }

        /// <summary>
        /// True when at least one row links this encrypted title to this encrypted category. A
        /// query failure reads as false, because the helper then returns an empty array.
        /// </summary>
        public static bool isAlreadyExists_In_ItemOrderTable(string dbPath, string base64Title, string base64Category)
        {
            string[] strlst = getItems_in_itemOrderTable(dbPath, base64Title, base64Category);
            if (strlst.Length >= 1) return true;

            return false;
        }

        /// <summary>
        /// Finds every category a plain title is filed under, in OrderId order, and returns them
        /// decrypted. No suffix is stripped here, so stored "+[category]" text stays in the names.
        /// </summary>
        public static string[] getPlainCategories_itemOrderTable(string dbPath, string plainTitle)
        {

            List<string> strlst = new List<string>();

            string dbConnectionString = "Data Source=" + dbPath + ";Version=3;";
            using (SQLiteConnection conn = new SQLiteConnection(dbConnectionString))
            using (SQLiteCommand command = conn.CreateCommand())
            {
                conn.Open();
                command.CommandText = "SELECT Category FROM " + DBUtil.TABLE_ITEM_ORDER + " WHERE Title=@Title" + " ORDER BY " + DBUtil.ORDER_ID + " ASC;";
                // Matching on the encrypted title works only if encryptString gives the same text
                // for the same title as when the row was written.
                command.Parameters.AddWithValue("@Title", AES256Cipher.encryptString(plainTitle));

                try
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {

                            string itemValue = AES256Cipher.decryptString((string)reader[DBUtil.CATEGORY]);
                            strlst.Add(itemValue);


                        }
                        conn.Close();
                        return strlst.ToArray<string>();
                    }
                }
                catch (Exception ex)
                {
                    //テーブルがなければとりあえず、Unclassifiedを入れておく
                    conn.Close();
                    // Any failure is shown to the user and answered with Unclassified alone, so
                    // callers still receive one category name.
                    MessageBox.Show(ex.Message);
                    return new string[] { CalraDex.Properties.Resources.Unclassified };

                }




            }
        }


        /// <summary>
        /// Returns the highest OrderId in an encrypted category by sorting descending and reading
        /// the first row; e.g. OrderIds 1, 2 and 5 give 5. An empty category gives 0, so the next
        /// entry gets 1.
        /// </summary>
        public static int getMaxOrderId_itemOrderTable(string dbPath, string base64Category)
        {


            string dbConnectionString = "Data Source=" + dbPath + ";Version=3;";
            using (SQLiteConnection conn = new SQLiteConnection(dbConnectionString))
            using (SQLiteCommand command = conn.CreateCommand())
            {
                conn.Open();
                command.CommandText = "SELECT " + DBUtil.ORDER_ID + " FROM " + DBUtil.TABLE_ITEM_ORDER
                    + " WHERE Category = @Category ORDER BY " + ORDER_ID + " DESC;";
                command.Parameters.AddWithValue("@Category", base64Category);

                try
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // SQLite integers come back boxed as long, so the value is unboxed as
                            // long before it is narrowed to int.
                            long retlong = (long)reader[DBUtil.ORDER_ID];
                            conn.Close();
                            return (int)retlong;


                        }
                        else
                        {
                            conn.Close();
                            return 0;
                        }

                    }

                }
                catch (Exception ex)
                {
                    // A failure is shown to the user and also gives 0, which a caller cannot tell
                    // apart from an empty category.
                    MessageBox.Show("getMax:" + ex.Message);
                    return 0;

                }




            }
        }

        /// <summary>
        /// Counts rows with this title across all categories and returns true at two or more. Once
        /// duplicate rows are removed, this means the title sits in at least two categories.
        /// </summary>
        public static bool titleIsInMultiCategory(string dbPath, string plainTitle)
        {
            string base64Title = AES256Cipher.encryptString(plainTitle);
            string dbConnectionString = "Data Source=" + dbPath + ";Version=3;";
            using (SQLiteConnection conn = new SQLiteConnection(dbConnectionString))
            {
                conn.Open();
                string query = "SELECT COUNT(*) FROM " + TABLE_ITEM_ORDER + " WHERE Title=@Title";
                using (SQLiteCommand command = new SQLiteCommand(query, conn))
                {

                    command.Parameters.AddWithValue("@Title", base64Title);
                    // ExecuteScalar returns the COUNT(*) as a boxed integer, so Convert.ToInt32 is
                    // used instead of a cast.
                    int count = Convert.ToInt32(command.ExecuteScalar());

                    if (count >= 2)
                    {

                        return true;

                    }


                }
            }

            return false;
        }

        /// <summary>
        /// Empties a category before it is deleted. Titles already in Unclassified are dropped from
        /// the old category, and the rest are moved to the end of Unclassified.
        /// </summary>
        public static void moveCategoryToUnclassifiedForDeleteCategory(string dbPath, string plainSelectedCategory)
        {
            // Category values are stored as the encrypted name plus "+[category]", e.g. "Work" is
            // looked up as encryptString("Work+[category]").
            string base64Category = AES256Cipher.encryptString(plainSelectedCategory + "+[category]");
            string base64Unclassified = AES256Cipher.encryptString(CalraDex.Properties.Resources.Unclassified + "+[category]");


            string dbConnectionString = "Data Source=" + dbPath + ";Version=3;";
            using (SQLiteConnection conn = new SQLiteConnection(dbConnectionString))
            using (SQLiteCommand command = conn.CreateCommand())
            {

                //defaultUnclassifiedを持っていたら、
                List<string> base64titleList_NowCategory = DBUtil.getBase64TitleList_in_itemOrderTable(dbPath, base64Category);

                // Titles are handled in list order, which is OrderId order, so moved titles keep
                // their relative order at the end of Unclassified.
                foreach (string base64Title in base64titleList_NowCategory)
                {
                    // A title that is in both categories only needs its old-category row removed;
                    // moving it would give Unclassified a second row for it.
                    if (DBUtil.isAlreadyExists_In_ItemOrderTable(dbPath, base64Title, base64Unclassified))
                    {
                        //テーブルのTitleが重複していたらDeleteする。
                        conn.Open();
                        // The command is reused on every loop pass, so the last pass's parameters
                        // are cleared before this pass adds its own.
                        command.Parameters.Clear();
                        command.CommandText = "DELETE FROM " + DBUtil.TABLE_ITEM_ORDER + " WHERE Title=@Title AND Category=@Category";
                        command.Parameters.AddWithValue("@Title", base64Title);
                        command.Parameters.AddWithValue("@Category", base64Category);
                        command.ExecuteNonQuery();
                        conn.Close();

                    }
                    else
                    {
                        //テーブルのTitleが重複していなかったら、max+1のOrderIdでUnclassifiedへ移す。
                        conn.Open();
                        // The maximum is read again on each pass, so each moved title lands after
                        // the previous one: with Unclassified at a maximum of 3, titles A then B
                        // get OrderIds 4 and 5.
                        int maxOrderId = DBUtil.getMaxOrderId_itemOrderTable(dbPath, base64Unclassified);

                        command.Parameters.Clear();
                        // Matches on both the title and the old category, so rows with the same
                        // title in other categories are left alone.
                        command.CommandText = "UPDATE " + DBUtil.TABLE_ITEM_ORDER + " SET Category=@Unclassified, OrderId=@OrderId WHERE Title=@Title AND Category=@NowCategory";
                        command.Parameters.AddWithValue("@Unclassified", base64Unclassified);
                        command.Parameters.AddWithValue("@OrderId", maxOrderId + 1);
                        command.Parameters.AddWithValue("@Title", base64Title);
                        command.Parameters.AddWithValue("@NowCategory", base64Category);
                        command.ExecuteNonQuery();
                        conn.Close();
                    }
                }

            }

            //重複した行を削除する。
            DBUtil.deleteItemFrom_itemOrderTable_MultipleItems(dbPath);
        }

        /// <summary>
        /// For each title and category pair, keeps only the row with the lowest OrderId and deletes
        /// the rest; e.g. rows (T, C, 2) and (T, C, 7) leave only (T, C, 2). Rows that tie on the
        /// lowest OrderId are all kept.
        /// </summary>
        public static void deleteItemFrom_itemOrderTable_MultipleItems(string dbPath)
        {
            string dbConnectionString = "Data Source=" + dbPath + ";Version=3;";
            using (SQLiteConnection conn = new SQLiteConnection(dbConnectionString))
            using (SQLiteCommand command = conn.CreateCommand())
            {
                conn.Open();
                string sql = "DELETE " +
                    " FROM " + DBUtil.TABLE_ITEM_ORDER +
                    " WHERE (Title, Category, OrderId) NOT IN (" +
                    "SELECT Title, Category, MIN(OrderId) FROM " + DBUtil.TABLE_ITEM_ORDER +
                    " GROUP BY Title, Category)";


                using (SQLiteCommand deleteCmd = new SQLiteCommand(sql, conn))
                {
                    // One statement clears every duplicate at once, so it can run after any number
                    // of moves.
                    deleteCmd.ExecuteNonQuery();
                }

                conn.Close();
            }
        }

        /// <summary>
        /// Reads the first row of tableName and returns its value in column key, or null when the
        /// table is empty or anything throws.
        /// </summary>
        public static string getDbData(string dbPath, string tableName, string key)
        {
            string dbConnectionString = "Data Source=" + dbPath + ";Version=3;";
            using (SQLiteConnection conn = new SQLiteConnection(dbConnectionString))
            using (SQLiteCommand command = conn.CreateCommand())
            {

                conn.Open();
                command.CommandText = "SELECT Pass FROM " + tableName;
                try
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            string retstr = (string)reader[key];
                            conn.Close();
                            return retstr;


                        }
                        else
                        {
                            conn.Close();
                            return null;
                        }

                    }

                }
                catch (Exception)
                {
                    return null;

                }




            }
        }
        /// <summary>
        /// Works like the other overload but decrypts the value with the given cipher instance. It
        /// returns null on an empty table or on any failure, including a decrypt that throws.
        /// </summary>
        public static string getDbData(string dbPath, AES256CipherWithArg aes, string tableName, string key)
        {
            string dbConnectionString = "Data Source=" + dbPath + ";Version=3;";
            using (SQLiteConnection conn = new SQLiteConnection(dbConnectionString))
            using (SQLiteCommand command = conn.CreateCommand())
            {

                conn.Open();
                command.CommandText = "SELECT Pass FROM " + tableName;

                try
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            string res = (string)reader[key];
                            string retstr = aes.decryptString(res);
                            conn.Close();
                            return retstr;


                        }
                        else
                        {
                            conn.Close();
                            return null;
                        }

                    }

                }
                catch (Exception)
                {
                    return null;

                }




            }
        }

        /// <summary>
        /// Counts the category rows in new_table; 1 is returned only when ExecuteScalar gives null
        /// or DBNull.
        /// </summary>
        public static int getCategoryCount(string dbPath)
        {
            string dbConnectionString = "Data Source=" + dbPath + ";Version=3;";
            using (SQLiteConnection conn = new SQLiteConnection(dbConnectionString))
            using (SQLiteCommand command = conn.CreateCommand())
            {
                conn.Open();
                command.CommandText = "SELECT COUNT(*) FROM new_table WHERE Categoryflag='Category'";
                Object result = command.ExecuteScalar();
                if (result != null && result != DBNull.Value)
                    return Convert.ToInt32(result);
            }
            return 1;
        }

        /// <summary>
        /// Returns category names in IdNum order, decrypted and with every "+[category]" removed,
        /// e.g. a stored "Work+[category]" comes back as "Work".
        /// </summary>
        public static List<string> getPlainCategoryNameList(string mDbPath)
        {
            List<string> catList = new List<string>();
            string dbConnectionString = "Data Source=" + mDbPath + ";Version=3;";
            using (SQLiteConnection conn = new SQLiteConnection(dbConnectionString))
            using (SQLiteCommand command = conn.CreateCommand())
            {
                conn.Open();
                command.CommandText = "SELECT Title FROM new_table WHERE Categoryflag='Category' ORDER BY " + DBUtil.CATEGORY_ORDER_ID + " ASC";
                using (SQLiteDataReader reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        string itemValue = (string)reader[0];
                        string plain = AES256Cipher.decryptString(itemValue);
                        plain = plain.Replace("+[category]", "");
                        catList.Add(plain);

                    }

                }

                conn.Close();
            }

            return catList;
        }

        /// <summary>
        /// Deletes only the category's own row in new_table. Rows in item_order_table that still
        /// point at it are untouched here; moveCategoryToUnclassifiedForDeleteCategory is the
        /// method that clears them.
        /// </summary>
        public static void deletePlainCategoryFromNewTable(string dbPath, string plainCategory)
        {
            string base64Category = AES256Cipher.encryptString(plainCategory + "+[category]");
            string dbConnectionString = "Data Source=" + dbPath + ";Version=3;";
            using (SQLiteConnection conn = new SQLiteConnection(dbConnectionString))
            using (SQLiteCommand command = conn.CreateCommand())
            {

                conn.Open();
                command.CommandText = "DELETE FROM new_table WHERE Title=@Title AND Categoryflag=@Categoryflag";

                command.Parameters.AddWithValue("@Title", base64Category);
                command.Parameters.AddWithValue("@Categoryflag", DBUtil.CATEGORY_FLAG_CATEGORY);
                command.ExecuteNonQuery();
                conn.Close();


            }
        }
    }
}
