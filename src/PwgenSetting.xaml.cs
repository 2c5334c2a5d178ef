using System;
using System.Windows;
using System.Windows.Controls;

namespace CalraDex
{
  /// <summary>
  /// Interaction logic for PwgenSetting.xaml
  /// </summary>
  public partial class PwGenSetting : Window {

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public PwGenSetting() {

      // This must run before loadSettings, because it creates the controls and wires the handlers
      // that loadSettings triggers.
      InitializeComponent();

      // 設定内容をロードしてコントロールへ格納する
      loadSettings();

    }

    /// <summary>
    /// 設定内容をロードしてコントロールへ格納するメソッド
    /// </summary>
    private void loadSettings() {

      // 保存しておいた設定をロードする
      int len = Properties.Settings.Default.PasswordLength;
      // Items run from 4 to 32, so the stored length maps to index length - 4. For example, a
      // length of 8 selects index 4. Changing the selection here fires SelectionChanged, which
      // saves the length back.
      comboBox_length.SelectedIndex           = len - 4;
      // Each assignment fires Checked or Unchecked only when it changes the box's state, and that
      // handler saves the value again. Window_Activated repeats this load every time the window
      // becomes active.
      checkBox_number.IsChecked               = Properties.Settings.Default.PasswordNum;
      checkBox_lowerAlphabet.IsChecked        = Properties.Settings.Default.PasswordLowerAlphabet;
      checkBox_capitalAlphabet.IsChecked      = Properties.Settings.Default.PasswordCapitalAlphabet;
      checkBox_sign.IsChecked                 = Properties.Settings.Default.PasswordSign;

    }

    /// <summary>
    /// 自動生成パスワードの長さを変更したときの処理
    /// </summary>
    /// <param name="sender">object型</param>
    /// <param name="e">イベントハンドラの引数</param>
    private void comboBox_length_SelectionChanged(object sender, SelectionChangedEventArgs e) {

      // 選択しているインデックスをパスワードの長さに変換
      int len = comboBox_length.SelectedIndex + 4;
      // 現在の設定を記録する
      Properties.Settings.Default.PasswordLength = len;
      // This is the inverse of loadSettings, so index 4 stores 8. With no selection the index is
      // -1, and 3 is stored. Saving here persists the change immediately, because the dialog has
      // no OK button.
      Properties.Settings.Default.Save();

    }

    /// <summary>
    /// 数字を使用するのチェックボックスにチェックが入ったときの処理
    /// </summary>
    /// <param name="sender">object型</param>
    /// <param name="e">イベントハンドラの引数</param>
    private void checkBox_number_Checked(object sender, RoutedEventArgs e) {

      // チェック状態を記録する
      Properties.Settings.Default.PasswordNum = checkBox_number.IsChecked.Value;
      // In the Checked handler Value is true. The setting is persisted at once.
      Properties.Settings.Default.Save();

    }

    /// <summary>
    /// 数字を使用するのチェックボックスからチェックが外れたときの処理
    /// </summary>
    /// <param name="sender">object型</param>
    /// <param name="e">イベントハンドラの引数</param>
    private void checkBox_number_Unchecked(object sender, RoutedEventArgs e) {

      // チェック状態を記録する
      Properties.Settings.Default.PasswordNum = checkBox_number.IsChecked.Value;
      // In the Unchecked handler Value is false. The setting is persisted at once.
      Properties.Settings.Default.Save();

    }

    /// <summary>
    /// 小文字を使用するのチェックボックスにチェックが入ったときの処理
    /// </summary>
    /// <param name="sender">object型</param>
    /// <param name="e">イベントハンドラの引数</param>
    private void checkBox_lowerAlphabet_Checked(object sender, RoutedEventArgs e) {

      // チェック状態を記録する
      Properties.Settings.Default.PasswordLowerAlphabet = checkBox_lowerAlphabet.IsChecked.Value;
      Properties.Settings.Default.Save();

    }

    /// <summary>
    /// 小文字を使用するのチェックボックスからチェックが外れたときの処理
    /// </summary>
    /// <param name="sender">object型</param>
    /// <param name="e">イベントハンドラの引数</param>
    private void checkBox_lowerAlphabet_Unchecked(object sender, RoutedEventArgs e) {

      // チェック状態を記録する
      Properties.Settings.Default.PasswordLowerAlphabet = checkBox_lowerAlphabet.IsChecked.Value;
      Properties.Settings.Default.Save();

    }

    /// <summary>
    /// 大文字を使用するのチェックボックスにチェックが入ったときの処理
    /// </summary>
    /// <param name="sender">object型</param>
    /// <param name="e">イベントハンドラの引数</param>
    private void checkBox_capitalAlphabet_Checked(object sender, RoutedEventArgs e) {

      // チェック状態を記録する
      Properties.Settings.Default.PasswordCapitalAlphabet = checkBox_capitalAlphabet.IsChecked.Value;
      Properties.Settings.Default.Save();

    }

    /// <summary>
    /// 大文字を使用するのチェックボックスからチェックが外れたときの処理
    /// </summary>
    /// <param name="sender">object型</param>
    /// <param name="e">イベントハンドラの引数</param>
    private void checkBox_capitalAlphabet_Unchecked(object sender, RoutedEventArgs e) {

      // チェック状態を記録する
      Properties.Settings.Default.PasswordCapitalAlphabet = checkBox_capitalAlphabet.IsChecked.Value;
      Properties.Settings.Default.Save();

    }

    /// <summary>
    /// 記号を使用するのチェックボックスにチェックが入ったときの処理
    /// </summary>
    /// <param name="sender">object型</param>
    /// <param name="e">イベントハンドラの引数</param>
    private void checkBox_sign_Checked(object sender, RoutedEventArgs e) {

      // チェック状態を記録する
      Properties.Settings.Default.PasswordSign = checkBox_sign.IsChecked.Value;
      Properties.Settings.Default.Save();

    }

    /// <summary>
    /// 記号を使用するのチェックボックスからチェックが外れたときの処理
    /// </summary>
    /// <param name="sender">object型</param>
    /// <param name="e">イベントハンドラの引数</param>
    private void checkBox_sign_Unchecked(object sender, RoutedEventArgs e) {

      // チェック状態を記録する
      Properties.Settings.Default.PasswordSign = checkBox_sign.IsChecked.Value;
      Properties.Settings.Default.Save();

    }

    /// <summary>
    /// ウィンドウがクローズされたときの処理
    /// </summary>
    /// <param name="sender">object型</param>
    /// <param name="e">イベントハンドラの引数</param>
    private void Window_Closed(object sender, EventArgs e) {

    }

    /// <summary>
    /// このウィンドウがアクティブになったときの処理
    /// </summary>
    /// <param name="sender">object型</param>
    /// <param name="e">イベント引数</param>
    private void Window_Activated(object sender, EventArgs e) {

      // 設定を読み込んでコントロールに反映する
      loadSettings();

    }


  }
}
