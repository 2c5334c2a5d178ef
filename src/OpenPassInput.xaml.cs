using System.Windows;
using System.Windows.Controls;


using Microsoft.Win32;

namespace CalraDex {
  /// <summary>
  /// OpenPassInput.xaml の相互作用ロジック
  /// </summary>
  public partial class OpenPassInput : Window {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public OpenPassInput() {

      // The controls are created here, so the password box can only take focus after this call.
      // Once shown as a dialog, setting DialogResult in either button handler closes the window
      // and returns that result.
      InitializeComponent();

      // このウィンドウがアクティブなったときにパスワード欄にフォーカスをおく
      passwordBox_open.Focus();

    }

    /// <summary>
    /// 「OK」ボタンが押されたときの処理
    /// </summary>
    /// <param name="sender">object型</param>
    /// <param name="e">イベントハンドラの引数</param>
    private void button_OK_Click(object sender, RoutedEventArgs e) {

      // このウィンドウの戻り値を「true」にしてウィンドウを閉じる
      this.DialogResult = true;

    }

    /// <summary>
    /// 「キャンセル」ボタンが押されたときの処理
    /// </summary>
    /// <param name="sender">object型</param>
    /// <param name="e">イベントハンドラの引数</param>
    private void button_Cancel_Click(object sender, RoutedEventArgs e) {

      // このウィンドウの戻り値を「false」にしてウィンドウを閉じる
      this.DialogResult = false;

    }

  }
}
