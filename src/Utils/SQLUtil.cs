/*
 * Inspects and upgrades an SQLite data file whose items are stored in new_table. checkSqlVersion
 * reads the table's column list and maps the newest marker column it finds to a version level.
 * migration numbers the category rows, creates the item-order table named by
 * DBUtil.TABLE_ITEM_ORDER if it is absent, and fills it with one row per item. Each method opens
 * its own connection from the file path, so they share no state and neither depends on the other
 * having run.
 */
using System;
using System.Collections.Generic;

using System.Data.SQLite;

namespace CalraDex.Utils
{
    class SQLUtil
    {
        /// <summary>
        /// Each level is named after a marker column: IdNum gives V4, Pic1 gives V5, Drawable gives
        /// V6 and UpdatedDateTime gives V9. OTHERS means none of the four was found.
        /// </summary>
        public enum SQL_VERSION
        {
            UPPER_V4,  // Ver.4以上
            UPPER_V5,  // Ver.5以上
            UPPER_V6,  // Ver.6以上
            UPPER_V9,  // Ver.9以上
            OTHERS     // その他
        }

        /// <summary>
        /// new_tableのカラムを全部調べ、UpdatedDateTime / Drawable / Pic1 / IdNum のうち
        /// 見つかった一番新しいものからバージョンを判定する
        /// </summary>
        /// <param name="dbPath">対象のデータファイルのパス</param>
        /// <returns>SQL_VERSION</returns>
        public static SQL_VERSION checkSqlVersion(string dbPath)
        {
            string connectionString = "Data Source="
                                    + dbPath
                                    + ";Version=3;";

            // テーブル情報を取り出す
            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                connection.Open();

                string sql = "PRAGMA table_info('new_table');";
                using (SQLiteCommand sqlCommand = new SQLiteCommand(sql, connection))
                {
                    using (SQLiteDataReader reader = sqlCommand.ExecuteReader())
                    {
                        // A table that grew by added columns lists older markers first, so the
                        // newest marker found decides the result, whatever the column order.
                        SQL_VERSION found = SQL_VERSION.OTHERS;
                        while (reader.Read())
                        {
                            // Matching is ordinal and case-insensitive, so a column named pic1
                            // counts the same as Pic1.
                            string wkColumnName = reader["name"].ToString();

                            // 特定のカラム名に応じて状態を決める
                            if (wkColumnName.Equals("UpdatedDateTime", StringComparison.OrdinalIgnoreCase))
                            {
                                // UpdatedDateTime is the newest marker, so the scan stops here;
                                // the using blocks still dispose the reader and the connection.
                                return SQL_VERSION.UPPER_V9;
                            }
                            else if (wkColumnName.Equals("Drawable", StringComparison.OrdinalIgnoreCase))
                            {
                                // Drawable replaces a V5 or V4 found earlier. It can never replace
                                // V9, because that case has already returned.
                                found = SQL_VERSION.UPPER_V6;
                            }
                            else if (wkColumnName.Equals("Pic1", StringComparison.OrdinalIgnoreCase) && found != SQL_VERSION.UPPER_V6)
                            {
                                // The guard stops Pic1 from lowering a Drawable already seen. For
                                // example, columns IdNum, Drawable, Pic1 give V4, then V6, and the
                                // Pic1 row leaves V6 unchanged.
                                found = SQL_VERSION.UPPER_V5;
                            }
                            else if (wkColumnName.Equals("IdNum", StringComparison.OrdinalIgnoreCase) && found == SQL_VERSION.OTHERS)
                            {
                                // IdNum is taken only while nothing else has been found, so it
                                // never lowers V5 or V6.
                                found = SQL_VERSION.UPPER_V4;
                            }
                        }
                        // OTHERS when the table has none of the four marker columns.
                        return found;
                    }
                }
            }
        }


        /// <summary>
        /// All steps share one command object, and its text and parameters are replaced before each
        /// statement.
        /// </summary>
        public static void migration(string dbPath)
        {
            List<string> listCategories = new List<string>();
            string connectionString = "Data Source="
                + dbPath
                + ";Version=3;";

            using (SQLiteConnection connection = new SQLiteConnection(connectionString))
            {
                using (SQLiteCommand command = connection.CreateCommand())
                {
                    connection.Open();
                    // CategoryやUnclassifiedを探す
                    command.CommandText = "SELECT Title FROM new_table"
                                          + " WHERE Categoryflag='Category'";
                    // A SQLiteException from this select, for example when new_table or
                    // Categoryflag is missing, leaves the list empty. Both category loops then do
                    // nothing, and only the order table is created.
                    try
                    {
                        using (SQLiteDataReader dataReader = command.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                // A NULL Title makes this cast throw, and only SQLiteException is
                                // caught.
                                string title = (string)dataReader[0];
                                listCategories.Add(title);
                            }
                        }
                    }
                    catch (SQLiteException)
                    {
                        // Verが違うときはなにもしない
                    }
                    // TableのIdNunで使用されているので、Unclassifiedは0になる
                    for (int i = 0; i < listCategories.Count; ++i)
                    {
                        string category = listCategories[i];
                        // IdNum is i + 1 in read order, so categories A then B get 1 and 2. If two
                        // category rows share a title, every pass updates both, so both end with
                        // the later number.
                        command.CommandText = "UPDATE new_table SET IdNum="
                            + (i + 1).ToString() + " WHERE Categoryflag='Category' AND Title=@Title";
                        // The command is reused, so the last pass's @Title is cleared first.
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("@Title", category);
                        // No transaction wraps these statements, so each one commits on its own,
                        // and an error in a later step leaves earlier changes in place.
                        command.ExecuteNonQuery();
                    }

                    // テーブルがなかったら作る
                    command.CommandText = "CREATE TABLE IF NOT EXISTS "
                        + DBUtil.TABLE_ITEM_ORDER + " "
                        + "(Title TEXT, Category TEXT, OrderId INTEGER DEFAULT 0)";
                    // IF NOT EXISTS leaves an existing order table and its rows untouched, so the
                    // inserts below add to whatever it already holds.
                    command.ExecuteNonQuery();

                    // 全部取得
                    Dictionary<int, MyDataStructure> allData = new Dictionary<int, MyDataStructure>();
                    // idx runs across all categories, giving allData dense keys 0 to n-1, which
                    // the insert loop relies on when it reads allData[i].
                    int idx = 0;
                    // categoryでループ
                    for (int i = 0; i < listCategories.Count; ++i)
                    {
                        // For example, a category A with two items gets OrderId 1 and 2, and the
                        // next category B with one item gets 1.
                        int orderId = 0; // orderIdはカテゴリ単位でふる
                        string category = listCategories[i];
                        // Items are matched by their Category value against each category title,
                        // so items whose category has no title in the list are not copied. The
                        // select has no ORDER BY, so OrderId follows whatever row order SQLite
                        // returns.
                        command.CommandText = "SELECT Title FROM new_table"
                            + " WHERE Category=@Category";
                        // Parameters from the update loop or the last pass are cleared first.
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("@Category", category);
                        string title = "";
                        using (SQLiteDataReader dataReader = command.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                MyDataStructure mds = new MyDataStructure();
                                orderId++;
                                title = (string)dataReader[0];
                                mds.title = title;
                                mds.category = category;
                                mds.orderId = orderId; // 仮で同順序を格納しておく
                                allData.Add(idx, mds);
                                idx++;
                            }
                        }
                    }
                    // Inserts start only after every reader is disposed, so the single command
                    // object is free to be reused for them.
                    for (int i = 0; i < allData.Count; ++i)
                    {
                        MyDataStructure mds = allData[i];
                        command.CommandText = "INSERT INTO " + DBUtil.TABLE_ITEM_ORDER
                            + " (Title, Category, OrderId) VALUES (@Title, @Category, @OrderId)";
                        // Clearing drops the @Category left by the last select before the three
                        // insert parameters are added.
                        command.Parameters.Clear();
                        command.Parameters.AddWithValue("@Title", mds.title);
                        command.Parameters.AddWithValue("@Category", mds.category);
                        command.Parameters.AddWithValue("@OrderId", mds.orderId);
                        command.ExecuteNonQuery();
                    }
                    connection.Close();
                }
            }
        }
    }
}
