/*
 * Runs DBUtil queries against throwaway SQLite files built by DataFile. The tests cover title
 * lookups per category in item_order_table, cleanup of duplicate order rows, category counting,
 * listing and deletion, getDbData with and without a cipher, and fixEnc's newline handling. Titles
 * and categories are stored as app-cipher text, with categories carrying the "+[category]" suffix.
 * Because that cipher is deterministic, the tests can compare encrypted values directly in SQL.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace CalraDex.Tests
{
    public class DBUtilTests
    {
        /// <summary>
        /// Encrypted once and reused; equal plain text gives equal ciphertext, so these match the
        /// stored Category values.
        /// </summary>
        private static readonly string Bank = AES256Cipher.encryptString("Bank+[category]");
        private static readonly string Mail = AES256Cipher.encryptString("Mail+[category]");

        /// <summary>
        /// Writes a row straight into item_order_table: the title is encrypted here, while the
        /// category must arrive already encrypted.
        /// </summary>
        private static void AddOrder(DataFile file, string title, string base64Category, int orderId)
        {
            file.Insert(new Dictionary<string, string> {
                { "Title", AES256Cipher.encryptString(title) }, { "Category", base64Category }, { "OrderId", orderId.ToString() } }, "item_order_table");
        }

        private static DataFile OrderTableFile()
        {
            var file = new DataFile(DataFile.V9);
            // The V9 layout starts without item_order_table (a CREATE on an existing table would
            // fail), so it is made by hand here.
            DataFile.Execute(file.FileFullPath, "CREATE TABLE item_order_table (Title TEXT, Category TEXT, OrderId INTEGER DEFAULT 0)");
            // Rows are inserted out of OrderId order; for Bank that is 5, 2, 3, so a sorted result
            // proves the query orders by OrderId.
            AddOrder(file, "late", Bank, 5);
            AddOrder(file, "shared", Mail, 1);
            AddOrder(file, "early", Bank, 2);
            AddOrder(file, "shared", Bank, 3);
            return file;
        }

        [Fact]
        public void OrderTableListsAndChecksTitlesPerCategory()
        {
            using (var file = OrderTableFile())
            {
                // Bank's rows come back as early(2), shared(3), late(5), with the Mail row left
                // out.
                Assert.Equal(new[] { "early", "shared", "late" },
                    DBUtil.getBase64TitleList_in_itemOrderTable(file.FileFullPath, Bank).Select(AES256Cipher.decryptString));
                // An unknown category yields an empty list, not null.
                Assert.Empty(DBUtil.getBase64TitleList_in_itemOrderTable(file.FileFullPath, AES256Cipher.encryptString("Shop+[category]")));

                Assert.True(DBUtil.isAlreadyExists_In_ItemOrderTable(file.FileFullPath, AES256Cipher.encryptString("late"), Bank));
                // The existence check needs the title and the category to match together.
                Assert.False(DBUtil.isAlreadyExists_In_ItemOrderTable(file.FileFullPath, AES256Cipher.encryptString("late"), Mail));
                // Unlike the other calls, this one takes the plain title; "shared" sits in both
                // Bank and Mail.
                Assert.True(DBUtil.titleIsInMultiCategory(file.FileFullPath, "shared"));
                Assert.False(DBUtil.titleIsInMultiCategory(file.FileFullPath, "late"));
            }
        }

        [Fact]
        public void DuplicateOrderRowsKeepTheSmallestOrderId()
        {
            using (var file = OrderTableFile())
            {
                // "late" in Bank now has OrderId 5, 1 and 7; after cleanup only the row with 1
                // remains, and the other rows are untouched.
                AddOrder(file, "late", Bank, 1);
                AddOrder(file, "late", Bank, 7);
                DBUtil.deleteItemFrom_itemOrderTable_MultipleItems(file.FileFullPath);

                // SQL ORDER BY sorts ciphertext, so the rows are re-sorted by their plain category
                // in C# below.
                var rows = DataFile.Query(file.FileFullPath, "SELECT Title, Category, OrderId FROM item_order_table ORDER BY Category, OrderId")
                    .Select(r => AES256Cipher.decryptString((string)r[0]) + "|" + AES256Cipher.decryptString((string)r[1]) + "|" + r[2]);
                Assert.Equal(new[] { "late|Bank+[category]|1", "early|Bank+[category]|2", "shared|Bank+[category]|3", "shared|Mail+[category]|1" },
                    rows.OrderBy(r => r.Split('|')[1]).ThenBy(r => r.Split('|')[2]));
            }
        }

        [Fact]
        public void CategoriesAreCountedListedInIdNumOrderAndDeletedAlone()
        {
            using (var file = new DataFile(DataFile.V9))
            {
                file.AddCategory("Mail");
                file.AddCategory("Bank");
                file.AddItem("first", "Bank");
                // Numbers Bank 1 and Mail 2, the opposite of insertion order, so the listing has
                // to follow IdNum.
                DataFile.Execute(file.FileFullPath, "UPDATE new_table SET IdNum = CASE Title WHEN '" + Bank + "' THEN 1 WHEN '" + Mail + "' THEN 2 ELSE IdNum END");

                // The item "first" isn't counted; only rows flagged as categories are.
                Assert.Equal(2, DBUtil.getCategoryCount(file.FileFullPath));
                Assert.Equal(new[] { "Bank", "Mail" }, DBUtil.getPlainCategoryNameList(file.FileFullPath));

                // Takes the plain name and removes only the category row; the single query below
                // shows that Bank's item remains.
                DBUtil.deletePlainCategoryFromNewTable(file.FileFullPath, "Bank");
                Assert.Equal(new[] { "Mail" }, DBUtil.getPlainCategoryNameList(file.FileFullPath));
                Assert.Single(DataFile.Query(file.FileFullPath, "SELECT Title FROM new_table WHERE Categoryflag='Item' AND Category='" + Bank + "'"));
            }
        }

        [Fact]
        public void GetDbDataReadsPassAsStoredOrUnderTheUsersCipher()
        {
            using (var file = new DataFile(DataFile.V9))
            {
                file.AddPassTables();
                // Encryption is deterministic, so re-encrypting the text gives exactly what
                // AddPassTables stored.
                string stored = file.Cipher.encryptString("auth code");
                // The cipher-less form returns Pass as stored, still encrypted.
                Assert.Equal(stored, DBUtil.getDbData(file.FileFullPath, DBUtil.TABLE_AUTH, DBUtil.PW));
                Assert.Equal("auth code", DBUtil.getDbData(file.FileFullPath, file.Cipher, DBUtil.TABLE_AUTH, DBUtil.PW));
                // A wrong key reads as null, which is how App.openFile detects a bad password.
                Assert.Null(DBUtil.getDbData(file.FileFullPath, new AES256CipherWithArg("wrong"), DBUtil.TABLE_AUTH, DBUtil.PW));
                // Only Pass is selected, so another key reads as null, and so does a missing table.
                Assert.Null(DBUtil.getDbData(file.FileFullPath, DBUtil.TABLE_AUTH, DBUtil.TITLE));
                Assert.Null(DBUtil.getDbData(file.FileFullPath, "no_table", DBUtil.PW));
            }
        }

        [Fact]
        public void FixEncRewritesCurrentValuesAndKeepsOldOnes()
        {
            string current = AES256Cipher.encryptString("value");
            // A value that decrypts under the app key comes back ending in a single "\n", whether
            // it had "\r\n" or no newline at all.
            Assert.Equal(current, DBUtil.fixEnc(current.TrimEnd('\n') + "\r\n"));
            Assert.Equal(current, DBUtil.fixEnc(current.TrimEnd('\n')));
            // A value under some other key also ends up with a single newline, because the doubled
            // one is reduced.
            string old = new AES256CipherWithArg("old key").encryptString("value");
            Assert.Equal(old, DBUtil.fixEnc(old.TrimEnd('\n') + "\n\n"));
        }
    }
}
