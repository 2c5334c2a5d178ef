/*
 * Static helpers that turn database values into text, stamp the current time, back up a file
 * before migration, copy to the clipboard and open the help file.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace CalraDex
{
    /// <summary>
    /// Small helpers shared by the windows and the JSON export.
    /// </summary>
    static class Util
    {
        /// <summary>
        /// nullとDBNullは空文字、それ以外は文字列にして返す
        /// </summary>
        public static string getStringFromObject(object obj)
        {
            // ADO.NET readers return DBNull.Value for a SQL NULL, so both kinds of missing value
            // become "".
            if (obj == null || obj == DBNull.Value)
            {
                return "";
            }
            return obj.ToString();
        }

        public static string createDateTimeString()
        {
            // Local time on a 24-hour clock, zero-padded; in a custom format, "/" and ":" are the
            // current culture's separators.
            return DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
        }

        /// <summary>
        /// 移行で上書きする前に、元ファイルを「パス.bak」にコピーしておく
        /// </summary>
        public static void createBackupFile(string path)
        {
            // Overwriting is allowed, so only the latest backup is kept.
            File.Copy(path, path + ".bak", true);
        }

        public static void copyText(string text)
        {
            Clipboard.SetText(text);
        }

        /// <summary>
        /// exeの横にコピーされたREADMEを既定のビューアで開く
        /// </summary>
        public static void viewHelp()
        {
            string exeDir = Path.GetDirectoryName(typeof(Util).Assembly.Location);
            Process.Start(Path.Combine(exeDir, "README.md"));
        }
    }
}
