namespace CalraDex.Properties {
    using System;
    
    
    /// <summary>
    ///   ローカライズされた文字列などを検索するための、厳密に型指定されたリソース クラスです。
    /// </summary>
    // このクラスは StronglyTypedResourceBuilder という
    // クラスが ResGen または Visual Studio のようなツールを使用して自動生成されました。
    // メンバーを追加または削除するには、.ResX ファイルを編集して、/str オプションを指定して
    // ResGen を実行し直すか、または VS プロジェクトをビルドし直します。
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   このクラスで使用されているキャッシュされた ResourceManager インスタンスを返します。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("CalraDex.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   厳密に型指定されたこのリソース クラスを使用して、すべてのリソース参照の
        ///   現在のスレッドの CurrentUICulture プロパティをオーバーライドします。
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   &lt;追加&gt; に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Add {
            get {
                return ResourceManager.GetString("Add", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新しい項目の追加 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string AddNewItem {
            get {
                return ResourceManager.GetString("AddNewItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   アプリケーション名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ApplicationName {
            get {
                return ResourceManager.GetString("ApplicationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   itli／無料版 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ApplicationNameForFree {
            get {
                return ResourceManager.GetString("ApplicationNameForFree", resourceCulture);
            }
        }
        
        /// <summary>
        ///   itli／有料版 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ApplicationNameForPay {
            get {
                return ResourceManager.GetString("ApplicationNameForPay", resourceCulture);
            }
        }
        
        /// <summary>
        ///   キャンセル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   分類 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        /// <summary>
        ///   コピー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default パスワード に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_Password {
            get {
                return ResourceManager.GetString("Default_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default パスワード２ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_Password2 {
            get {
                return ResourceManager.GetString("Default_Password2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default パスワード３ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_Password3 {
            get {
                return ResourceManager.GetString("Default_Password3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default パスワード４ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_Password4 {
            get {
                return ResourceManager.GetString("Default_Password4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default パスワード５ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_Password5 {
            get {
                return ResourceManager.GetString("Default_Password5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default URL に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_Remarks {
            get {
                return ResourceManager.GetString("Default_Remarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default タイトル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_Title {
            get {
                return ResourceManager.GetString("Default_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default URL に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_Url {
            get {
                return ResourceManager.GetString("Default_Url", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default URL２ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_Url2 {
            get {
                return ResourceManager.GetString("Default_Url2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default URL３ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_Url3 {
            get {
                return ResourceManager.GetString("Default_Url3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default URL４ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_Url4 {
            get {
                return ResourceManager.GetString("Default_Url4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default URL５ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_Url5 {
            get {
                return ResourceManager.GetString("Default_Url5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default ユーザID に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_UserId {
            get {
                return ResourceManager.GetString("Default_UserId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default ユーザID２ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_UserId2 {
            get {
                return ResourceManager.GetString("Default_UserId2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default ユーザID３ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_UserId3 {
            get {
                return ResourceManager.GetString("Default_UserId3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default ユーザID４ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_UserId4 {
            get {
                return ResourceManager.GetString("Default_UserId4", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Default ユーザID５ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Default_UserId5 {
            get {
                return ResourceManager.GetString("Default_UserId5", resourceCulture);
            }
        }
        
        /// <summary>
        ///   削除 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   詳細 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }
        
        /// <summary>
        ///   区切り に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Divider {
            get {
                return ResourceManager.GetString("Divider", resourceCulture);
            }
        }
        
        /// <summary>
        ///   編集 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目の編集 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string EditItem {
            get {
                return ResourceManager.GetString("EditItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   名前の変更 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string EditName {
            get {
                return ResourceManager.GetString("EditName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   サポートは終了しました に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string EndOfSupport {
            get {
                return ResourceManager.GetString("EndOfSupport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   itl ファイル (*.itl)|*.itl|すべてのファイル (*.*)|*.* に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string FileOpenDialogFilter {
            get {
                return ResourceManager.GetString("FileOpenDialogFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ダウンロードに失敗しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string GDriveV3_DownloadFail {
            get {
                return ResourceManager.GetString("GDriveV3_DownloadFail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   itl型のデータファイルは存在しません に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string GDriveV3_FileNotFound {
            get {
                return ResourceManager.GetString("GDriveV3_FileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   端末にある読取アプリ一覧をGoogleDriveにアップロードしています。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string GDriveV3_Uploading {
            get {
                return ResourceManager.GetString("GDriveV3_Uploading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GoogleDriveバックアップ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string GDriveV3_WindowText {
            get {
                return ResourceManager.GetString("GDriveV3_WindowText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GoogleDriveのクラウドバックアップ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string GDriveV3_WindowTitle {
            get {
                return ResourceManager.GetString("GDriveV3_WindowTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   System.Byte[] 型のローカライズされたリソースを検索します。
        /// </summary>
        public static byte[] gdrivev3credentials {
            get {
                object obj = ResourceManager.GetObject("gdrivev3credentials", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   パスワード（任意） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Hint_Password {
            get {
                return ResourceManager.GetString("Hint_Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワードの補足（任意） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Hint_Remarks {
            get {
                return ResourceManager.GetString("Hint_Remarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   タイトル（必須） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Hint_Title {
            get {
                return ResourceManager.GetString("Hint_Title", resourceCulture);
            }
        }
        
        /// <summary>
        ///   URL（任意） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Hint_URL {
            get {
                return ResourceManager.GetString("Hint_URL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザーIDまたはログイン時のメールアドレス（任意） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Hint_UserId {
            get {
                return ResourceManager.GetString("Hint_UserId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Item {
            get {
                return ResourceManager.GetString("Item", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目を↓に移動 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ItemDown {
            get {
                return ResourceManager.GetString("ItemDown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   項目を↑に移動 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ItemUp {
            get {
                return ResourceManager.GetString("ItemUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新規登録の入力 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Label_InputRegInfo {
            get {
                return ResourceManager.GetString("Label_InputRegInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   登録内容 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Label_RegInfo {
            get {
                return ResourceManager.GetString("Label_RegInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   分類名 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Label_TypeCategoryName {
            get {
                return ResourceManager.GetString("Label_TypeCategoryName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワード に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Label_TypePass {
            get {
                return ResourceManager.GetString("Label_TypePass", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワードの文字数 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string LengthOfPassword {
            get {
                return ResourceManager.GetString("LengthOfPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   itli／読取アプリ用パスワードマネージャー に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MainWindowText {
            get {
                return ResourceManager.GetString("MainWindowText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   終了 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Menu_Exit {
            get {
                return ResourceManager.GetString("Menu_Exit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Menu_File {
            get {
                return ResourceManager.GetString("Menu_File", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ヘルプ に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Menu_Help {
            get {
                return ResourceManager.GetString("Menu_Help", resourceCulture);
            }
        }
        
        /// <summary>
        ///   itliから読取アプリ一覧に保存する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Menu_Migration {
            get {
                return ResourceManager.GetString("Menu_Migration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GoogleDriveのクラウドファイルを開く に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Menu_OpenDriveFile {
            get {
                return ResourceManager.GetString("Menu_OpenDriveFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   データファイルを開く に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Menu_OpenFile {
            get {
                return ResourceManager.GetString("Menu_OpenFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Menu_Save {
            get {
                return ResourceManager.GetString("Menu_Save", resourceCulture);
            }
        }
        
        /// <summary>
        ///   CSVファイルを出力する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Menu_SaveCsv {
            get {
                return ResourceManager.GetString("Menu_SaveCsv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ヘルプを表示する に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Menu_ShowHelp {
            get {
                return ResourceManager.GetString("Menu_ShowHelp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   バージョン情報 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Menu_VersionInfo {
            get {
                return ResourceManager.GetString("Menu_VersionInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   分類を選択してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MGS_SelectCategory {
            get {
                return ResourceManager.GetString("MGS_SelectCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   入力された情報が間違っていないか確認してください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_CheckAttribute {
            get {
                return ResourceManager.GetString("MSG_CheckAttribute", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存済みの{0}の情報が更新されました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_CheckSaveFile {
            get {
                return ResourceManager.GetString("MSG_CheckSaveFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存できませんでした。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_GoogleDriveSaveNG {
            get {
                return ResourceManager.GetString("MSG_GoogleDriveSaveNG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   GoogleDriveへ保存できました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_GoogleDriveSaveOK {
            get {
                return ResourceManager.GetString("MSG_GoogleDriveSaveOK", resourceCulture);
            }
        }
        
        /// <summary>
        ///   不正なパスワードです。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_InvalidPassword {
            get {
                return ResourceManager.GetString("MSG_InvalidPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   読込中 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_Loading {
            get {
                return ResourceManager.GetString("MSG_Loading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   読取アプリ一覧へ出力完了しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Msg_Migration {
            get {
                return ResourceManager.GetString("Msg_Migration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Unclassifiedのカテゴリ自体は削除できません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_NotDeleteUnclassified {
            get {
                return ResourceManager.GetString("MSG_NotDeleteUnclassified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Unclassifiedのカテゴリ自体は編集できません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_NotEditUnclassified {
            get {
                return ResourceManager.GetString("MSG_NotEditUnclassified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   古いバージョンのファイルです。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_OldVersion {
            get {
                return ResourceManager.GetString("MSG_OldVersion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   メモリ不足の為中止しました。少し時間をおいてからお試しください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_OutOfMemoryError {
            get {
                return ResourceManager.GetString("MSG_OutOfMemoryError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   見出しぎょうを付けて読取アプリ一覧へ出力済みです。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_SaveCsvWithCaption {
            get {
                return ResourceManager.GetString("MSG_SaveCsvWithCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   読取アプリ一覧へ出力完了しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_ScceededToSaveCsv {
            get {
                return ResourceManager.GetString("MSG_ScceededToSaveCsv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   読み込みに成功しました。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_SucceededToLoadFile {
            get {
                return ResourceManager.GetString("MSG_SucceededToLoadFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   タイトル{0}は既に存在します。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_TitleAlreadyExists {
            get {
                return ResourceManager.GetString("MSG_TitleAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   「タイトル」は必須項目です。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_TitleIsRequired {
            get {
                return ResourceManager.GetString("MSG_TitleIsRequired", resourceCulture);
            }
        }
        
        /// <summary>
        ///   は削除されます。よろしいですか。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_WillBeDeleted {
            get {
                return ResourceManager.GetString("MSG_WillBeDeleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   件のデータが削除されます。よろしいですか。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string MSG_WillBeDeleted_Multi {
            get {
                return ResourceManager.GetString("MSG_WillBeDeleted_Multi", resourceCulture);
            }
        }
        
        /// <summary>
        ///   新バージョンのバックアップファイルを読み込みました(v{0})。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string NewVersionBackupIsImported {
            get {
                return ResourceManager.GetString("NewVersionBackupIsImported", resourceCulture);
            }
        }
        
        /// <summary>
        ///   必要なプログラムファイルが見つかりません。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string NotFoundRequiredFiles {
            get {
                return ResourceManager.GetString("NotFoundRequiredFiles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   開く に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワード に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Password {
            get {
                return ResourceManager.GetString("Password", resourceCulture);
            }
        }
        
        /// <summary>
        ///   大文字（A-Z） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string PasswordCapitalAlphabet {
            get {
                return ResourceManager.GetString("PasswordCapitalAlphabet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワード作成 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string PasswordGenerator {
            get {
                return ResourceManager.GetString("PasswordGenerator", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワード作成時の設定 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string PasswordGeneratorSettings {
            get {
                return ResourceManager.GetString("PasswordGeneratorSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   小文字（a-z） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string PasswordLowerAlphabet {
            get {
                return ResourceManager.GetString("PasswordLowerAlphabet", resourceCulture);
            }
        }
        
        /// <summary>
        ///   数値（0-9） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string PasswordNumger {
            get {
                return ResourceManager.GetString("PasswordNumger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   記号（!,@,#,$,?,-,_） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string PasswordSign {
            get {
                return ResourceManager.GetString("PasswordSign", resourceCulture);
            }
        }
        
        /// <summary>
        ///   補足（任意） に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Remarks {
            get {
                return ResourceManager.GetString("Remarks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワード表示 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string ShowPassword {
            get {
                return ResourceManager.GetString("ShowPassword", resourceCulture);
            }
        }
        
        /// <summary>
        ///   スプラッシュ画像の URL を検索します。
        /// </summary>
        public static string SplashUri {
            get {
                return ResourceManager.GetString("SplashUri", resourceCulture);
            }
        }
        
        /// <summary>
        ///   古いバージョンのファイルを読み込みました。(v{0}) に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SQLiteToJsonPleaseSave {
            get {
                return ResourceManager.GetString("SQLiteToJsonPleaseSave", resourceCulture);
            }
        }
        
        /// <summary>
        ///   このファイルを開いた時点より<br/>新しいバージョンのデータファイルへ
        ///<br/>上書き保存し再度開きますか？<br/>
        /// に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string SQLiteToJsonReopen {
            get {
                return ResourceManager.GetString("SQLiteToJsonReopen", resourceCulture);
            }
        }
        
        /// <summary>
        ///   タイトル に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string TItle {
            get {
                return ResourceManager.GetString("TItle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   このアプリケーションは、パッケージ版アプリケーションのオプション機能をご利用になりたい場合は、Google Store（Playストア）で「itli／読み取れない電子書籍リストのパスワードマネージャー」をご検索ください。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string uac_error {
            get {
                return ResourceManager.GetString("uac_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Unclassified に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string Unclassified {
            get {
                return ResourceManager.GetString("Unclassified", resourceCulture);
            }
        }
        
        /// <summary>
        ///   更新日時 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UpdatedDateTime {
            get {
                return ResourceManager.GetString("UpdatedDateTime", resourceCulture);
            }
        }
        
        /// <summary>
        ///   URL に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string URL {
            get {
                return ResourceManager.GetString("URL", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ファイルをコピー中のエラーです。 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UsbFileCopyError {
            get {
                return ResourceManager.GetString("UsbFileCopyError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   ユーザーID に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string UserId {
            get {
                return ResourceManager.GetString("UserId", resourceCulture);
            }
        }
        
        /// <summary>
        ///   data export v{0} に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string VersionInfo {
            get {
                return ResourceManager.GetString("VersionInfo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   パスワード作成時の文字選択 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WindowTitlePasswordGeneratorSettings {
            get {
                return ResourceManager.GetString("WindowTitlePasswordGeneratorSettings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   保存中 に類似しているローカライズされた文字列を検索します。
        /// </summary>
        public static string WindowTitleSaving {
            get {
                return ResourceManager.GetString("WindowTitleSaving", resourceCulture);
            }
        }
    }
}
