/*
 * Shows Drive file names in a list and, on OK or double-click, records the chosen name and the id
 * at the same index in the parallel id list. SelectedName and SelectedId stay at
 * DriveConst.NOT_SELECTED until a pick is made, and only the cancel button sets IsCancel to true.
 */
using Google.Apis.Drive.v3;
using Google.Apis.Auth.OAuth2;
using Google.Apis.Drive.v3.Data;
using Google.Apis.Services;
using Google.Apis.Upload;
using Google.Apis.Util.Store;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using File = Google.Apis.Drive.v3.Data.File;

namespace CalraDex
{
    /// <summary>
    /// GDriveFileListDialog.xaml の相互作用ロジック
    /// </summary>
    public partial class GDriveFileListDialog : Window
    {
        public bool IsCancel { get; set; }
        public List<string> NameList;
        public List<string> IdList;

        public string SelectedName = DriveConst.NOT_SELECTED;
        public string SelectedId = DriveConst.NOT_SELECTED;



        public GDriveFileListDialog(List<string> nameList,
            List<string> idList                  
            )
        {
            InitializeComponent();
            NameList = nameList;
            IdList = idList;

            listbox_gdrivefile.ItemsSource = NameList;

            listbox_gdrivefile.MouseDoubleClick += Button_ok_Click;
        }

        /// <summary>
        /// With nothing selected the click does nothing and the dialog stays open; closing the
        /// window directly leaves IsCancel false and both selections unset.
        /// </summary>
        private void Button_ok_Click(object sender, RoutedEventArgs e)
        {
            IsCancel = false;
            if (listbox_gdrivefile.SelectedItem != null)
            {
                SelectedName = listbox_gdrivefile.SelectedItem.ToString();
                SelectedId = IdList[listbox_gdrivefile.SelectedIndex];

                Close();//ダイアログの終了
            }

        }

        private void Button_cancel_Click(object sender, RoutedEventArgs e)
        {
            IsCancel = true;
            Close();//ダイアログの終了
        }
    }
}
