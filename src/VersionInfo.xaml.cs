/*
 * Shows the assembly version inside the VersionInfo resource text and closes on OK.
 */
using System.Windows;

namespace CalraDex
{
	/// <summary>
	/// VersionInfo.xaml の相互作用ロジック
	/// </summary>
	public partial class VersionInfo : Window
	{
		public VersionInfo()
		{
			InitializeComponent();
			// The Version object fills the template's placeholder through its ToString.
			textBlock_version.Text = string.Format(Properties.Resources.VersionInfo,
				typeof(VersionInfo).Assembly.GetName().Version);
		}

		private void button_OK_Click(object sender, RoutedEventArgs e)
		{
			Close();
		}
	}
}
