/*
 * Builds a throwaway SQLite data file for tests and fills it with rows encrypted the way the app
 * writes them. The constructor creates the table from one of the column layouts. The Add and
 * Insert methods write rows through a new connection per call, and CopyToTmp then makes the
 * working copy. The copy must come after the rows are added, or it misses them. Dispose releases
 * pooled connections and then deletes both the folder and the working copy.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace CalraDex.Tests
{
    /// <summary>
    /// A data file in a temp folder, built with the columns of a given layout, and its working
    /// copy at the path string that App, the window and JsonUtil build (on Linux a file whose name
    /// begins with the folder's name and a backslash).
    /// </summary>
    public sealed class DataFile : IDisposable
    {
        // The columns of new_table in the order of the INSERT in NewItemInfoInput.setDB.
        public static readonly string[] V9 = { "Title", "Category", "Categoryflag", "Openflag", "NewOld", "IdNum", "IdTitle", "Id2Title", "Id3Title", "Id", "Id2", "Id3", "PassNum", "PassTitle", "Pass2Title", "Pass3Title", "Pass", "Pass2", "Pass3", "UrlNum", "UrlTitle", "Url2Title", "Url3Title", "Url", "Url2", "Url3", "Pic1", "Pic2", "Pic3", "IconSrc", "Drawable", "UpdatedDateTime", "Option1", "Option2", "Option3", "Remarks" };
        /// <summary>
        /// Each older layout drops columns from the next newer one and keeps the order: V9 has 36
        /// columns, V6 has 32 without UpdatedDateTime and Option1 to Option3, V5 has 30 without
        /// IconSrc and Drawable, and V4 has 27 without Pic1 to Pic3.
        /// </summary>
        public static readonly string[] V6 = V9.Where(c => !c.StartsWith("Option") && c != "UpdatedDateTime").ToArray();
        public static readonly string[] V5 = V6.Where(c => c != "IconSrc" && c != "Drawable").ToArray();
        public static readonly string[] V4 = V5.Where(c => !c.StartsWith("Pic")).ToArray();

        public readonly string Folder;
        public readonly string FileFullPath;
        public readonly string TmpDBFullPath;
        /// <summary>
        /// Outer layer for Id and Pass, and the only layer for the pass tables.
        /// </summary>
        public readonly AES256CipherWithArg Cipher = new AES256CipherWithArg("user password");

        public DataFile(string[] columns)
        {
            // A GUID in "N" form gives 32 hex digits, so each instance gets its own folder.
            Folder = Path.Combine(Path.GetTempPath(), "calradex-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            FileFullPath = Path.Combine(Folder, "data.itl");
            TmpDBFullPath = Path.GetDirectoryName(FileFullPath) + "\\tmp.db";
            // Every column is TEXT, and columns that a row leaves out stay NULL.
            Execute(FileFullPath, "CREATE TABLE new_table (" + string.Join(", ", columns.Select(c => c + " TEXT")) + ")");
        }

        /// <summary>A category row as the item dialogs write it.</summary>
        public void AddCategory(string name)
        {
            // The "+[category]" suffix is what the window strips from titles, and IdNum "0" means
            // the row has no IDs.
            Insert(new Dictionary<string, string> {
                { "Title", AES256Cipher.encryptString(name + "+[category]") },
                { "Categoryflag", "Category" }, { "Openflag", "Open" }, { "IdNum", "0" } });
        }

        /// <summary>An item row: every field under AES256Cipher, the first ID and password under both layers.</summary>
        public void AddItem(string title, string category, IDictionary<string, string> plainFields = null)
        {
            // Category is encrypted exactly as the matching category row's Title is, so the
            // ciphertexts compare equal. Id and Pass are encrypted by AES256Cipher first and
            // Cipher second, so reading them back needs Cipher first.
            var row = new Dictionary<string, string> {
                { "Title", AES256Cipher.encryptString(title) },
                { "Category", AES256Cipher.encryptString(category + "+[category]") },
                { "Categoryflag", "Item" }, { "Openflag", "Close" },
                { "IdNum", "1" }, { "PassNum", "1" }, { "UrlNum", "1" },
                { "Id", Cipher.encryptString(AES256Cipher.encryptString(title + " id")) },
                { "Pass", Cipher.encryptString(AES256Cipher.encryptString(title + " pass")) } };
            // Keys must be column names of the layout or the INSERT fails. A given Id or Pass
            // replaces the two-layer value with a single layer.
            foreach (var field in plainFields ?? new Dictionary<string, string>())
            {
                row[field.Key] = AES256Cipher.encryptString(field.Value);
            }
            Insert(row);
        }

        public void Insert(IDictionary<string, string> row, string table = "new_table")
        {
            using (var conn = Open(FileFullPath))
            using (var command = conn.CreateCommand())
            {
                // Table and column names go straight into the SQL, while values are bound as
                // parameters named after their columns.
                command.CommandText = "INSERT INTO " + table + " (" + string.Join(", ", row.Keys) + ") VALUES ("
                    + string.Join(", ", row.Keys.Select(k => "@" + k)) + ")";
                foreach (var field in row)
                {
                    command.Parameters.AddWithValue("@" + field.Key, field.Value);
                }
                command.ExecuteNonQuery();
            }
        }

        /// <summary>The backup pass and auth tables, each holding its value in Pass under the user's cipher.</summary>
        public void AddPassTables()
        {
            Execute(FileFullPath, "CREATE TABLE backuppass_table (Pass TEXT)");
            Execute(FileFullPath, "CREATE TABLE auth_table (Pass TEXT)");
            Insert(new Dictionary<string, string> { { "Pass", Cipher.encryptString("backup code") } }, "backuppass_table");
            Insert(new Dictionary<string, string> { { "Pass", Cipher.encryptString("auth code") } }, "auth_table");
        }

        /// <summary>The working copy that App makes before the window opens.</summary>
        public void CopyToTmp()
        {
            // Overwrites any earlier copy, so calling it again refreshes the copy.
            File.Copy(FileFullPath, TmpDBFullPath, true);
        }

        /// <summary>
        /// Each row comes back in column order, with NULL columns as DBNull.Value.
        /// </summary>
        public static List<object[]> Query(string dbPath, string sql)
        {
            var rows = new List<object[]>();
            using (var conn = Open(dbPath))
            using (var command = new SQLiteCommand(sql, conn))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    var row = new object[reader.FieldCount];
                    reader.GetValues(row);
                    rows.Add(row);
                }
            }
            return rows;
        }

        public static void Execute(string dbPath, string sql)
        {
            using (var conn = Open(dbPath))
            using (var command = new SQLiteCommand(sql, conn))
            {
                command.ExecuteNonQuery();
            }
        }

        private static SQLiteConnection Open(string dbPath)
        {
            var conn = new SQLiteConnection("Data Source=" + dbPath + ";Version=3;");
            conn.Open();
            return conn;
        }

        public void Dispose()
        {
            // Ensures no pooled connection still holds the database file when the folder is
            // deleted.
            SQLiteConnection.ClearAllPools();
            Directory.Delete(Folder, true);
            // On Linux the working copy sits beside the folder rather than in it, so it needs its
            // own delete. On Windows it is already gone, and File.Delete does not throw for a
            // missing file.
            File.Delete(TmpDBFullPath);
        }
    }
}
