/*
 * Opens a data file at startup, taken from the first command-line argument or else from an
 * open-file dialog, and shuts the program down if either step is cancelled or fails. openFile asks
 * for the password and builds a cipher keyed by it, then tries the file as JSON lines first. A
 * non-null result is checked by decrypting the header's auth code and then shown in the JSON
 * window. Otherwise the file is copied to a working tmp.db, checked for a supported schema and for
 * a decryptable auth row, and handed to the SQLite window.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows;
using CalraDex.Json;
using CalraDex.Utils;
using Microsoft.Win32;

namespace CalraDex
{
    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// 起動時の処理。引数のデータファイル、なければファイル選択ダイアログで選んだファイルを開く
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            string fileFullPath;
            // Only the first argument is used; any further ones are ignored.
            if (e.Args.Length > 0)
            {
                fileFullPath = e.Args[0];
            }
            else
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = CalraDex.Properties.Resources.FileOpenDialogFilter;
                // ShowDialog returns a nullable bool, so both null and false count as cancelling.
                if (dialog.ShowDialog() != true)
                {
                    Shutdown();
                    return;
                }
                fileFullPath = dialog.FileName;
            }

            // False here covers a cancelled password prompt, a wrong password and an unsupported
            // file version alike.
            if (!openFile(fileFullPath))
            {
                Shutdown();
                return;
            }
            // ShutdownMode is OnExplicitShutdown in App.xaml so that the dialogs above, which close
            // before any window is shown, don't end the program; from here the last window does.
            ShutdownMode = ShutdownMode.OnLastWindowClose;
        }

        /// <summary>
        /// パスワードを聞いてデータファイルを開き、そのウィンドウを表示する。表示できなければfalse
        /// </summary>
        /// <param name="fileFullPath"></param>
        /// <returns></returns>
        public static bool openFile(string fileFullPath)
        {
            OpenPassInput passInput = new OpenPassInput();
            if (passInput.ShowDialog() != true)
            {
                return false;
            }
            // The typed password is used as the key both for the check below and for the window
            // that gets this cipher.
            AES256CipherWithArg aes256cipher = new AES256CipherWithArg(passInput.passwordBox_open.Password);

            // A null result means the file isn't JSON lines, and that is what sends it down the
            // SQLite path below.
            List<string> jsonLines = JsonUtil.readJsonLines(fileFullPath);
            if (jsonLines != null)
            {
                // ヘッダーの認証コードはユーザーのパスワードで暗号化されている
                if (aes256cipher.decryptString(JsonUtil.getJsonPkg(jsonLines).base64AuthAppKey) == null)
                {
                    MessageBox.Show(CalraDex.Properties.Resources.MSG_InvalidPassword);
                    return false;
                }
                new MainJsonVersion(jsonLines, fileFullPath, aes256cipher).Show();
                return true;
            }

            // SQLiteのデータファイルは作業用のtmp.dbにコピーしてから開く
            string tmpDBFullPath = Path.GetDirectoryName(fileFullPath) + "\\tmp.db";
            // Overwrite is on, so a tmp.db left in the same folder is replaced.
            File.Copy(fileFullPath, tmpDBFullPath, true);
            // OTHERS is the answer when none of the known column layouts is found.
            if (SQLUtil.checkSqlVersion(tmpDBFullPath) == SQLUtil.SQL_VERSION.OTHERS)
            {
                MessageBox.Show(CalraDex.Properties.Resources.MSG_OldVersion);
                return false;
            }
            // With a cipher, getDbData decrypts the auth row's Pass, and a wrong key reads as
            // null.
            if (DBUtil.getDbData(tmpDBFullPath, aes256cipher, DBUtil.TABLE_AUTH, DBUtil.PW) == null)
            {
                MessageBox.Show(CalraDex.Properties.Resources.MSG_InvalidPassword);
                return false;
            }
            // Without a cipher, both values come back as stored, still encrypted under the user's
            // password.
            string backupPass = DBUtil.getDbData(tmpDBFullPath, DBUtil.TABLE_BACKUP, DBUtil.PW);
            string authCode = DBUtil.getDbData(tmpDBFullPath, DBUtil.TABLE_AUTH, DBUtil.PW);
            new MainFromSQLiteAddedNewTable(fileFullPath, aes256cipher, backupPass, authCode).Show();
            return true;
        }
    }
}
