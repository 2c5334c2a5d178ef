/*
 * Uploads, lists and downloads files on Google Drive through the Drive v3 API. Every call signs in
 * through createDriveService, which reads OAuth client data from an embedded resource and caches
 * tokens on disk. Each public method catches every exception, writes its message to the trace and
 * returns false, so callers see only success or failure. An upload replaces the content of an
 * existing Drive file whose id is taken from the local file name. Listing fills two parallel lists
 * that the picker dialog shows.
 */
using Google.Apis.Auth.OAuth2;
using Google.Apis.Download;
using Google.Apis.Drive.v3;
using Google.Apis.Services;
using Google.Apis.Upload;
using Google.Apis.Util.Store;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows;

namespace CalraDex
{
    class DriveConst
    {
        // If modifying these scopes, delete your previously saved token.json/ folder.
        public static string[] Scopes = { DriveService.Scope.DriveFile };
        public static string ApplicationName = "VELTEVIK Password Manager for DriveV3";

        /// <summary>
        /// Value kept in the dialog's selection fields until the user picks a file.
        /// </summary>
        public static string NOT_SELECTED = "Not selected";
    }
    class DriveUtil
    {

        /// <summary>
        /// windowTitle is the local file path, split on dots: the first part names the Drive file
        /// and the third is the Drive file id, e.g. "Sync.db.abc123.tspds" uploads as "Sync.db"
        /// over Drive file abc123. A dot earlier in the path, even in a folder name, shifts these
        /// parts, and fewer than three parts throws and gives false.
        /// </summary>
        public static bool UploadToGoogleDrive(string windowTitle)
        {
            try
            {
                //アップロードするファイル
                // 元ファイル:  "CloudSyncTest.db.20220323011215.tspds"
                string[] spstr = windowTitle.Split('.');

                // ---> "CloudSyncTest.db"
                string from_filename = spstr[0] + ".db";



                string path = windowTitle;

                // GDriveのファイルCheckID
                string local_db_fileId = spstr[2];

                //ストリームがおかしくなるのでここで出力
                Trace.WriteLine(windowTitle + "\n" + from_filename + "\t" + local_db_fileId);

                var driveService = createDriveService();

                //***********************************
                //--------アップロード-------
                //***********************************
                var fileMetadata = new Google.Apis.Drive.v3.Data.File()
                {
                    Name = from_filename //drive側のファイル名

                };
                using (var ws = new FileStream(path, FileMode.Open))
                {

                    // Update overwrites the content and name of the existing file with that id; it
                    // does not create a new file.
                    var request = driveService.Files.Update(fileMetadata, local_db_fileId, ws,
                        "text/plain");
                    request.Fields = "id";
                    request.Upload();
                    var file = request.ResponseBody;
                    // An upload that does not complete leaves ResponseBody empty, and that is how
                    // a failure shows here.
                    if (file != null && !string.IsNullOrEmpty(file.Id))
                    {
                        Trace.WriteLine(file.Id);
                        return true;
                    }

                    return false;


                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }

        }

        /// <summary>
        /// Signs in with the embedded OAuth client (the browser the first time, token.json after
        /// that) and returns the Drive service.
        /// </summary>
        private static DriveService createDriveService()
        {
            //***********************************
            //--------認証処理-------
            //***********************************
            UserCredential credential;
            using (var stream =
                typeof(App).Assembly.GetManifestResourceStream("CalraDex.Resources.gdrivev3credentials.json"))
            {
                // The file token.json stores the user's access and refresh tokens, and is created
                // automatically when the authorization flow completes for the first time.
                string credPath = "token.json";
                // .Result blocks the calling thread until sign-in finishes, which may involve a
                // browser. The tokens are filed under the user key "info".
                credential = GoogleWebAuthorizationBroker.AuthorizeAsync(
                    GoogleClientSecrets.Load(stream).Secrets,
                    DriveConst.Scopes,
                    "info",
                    System.Threading.CancellationToken.None,
                    new FileDataStore(credPath, true)).Result;
            }

            // Create Drive API service.
            return new DriveService(new BaseClientService.Initializer()
            {
                HttpClientInitializer = credential,
                ApplicationName = DriveConst.ApplicationName,
            });
        }

        /// <summary>
        /// Lists the Drive files this app can reach, names and ids in the same order. False when
        /// the sign-in or the listing fails.
        /// </summary>
        public static bool getFileList(List<string> nameList, List<string> idList)
        {
            try
            {
                var driveService = createDriveService();
                string pageToken = null;
                // Pages are fetched until Drive returns no next-page token; a failure partway
                // returns false, with earlier pages already appended to both lists.
                do
                {
                    var request = driveService.Files.List();
                    request.Fields = "nextPageToken, files(id, name)";
                    request.PageToken = pageToken;
                    var fileList = request.Execute();
                    foreach (var file in fileList.Files)
                    {
                        nameList.Add(file.Name);
                        idList.Add(file.Id);
                    }
                    pageToken = fileList.NextPageToken;
                } while (pageToken != null);
                return true;
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Downloads one Drive file to path. False when the sign-in or the download fails.
        /// </summary>
        public static bool DownloadFromGoogleDrive(string fileId, string path)
        {
            try
            {
                var driveService = createDriveService();
                // FileMode.Create empties or creates the target first, so a failed download leaves
                // path empty or partly written.
                using (var ws = new FileStream(path, FileMode.Create))
                {
                    return driveService.Files.Get(fileId).DownloadWithStatus(ws).Status == DownloadStatus.Completed;
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Looks up the lowercased extension's Content Type under HKEY_CLASSES_ROOT, e.g.
        /// "Report.TXT" checks ".txt".
        /// </summary>
        private static string GetMimeType(string fileName)
        {
            // デフォルトの型を定義しておく
            string mimeType = "application/unknown";

            // 拡張子のロワーケース（小文字にする）化を取得する
            string ext = Path.GetExtension(fileName).ToLower();

            // ClassesRootのキーのextを取得する(見つからなければnull)
            Microsoft.Win32.RegistryKey regkey =
            Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(ext);

            // regkeyがNULLでないことと値の存在を確認
            if (regkey != null && regkey.GetValue("Content Type") != null)
            {
                mimeType = regkey.GetValue("Content Type").ToString();
            }

            // 戻り値は上記が引っかかった場合はそのタイプ、引っかからない場合は決められたものを
            // 戻す
            return mimeType;
        }
    }
}
