/*
 * Exports entries from an SQLite database into a line-based JSON backup file, and reads such a
 * file back into a JsonPkg. The writer opens tmp.db in the target's directory and picks its column
 * set from the DBVersionPkg flags, which the migration entry point lowers to the version
 * SQLUtil.checkSqlVersion reports. It builds a list of lines: a prefixed header, entry batches
 * flushed once they reach JsonConst.OBJECT_MAX, the BACKUP_NEWLINE separator and one item-order
 * line. Only after every query succeeds is that list written over the target file, and any
 * exception yields JSON_RTN.ERROR. On the reading side, readJsonLines runs first to strip the
 * prefix, and getJsonPkg then splits the lines at the separator.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using CalraDex.Utils;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text;

namespace CalraDex.Json
{
    /// <summary>
    /// Holds only static methods and no fields, so no state is carried from one call to the next.
    /// </summary>
    class JsonUtil
    {
        /// <summary>
        /// Export result: ERROR when the export stops early or throws, OK once the backup file has
        /// been written.
        /// </summary>
        public enum JSON_RTN
        {
            ERROR,
            OK
        }


        /// <summary>
        /// Exports with a DBVersionPkg exactly as its constructor leaves it, so no flag is adjusted
        /// to the database's detected version.
        /// </summary>
        public static JSON_RTN saveFileToJsonCore(string fileFullPath, string backupPass, string authCode, string jsonVerString, AES256CipherWithArg aes256cipher)
        {
            DBVersionPkg dbVersionPkg = new DBVersionPkg();
            return saveFileToJsonCore(fileFullPath, backupPass, authCode, jsonVerString, aes256cipher, dbVersionPkg);
        }

        /// <summary>
        /// Exports after lowering the version flags to match what SQLUtil.checkSqlVersion reports
        /// for fileFullPath, so the full overload picks the query and defaults for that version.
        /// </summary>
        public static JSON_RTN saveFileToJsonCoreForMigration(string fileFullPath, string backupPass, string authCode, string jsonVerString, AES256CipherWithArg aes256cipher)
        {

            SQLUtil.SQL_VERSION sqlVersion = SQLUtil.checkSqlVersion(fileFullPath);
            DBVersionPkg dbVersionPkg = new DBVersionPkg();
            // UPPER_V9, and any version other than the three named below, leave the package
            // untouched.
            if (!sqlVersion.Equals(SQLUtil.SQL_VERSION.UPPER_V9))
            {
                // Each older version clears every flag above it. For example, UPPER_V5 clears
                // isUpperV9 and isUpperV6, so the full overload reaches the isUpperV5 branch if
                // that flag is still set. isUpperV4 is never changed here.
                if (sqlVersion.Equals(SQLUtil.SQL_VERSION.UPPER_V6))
                {
                    dbVersionPkg.isUpperV9 = false;
                }
                else if (sqlVersion.Equals(SQLUtil.SQL_VERSION.UPPER_V5))
                {
                    dbVersionPkg.isUpperV9 = false;
                    dbVersionPkg.isUpperV6 = false;
                }
                else if (sqlVersion.Equals(SQLUtil.SQL_VERSION.UPPER_V4))
                {
                    dbVersionPkg.isUpperV9 = false;
                    dbVersionPkg.isUpperV6 = false;
                    dbVersionPkg.isUpperV5 = false;
                }
            }

            return saveFileToJsonCore(fileFullPath, backupPass, authCode, jsonVerString, aes256cipher, dbVersionPkg);

        }


        /// <summary>
        /// Core export. It reads tmp.db in the directory of fileFullPath, not fileFullPath itself,
        /// and writes the backup to fileFullPath. Lines are gathered in tmpBackupCryptList and
        /// written in a single call at the end.
        /// </summary>
        public static JSON_RTN saveFileToJsonCore(string fileFullPath, string backupPass, string authCode, string jsonVerString, AES256CipherWithArg aes256cipher, DBVersionPkg dbVersionPkg)
        {
            // GetDirectoryName returns the directory without a trailing separator, so the
            // backslash is added here; for example dir\out.json gives dir\tmp.db.
            string tmpDBFullPath = System.IO.Path.GetDirectoryName(fileFullPath) + "\\tmp.db";


            try
            {

                List<string> tmpBackupCryptList = new List<string>();

                string connectionString = "Data Source=" + tmpDBFullPath + ";Version=3;";
                using (SQLiteConnection connection = new SQLiteConnection(connectionString))
                {
                    if (connection == null)
                    {
                        return JSON_RTN.ERROR;
                    }

                    using (var command = connection.CreateCommand())
                    {
                        if (command == null)
                        {
                            return JSON_RTN.ERROR;
                        }

                        connection.Open();

                        // The first flag that is set, checked from newest down, picks the column
                        // list; the isUpperV4 query and the final one are identical. Every later
                        // read guarded by isUpperV5, isUpperV6 or isUpperV9 finds its columns,
                        // because any query reached with that flag set includes them.
                        if (dbVersionPkg.isUpperV9)
                        {
                            command.CommandText = "SELECT Title, Category, Categoryflag, Openflag, IdNum, IdTitle, Id, Id2Title, Id2, Id3Title, Id3, "
                                                     + "PassNum, PassTitle, Pass, Pass2Title, Pass2, Pass3Title, Pass3, "
                                                     + "UrlNum, UrlTitle, Url, Url2Title, Url2, Url3Title, Url3, "
                                                     + "Pic1, Pic2, Pic3, IconSrc, Drawable, UpdatedDateTime, "
                                                     + "Option1, Option2, Option3, Remarks FROM new_table";
                        }
                        else if (dbVersionPkg.isUpperV6)
                        {
                            command.CommandText = "SELECT Title, Category, Categoryflag, Openflag, IdNum, IdTitle, Id, Id2Title, Id2, Id3Title, Id3, "
                                                     + "PassNum, PassTitle, Pass, Pass2Title, Pass2, Pass3Title, Pass3, "
                                                     + "UrlNum, UrlTitle, Url, Url2Title, Url2, Url3Title, Url3, Remarks, "
                                                     + "Pic1, Pic2, Pic3, IconSrc, Drawable FROM new_table";
                        }
                        else if (dbVersionPkg.isUpperV5)
                        {
                            command.CommandText = "SELECT Title, Category, Categoryflag, Openflag, IdNum, IdTitle, Id, Id2Title, Id2, Id3Title, Id3, "
                                                     + "PassNum, PassTitle, Pass, Pass2Title, Pass2, Pass3Title, Pass3, "
                                                     + "UrlNum, UrlTitle, Url, Url2Title, Url2, Url3Title, Url3, Remarks, "
                                                     + "Pic1, Pic2, Pic3 FROM new_table";
                        }
                        else if (dbVersionPkg.isUpperV4)
                        {
                            command.CommandText = "SELECT Title, Category, Categoryflag, Openflag, IdNum, IdTitle, Id, Id2Title, Id2, Id3Title, Id3, "
                                                     + "PassNum, PassTitle, Pass, Pass2Title, Pass2, Pass3Title, Pass3, "
                                                     + "UrlNum, UrlTitle, Url, Url2Title, Url2, Url3Title, Url3, Remarks FROM new_table";
                        }
                        else
                        {
                            command.CommandText = "SELECT Title, Category, Categoryflag, Openflag, IdNum, IdTitle, Id, Id2Title, Id2, Id3Title, Id3, "
                                                     + "PassNum, PassTitle, Pass, Pass2Title, Pass2, Pass3Title, Pass3, "
                                                     + "UrlNum, UrlTitle, Url, Url2Title, Url2, Url3Title, Url3, Remarks FROM new_table";
                        }

                        JObject jsonAuSet = new JObject();
                        // The header is always the first line. It carries the JSON version, the
                        // auth code and the backup code, and JsonConst.JSON_PREFIX is prepended to
                        // it.
                        jsonAuSet.Add(JsonConst.JSON_VER, JsonConst.SUPPORTED_JSON_VER);
                        jsonAuSet.Add(JsonConst.JSON_KEY_AU, authCode);
                        jsonAuSet.Add(JsonConst.JSON_KEY_BK, backupPass);
                        // The header also carries a fixed value encrypted with the static cipher
                        // under plustable_key; it is not taken from the database.
                        jsonAuSet.Add("plustable_key", AES256Cipher.encryptString("iBh3HKa"));
                        // Formatting.None keeps the header on one line, which readJsonLines needs
                        // because it checks the prefix on the first line only. Every other JSON
                        // line here is serialized the same way.
                        string authCodeLine = JsonConst.JSON_PREFIX + JsonConvert.SerializeObject(jsonAuSet, Formatting.None);
                        tmpBackupCryptList.Add(authCodeLine);
                        JArray responseArray = new JArray();

                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string title = Util.getStringFromObject(reader[DBUtil.TITLE]);
                                string category = Util.getStringFromObject(reader[DBUtil.CATEGORY]);
                                string categoryflag = Util.getStringFromObject(reader[DBUtil.CATEGORY_FLAG]);
                                string openflag = Util.getStringFromObject(reader[DBUtil.OPEN_FLAG]);

                                // The decrypted title is used only for the filter below; the
                                // exported title stays as read. titleTmp must be non-null, or
                                // Contains throws and the catch returns ERROR.
                                string titleTmp = AES256Cipher.decryptString(title);


                                // Rows whose category flag contains Item and whose decrypted title
                                // contains +[category] are left out of the backup, and none of
                                // their other columns are read.
                                if (!(categoryflag.Contains("Item") && titleTmp.Contains("+[category]")))
                                {
                                    // This result is later passed to int.Parse, which throws on a
                                    // non-integer string and so makes the whole export return
                                    // ERROR.
                                    string idNum = StringUtil.checkStringIsNumOrNot(reader[DBUtil.ID_NUM].ToString());
                                    string idTitle = Util.getStringFromObject(reader[DBUtil.ID_TITLE]);

                                    string id2Title = Util.getStringFromObject(reader[DBUtil.ID2_TITLE]);

                                    string id3Title = Util.getStringFromObject(reader[DBUtil.ID3_TITLE]);


                                    string id = Util.getStringFromObject(reader[DBUtil.ID]);
                                    // ID goes through two passes. If the static cipher can't
                                    // decrypt it, it is decrypted with the caller's aes256cipher
                                    // instead. Then, if it still decrypts twice with the static
                                    // cipher, one static layer is removed. ID2 and ID3 are copied
                                    // as read.
                                    if (AES256Cipher.decryptString(id) == null)
                                    {
                                        id = aes256cipher.decryptString(id);
                                    }
                                    if (AES256Cipher.decryptString(AES256Cipher.decryptString(id)) != null)
                                    {
                                        id = AES256Cipher.decryptString(id);

                                    }
                                    string id2 = Util.getStringFromObject(reader[DBUtil.ID2]);

                                    string id3 = Util.getStringFromObject(reader[DBUtil.ID3]);
                                    string passNum = StringUtil.checkStringIsNumOrNot(reader[DBUtil.PW_NUM].ToString());
                                    string passTitle = Util.getStringFromObject(reader[DBUtil.PW_TITLE]);

                                    string pass2Title = Util.getStringFromObject(reader[DBUtil.PW2_TITLE]);

                                    string pass3Title = Util.getStringFromObject(reader[DBUtil.PW3_TITLE]);

                                    string pass = Util.getStringFromObject(reader[DBUtil.PW]);

                                    // PW goes through the same two passes as ID; PW2 and PW3 do
                                    // not.
                                    if (AES256Cipher.decryptString(pass) == null)
                                    {
                                        pass = aes256cipher.decryptString(pass);

                                    }
                                    if (AES256Cipher.decryptString(AES256Cipher.decryptString(pass)) != null)
                                    {
                                        pass = AES256Cipher.decryptString(pass);
                                    }
                                    string pass2 = Util.getStringFromObject(reader[DBUtil.PW2]);

                                    string pass3 = Util.getStringFromObject(reader[DBUtil.PW3]);

                                    string urlNum = StringUtil.checkStringIsNumOrNot(reader[DBUtil.URL_NUM].ToString());
                                    string urlTitle = Util.getStringFromObject(reader[DBUtil.URL_TITLE]);

                                    string url2Title = Util.getStringFromObject(reader[DBUtil.URL2_TITLE]);

                                    string url3Title = Util.getStringFromObject(reader[DBUtil.URL3_TITLE]);


                                    string url = Util.getStringFromObject(reader[DBUtil.URL]);

                                    string url2 = Util.getStringFromObject(reader[DBUtil.URL2]);

                                    string url3 = Util.getStringFromObject(reader[DBUtil.URL3]);

                                    string remark = Util.getStringFromObject(reader[DBUtil.REMARKS]);

                                    // These defaults apply when the schema has no picture columns;
                                    // they are the plain text null, not an encrypted value, unlike
                                    // the icon defaults below.
                                    string picPath1 = "null";
                                    string picPath2 = "null";
                                    string picPath3 = "null";
                                    if (dbVersionPkg.isUpperV5)
                                    {
                                        picPath1 = Util.getStringFromObject(reader[DBUtil.PIC1]);
                                        picPath2 = Util.getStringFromObject(reader[DBUtil.PIC2]);
                                        picPath3 = Util.getStringFromObject(reader[DBUtil.PIC3]);
                                    }

                                    // Icon defaults, unlike the picture defaults, are stored
                                    // encrypted with the static cipher.
                                    string iconSrc = AES256Cipher.encryptString("null");
                                    string iconDrawable = AES256Cipher.encryptString("icon_trans");
                                    if (dbVersionPkg.isUpperV6)
                                    {
                                        iconSrc = Util.getStringFromObject(reader[DBUtil.ICON_SRC]);

                                        iconDrawable = Util.getStringFromObject(reader[DBUtil.ICON_DRAWABLE]);

                                    }

                                    // The counts are written below as JSON numbers, not strings.
                                    // For example, an idNum of "2" becomes 2, whereas orderId in
                                    // the item-order records stays a string.
                                    int idNumInt = int.Parse(idNum);
                                    int passNumInt = int.Parse(passNum);
                                    int urlNumInt = int.Parse(urlNum);

                                    // Date and option columns are read only when isUpperV9 is set;
                                    // otherwise each field gets DBUtil.ENC_EMPTY.
                                    String updateTime = DBUtil.ENC_EMPTY;
                                    String opt1 = DBUtil.ENC_EMPTY;
                                    String opt2 = DBUtil.ENC_EMPTY;
                                    String opt3 = DBUtil.ENC_EMPTY;
                                    if (dbVersionPkg.isUpperV9)
                                    {
                                        updateTime = Util.getStringFromObject(reader[DBUtil.UPDATED_DATE_TIME]);
                                        opt1 = Util.getStringFromObject(reader[DBUtil.OPTION_1]);
                                        opt2 = Util.getStringFromObject(reader[DBUtil.OPTION_2]);
                                        opt3 = Util.getStringFromObject(reader[DBUtil.OPTION_3]);

                                    }

                                    // Every exported entry is marked New under the NEWOLD key.
                                    string mFlag = "New";

                                    // Each key is the column name encrypted with the static
                                    // cipher, so a reader must encrypt a name the same way to look
                                    // up a field. Values are written as read or as defaulted
                                    // above.
                                    JObject jsonOb = new JObject();
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.TITLE), title);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.CATEGORY), category);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.CATEGORY_FLAG), categoryflag);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.OPEN_FLAG), openflag);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.NEWOLD), mFlag);

                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.ID_NUM), new JValue(idNumInt));
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.ID_TITLE), idTitle);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.ID2_TITLE), id2Title);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.ID3_TITLE), id3Title);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.ID), id);

                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.ID2), id2);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.ID3), id3);

                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.PW_NUM), new JValue(passNumInt));
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.PW_TITLE), passTitle);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.PW2_TITLE), pass2Title);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.PW3_TITLE), pass3Title);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.PW), pass);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.PW2), pass2);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.PW3), pass3);

                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.URL_NUM), new JValue(urlNumInt));
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.URL_TITLE), urlTitle);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.URL2_TITLE), url2Title);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.URL3_TITLE), url3Title);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.URL), url);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.URL2), url2);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.URL3), url3);

                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.PIC1), picPath1);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.PIC2), picPath2);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.PIC3), picPath3);

                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.ICON_SRC), iconSrc);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.ICON_DRAWABLE), iconDrawable);

                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.UPDATED_DATE_TIME), updateTime);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.OPTION_1), opt1);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.OPTION_2), opt2);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.OPTION_3), opt3);
                                    jsonOb.Add(AES256Cipher.encryptString(DBUtil.REMARKS), remark);

                                    responseArray.Add(jsonOb);
                                    // Flushes a full batch as one line of the form {JSON_KEY_OB:
                                    // [...]}. Serializing before RemoveAll is required, since
                                    // clearing first would write an empty array. Example with a
                                    // batch size of 100 and 250 kept rows: two lines of 100 here,
                                    // then 50 from the tail flush below.
                                    if (responseArray.Count >= JsonConst.OBJECT_MAX)
                                    {

                                        JObject jsonPasswordOb = new JObject();
                                        jsonPasswordOb.Remove(JsonConst.JSON_KEY_OB);
                                        jsonPasswordOb.Add(JsonConst.JSON_KEY_OB, responseArray);

                                        string writeLine = JsonConvert.SerializeObject(jsonPasswordOb, Formatting.None);

                                        tmpBackupCryptList.Add(writeLine);
                                        responseArray.RemoveAll();

                                    }
                                }
                            }


                            // Tail flush for the rows left after the last full batch. With no kept
                            // rows, no entry line is written and the separator follows the header
                            // directly.
                            if (responseArray.Count > 0)
                            {
                                JObject jsonPasswordOb = new JObject();
                                jsonPasswordOb.Remove(JsonConst.JSON_KEY_OB);
                                jsonPasswordOb.Add(JsonConst.JSON_KEY_OB, responseArray);

                                string writeLine = JsonConvert.SerializeObject(jsonPasswordOb, Formatting.None);


                                tmpBackupCryptList.Add(writeLine);
                                responseArray.RemoveAll();
                            }

                        }

                        // This separator line sits between the entries and the item order;
                        // getJsonPkg stops collecting entries at it.
                        tmpBackupCryptList.Add(JsonConst.BACKUP_NEWLINE);


                        JArray responseCategoryArray = new JArray();
                        JObject tmpOrderRecBackupSet = new JObject();
                        // Item-order records are exported for every row of the order table; the
                        // entry filter above does not apply to them.
                        command.CommandText = "SELECT Title, Category,"
                        +
                        DBUtil.ORDER_ID + " FROM " + DBUtil.TABLE_ITEM_ORDER;
                        string tmpOrderRecLine;
                        using (SQLiteDataReader reader = command.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                string title = Util.getStringFromObject(reader[DBUtil.TITLE]);
                                string category = Util.getStringFromObject(reader[DBUtil.CATEGORY]);
                                // orderId keeps the string returned here and is not converted to a
                                // JSON number.
                                string orderId = StringUtil.checkStringIsNumOrNot(reader[DBUtil.ORDER_ID].ToString());

                                JObject order = new JObject();
                                order.Add(new JProperty(AES256Cipher.encryptString(DBUtil.TITLE), title));
                                order.Add(new JProperty(AES256Cipher.encryptString(DBUtil.ORDER_ID), orderId));
                                order.Add(new JProperty(AES256Cipher.encryptString(DBUtil.CATEGORY), category));
                                responseCategoryArray.Add(order);

                            }
                        }


                        // All order records go on one line, after the separator.
                        tmpOrderRecBackupSet.Add(JsonConst.JSON_ITEM_ORDER, responseCategoryArray);
                        {
                            tmpOrderRecLine = JsonConvert.SerializeObject(tmpOrderRecBackupSet, Formatting.None);
                            tmpBackupCryptList.Add(tmpOrderRecLine);
                            connection.Close();
                        }
                    }
                }

                // Lines are joined with \n and no trailing newline, and UTF8Encoding(false) writes
                // no byte order mark, so the file begins with JSON_PREFIX. WriteAllText replaces
                // any existing file, and an exception before this point leaves fileFullPath
                // unchanged.
                string concatTmpFiles = String.Join("\n", tmpBackupCryptList);
                UTF8Encoding encoder = new UTF8Encoding(false);
                File.WriteAllText(fileFullPath, concatTmpFiles, encoder);



            }
            catch
            {
                
                    // Any exception from opening, reading, decrypting, parsing or writing ends
                    // here, and no detail is passed back to the caller.
                    return JSON_RTN.ERROR;
                
            }

            return JSON_RTN.OK;
        }

        /// <summary>
        /// Reads a JSON data file as lines, with JsonConst.JSON_PREFIX stripped from the first one.
        /// Returns null when the first line doesn't start with it (an SQLite file or an empty one).
        /// </summary>
        public static List<string> readJsonLines(string fileFullPath)
        {
            // Encoding.UTF8 matches the encoding the writer uses.
            using (StreamReader sr = new StreamReader(fileFullPath, Encoding.UTF8))
            {
                string line = sr.ReadLine();
                // Returning null lets callers fall back to another format without handling an
                // exception; the using block still disposes the reader on this return.
                if (line == null || !line.StartsWith(JsonConst.JSON_PREFIX))
                {
                    return null;
                }
                var jsonLines = new List<string>();
                // Stripping the prefix makes jsonLines[0] plain JSON for JObject.Parse in
                // getJsonPkg.
                jsonLines.Add(line.Substring(JsonConst.JSON_PREFIX.Length));
                // The remaining lines are kept verbatim, including the separator line.
                while ((line = sr.ReadLine()) != null)
                {
                    jsonLines.Add(line);
                }
                return jsonLines;
            }
        }

        /// <summary>
        /// Fills a JsonPkg from the lines of readJsonLines: the header, the entries of every line
        /// before the BACKUP_NEWLINE separator in order, and the item order of the line after it.
        /// </summary>
        public static JsonPkg getJsonPkg(List<string> jsonLines)
        {
            JsonPkg jsonPkg = new JsonPkg();
            // jsonLines[0] must be the prefix-stripped header from readJsonLines; a null list or
            // an empty one throws here.
            jsonPkg.Header = JObject.Parse(jsonLines[0]);
            jsonPkg.jsonVer = (string)jsonPkg.Header[JsonConst.JSON_VER];
            // int.Parse throws if the version is missing or not an integer, so a malformed header
            // fails here rather than later.
            jsonPkg.jsonVerInt = int.Parse(jsonPkg.jsonVer);
            jsonPkg.base64BackupKey = (string)jsonPkg.Header[JsonConst.JSON_KEY_BK];
            jsonPkg.base64AuthAppKey = (string)jsonPkg.Header[JsonConst.JSON_KEY_AU];
            jsonPkg.objectList = new JArray();

            // Example: the writer's lines [header, batch1, batch2, separator, order] leave i = 3
            // after the loop, so the order line is read at index 4. With no entries, the separator
            // is at index 1 and the order line at index 2.
            int i = 1;
            for (; i < jsonLines.Count && jsonLines[i] != JsonConst.BACKUP_NEWLINE; i++)
            {
                // Each entry line must hold a JSON_KEY_OB array, or the cast throws. Entries keep
                // their file order across batches.
                foreach (JToken entry in (JArray)JObject.Parse(jsonLines[i])[JsonConst.JSON_KEY_OB])
                {
                    jsonPkg.objectList.Add(entry);
                }
            }
            // This needs a separator followed by one more line: without a separator the loop ends
            // at i == Count, and indexing i + 1 throws.
            jsonPkg.iOrderList = (JArray)JObject.Parse(jsonLines[i + 1])[JsonConst.JSON_ITEM_ORDER];
            return jsonPkg;
        }
    }
}
