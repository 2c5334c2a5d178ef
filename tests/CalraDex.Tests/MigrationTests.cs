/*
 * Runs the SQLite-to-JSON migration end to end on throwaway files. The steps are copying to a
 * working file, backing up the original, running SQLUtil.migration on the copy, then having
 * saveFileToJsonCoreForMigration write JSON over the original path. The tests check the header
 * codes, the decrypted entry fields, the defaults for older layouts, batching, the error path, and
 * how migration numbers categories and orders items. JSON keys are column names encrypted with the
 * app cipher, which Key and Plain reproduce.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using CalraDex.Json;
using CalraDex.Utils;
using Newtonsoft.Json.Linq;
using Xunit;

namespace CalraDex.Tests
{
    public class MigrationTests
    {
        /// <summary>
        /// Deterministic encryption makes the encrypted column name a stable JSON key.
        /// </summary>
        private static string Key(string column)
        {
            return AES256Cipher.encryptString(column);
        }

        private static string Plain(JToken entry, string column)
        {
            return AES256Cipher.decryptString((string)entry[Key(column)]);
        }

        /// <summary>Opens the file as App and the window do, then runs the window's 移行 menu.</summary>
        private static JsonUtil.JSON_RTN Migrate(DataFile file)
        {
            // Order matters: migration runs on the working copy, and the backup is taken before
            // the JSON overwrites the original path.
            file.CopyToTmp();
            Util.createBackupFile(file.FileFullPath);
            SQLUtil.migration(file.TmpDBFullPath);
            // The backup and auth codes are passed as stored, still encrypted, just as
            // App.openFile reads them.
            return JsonUtil.saveFileToJsonCoreForMigration(file.FileFullPath,
                DBUtil.getDbData(file.TmpDBFullPath, DBUtil.TABLE_BACKUP, DBUtil.PW),
                DBUtil.getDbData(file.TmpDBFullPath, DBUtil.TABLE_AUTH, DBUtil.PW), "1", file.Cipher);
        }

        [Fact]
        public void V9FileMigratesToJsonThatReadsBack()
        {
            using (var file = new DataFile(DataFile.V9))
            {
                file.AddCategory("Bank");
                file.AddCategory("Mail");
                file.AddItem("first", "Bank", new Dictionary<string, string> {
                    { "Pic1", "pic.png" }, { "Drawable", "icon_bank" }, { "UpdatedDateTime", "2024/01/02 03:04:05" }, { "Option1", "opt" } });
                file.AddItem("second", "Mail");
                file.AddItem("third", "Bank");
                file.AddPassTables();
                // Kept so the .bak can be compared byte for byte after the original is
                // overwritten.
                byte[] original = File.ReadAllBytes(file.FileFullPath);

                file.CopyToTmp();
                Util.createBackupFile(file.FileFullPath);
                SQLUtil.migration(file.TmpDBFullPath);
                // The item dialog puts "second" into Bank too, after Bank's last item.
                DataFile.Execute(file.TmpDBFullPath, "INSERT INTO item_order_table (Title, Category, OrderId) SELECT '"
                    + AES256Cipher.encryptString("second") + "', Category, MAX(OrderId) + 1 FROM item_order_table WHERE Category='"
                    + AES256Cipher.encryptString("Bank+[category]") + "'");
                // 移行 as the window runs it, with the codes that App read from the working copy.
                string backupPass = DBUtil.getDbData(file.TmpDBFullPath, DBUtil.TABLE_BACKUP, DBUtil.PW);
                string authCode = DBUtil.getDbData(file.TmpDBFullPath, DBUtil.TABLE_AUTH, DBUtil.PW);
                Assert.Equal(JsonUtil.JSON_RTN.OK,
                    JsonUtil.saveFileToJsonCoreForMigration(file.FileFullPath, backupPass, authCode, "1", file.Cipher));

                // The .bak holds the pre-migration SQLite bytes.
                Assert.Equal(original, File.ReadAllBytes(file.FileFullPath + ".bak"));
                // The same path now reads as JSON lines, so App.openFile would take its JSON
                // branch.
                JsonPkg pkg = JsonUtil.getJsonPkg(JsonUtil.readJsonLines(file.FileFullPath));
                Assert.Equal(JsonConst.SUPPORTED_JSON_VER, pkg.jsonVer);
                Assert.Equal(2, pkg.jsonVerInt);
                // The header codes are copied unchanged, which is why the auth code still decrypts
                // under the file's own cipher.
                Assert.Equal(backupPass, pkg.base64BackupKey);
                Assert.Equal(authCode, pkg.base64AuthAppKey);
                Assert.Equal("auth code", file.Cipher.decryptString(pkg.base64AuthAppKey));

                // Category rows come first, then items.
                Assert.Equal(new[] { "Bank+[category]", "Mail+[category]", "first", "second", "third" },
                    pkg.objectList.Select(e => Plain(e, DBUtil.TITLE)));
                JToken first = pkg.objectList[2];
                Assert.Equal("pic.png", Plain(first, DBUtil.PIC1));
                Assert.Equal("icon_bank", Plain(first, DBUtil.ICON_DRAWABLE));
                Assert.Equal("2024/01/02 03:04:05", Plain(first, DBUtil.UPDATED_DATE_TIME));
                Assert.Equal("opt", Plain(first, DBUtil.OPTION_1));
                Assert.Equal("first id", Plain(first, DBUtil.ID));
                Assert.Equal("first pass", Plain(first, DBUtil.PW));
                // IdNum is written as a plain JSON integer, not encrypted; the first item gets 1.
                Assert.Equal(1, (int)first[Key(DBUtil.ID_NUM)]);

                var order = pkg.iOrderList.Select(o => Plain(o, DBUtil.TITLE) + "|" + Plain(o, DBUtil.CATEGORY) + "|" + (string)o[Key(DBUtil.ORDER_ID)]);
                // Rows are written category by category, in IdNum order, numbered from 1 inside
                // each category; the row added after migration comes last, with MAX(OrderId)+1 =
                // 2+1 = 3.
                Assert.Equal(new[] { "first|Bank+[category]|1", "third|Bank+[category]|2", "second|Mail+[category]|1", "second|Bank+[category]|3" }, order);
            }
        }

        [Theory]
        [InlineData("V9", "UPPER_V9")]
        [InlineData("V6", "UPPER_V6")]
        [InlineData("V5", "UPPER_V5")]
        [InlineData("V4", "UPPER_V4")]
        [InlineData("none", "OTHERS")]
        public void CheckSqlVersionAnswersTheNewestMarker(string layout, string expected)
        {
            // "none" has only the three basic columns, so no version marker is found and the
            // answer is OTHERS.
            var layouts = new Dictionary<string, string[]> {
                { "V9", DataFile.V9 }, { "V6", DataFile.V6 }, { "V5", DataFile.V5 }, { "V4", DataFile.V4 },
                { "none", new[] { "Title", "Category", "Categoryflag" } } };
            using (var file = new DataFile(layouts[layout]))
            {
                // Compared by enum name, since InlineData passes the expected value as a string.
                Assert.Equal(expected, SQLUtil.checkSqlVersion(file.FileFullPath).ToString());
            }
        }

        [Fact]
        public void V4FileGetsDefaultsForTheLaterColumns()
        {
            using (var file = new DataFile(DataFile.V4))
            {
                file.AddCategory("Bank");
                file.AddItem("first", "Bank");
                file.AddPassTables();
                Assert.Equal(JsonUtil.JSON_RTN.OK, Migrate(file));

                JToken first = JsonUtil.getJsonPkg(JsonUtil.readJsonLines(file.FileFullPath)).objectList[1];
                // A missing Pic1 becomes the bare text "null", while IconSrc gets "null"
                // encrypted.
                Assert.Equal("null", (string)first[Key(DBUtil.PIC1)]);
                Assert.Equal("null", Plain(first, DBUtil.ICON_SRC));
                Assert.Equal("icon_trans", Plain(first, DBUtil.ICON_DRAWABLE));
                // Missing text columns become ENC_EMPTY, which the password cipher reads as null.
                Assert.Equal(DBUtil.ENC_EMPTY, (string)first[Key(DBUtil.UPDATED_DATE_TIME)]);
                Assert.Equal(DBUtil.ENC_EMPTY, (string)first[Key(DBUtil.OPTION_3)]);
                Assert.Equal("first pass", Plain(first, DBUtil.PW));
            }
        }

        [Fact]
        public void EntriesAreWrittenInBatchesOfObjectMax()
        {
            using (var file = new DataFile(DataFile.V9))
            {
                file.AddCategory("Bank");
                // OBJECT_MAX items plus the category row give OBJECT_MAX+1 entries, one more than
                // a batch holds.
                for (int i = 0; i < JsonConst.OBJECT_MAX; i++)
                {
                    file.AddItem("item" + i, "Bank");
                }
                file.AddPassTables();
                Assert.Equal(JsonUtil.JSON_RTN.OK, Migrate(file));

                List<string> lines = JsonUtil.readJsonLines(file.FileFullPath);
                // The entries split into a full batch in lines[1] and a one-entry batch in
                // lines[2], and lines[3] is BACKUP_NEWLINE.
                Assert.Equal(5, lines.Count);
                Assert.Equal(JsonConst.OBJECT_MAX, ((JArray)JObject.Parse(lines[1])[JsonConst.JSON_KEY_OB]).Count);
                Assert.Single((JArray)JObject.Parse(lines[2])[JsonConst.JSON_KEY_OB]);
                Assert.Equal(JsonConst.BACKUP_NEWLINE, lines[3]);
                // getJsonPkg joins the batches back into a single list.
                Assert.Equal(JsonConst.OBJECT_MAX + 1, JsonUtil.getJsonPkg(lines).objectList.Count);
            }
        }

        [Fact]
        public void MissingWorkingCopyGivesErrorAndLeavesTheFile()
        {
            // No CopyToTmp here, so the working copy the save methods read is absent.
            using (var file = new DataFile(DataFile.V9))
            {
                byte[] original = File.ReadAllBytes(file.FileFullPath);
                Assert.Equal(JsonUtil.JSON_RTN.ERROR,
                    JsonUtil.saveFileToJsonCoreForMigration(file.FileFullPath, "b", "a", "1", file.Cipher));
                Assert.Equal(JsonUtil.JSON_RTN.ERROR,
                    JsonUtil.saveFileToJsonCore(file.FileFullPath, "b", "a", "1", file.Cipher));
                // On ERROR, the original SQLite bytes stay as they were and the file still isn't
                // readable as JSON.
                Assert.Equal(original, File.ReadAllBytes(file.FileFullPath));
                Assert.Null(JsonUtil.readJsonLines(file.FileFullPath));
            }
        }

        [Fact]
        public void MigrationNumbersCategoriesAndOrdersItemsPerCategory()
        {
            using (var file = new DataFile(DataFile.V9))
            {
                file.AddCategory("Bank");
                file.AddItem("a", "Bank");
                file.AddCategory("Mail");
                file.AddItem("b", "Mail");
                file.AddItem("c", "Bank");
                file.AddCategory("Shop");
                // Run straight on the file, with no working copy, to inspect the tables it
                // rewrites.
                SQLUtil.migration(file.FileFullPath);

                var categories = DataFile.Query(file.FileFullPath, "SELECT Title, IdNum FROM new_table WHERE Categoryflag='Category'")
                    .Select(r => AES256Cipher.decryptString((string)r[0]) + "=" + r[1]);
                // Categories are numbered 1 to 3 in the order they were added, the empty Shop
                // included.
                Assert.Equal(new[] { "Bank+[category]=1", "Mail+[category]=2", "Shop+[category]=3" }, categories);
                Assert.Equal(new[] { "Bank", "Mail", "Shop" }, DBUtil.getPlainCategoryNameList(file.FileFullPath));
                Assert.Equal(new[] { "a", "c" }, DBUtil.getBase64TitleList_in_itemOrderTable(file.FileFullPath,
                    AES256Cipher.encryptString("Bank+[category]")).Select(AES256Cipher.decryptString));
                var order = DataFile.Query(file.FileFullPath, "SELECT Title, OrderId FROM item_order_table")
                    .Select(r => AES256Cipher.decryptString((string)r[0]) + "=" + r[1]);
                // Each category is numbered from 1: a and c get 1 and 2 in Bank, and b gets 1 in
                // Mail.
                Assert.Equal(new[] { "a=1", "c=2", "b=1" }, order);
            }
        }
    }
}
