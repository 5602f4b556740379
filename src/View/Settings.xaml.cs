/*
 * Settings window that shows the stored connection string and report folder when it loads. The
 * user can save a new connection string and test it, or pick the report folder with a WinForms
 * folder dialog that saves the path at once. Closing the window asks whether to open the
 * authorization window.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;

namespace LanvoLia.View
{
    /// <summary>
    /// Логика взаимодействия для Settings.xaml
    /// </summary>
    public partial class Settings : Window
    {
        public Settings()
        {
            InitializeComponent();
            
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Connect.Text = Util.Get_constr();
            Path.Text = Util.Get_otchstr();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (Connect.Text == "")
                MessageBox.Show("Строка подключения не введена.");
            else
            {
                // The new string is stored before the test, so it is kept even if the connection
                // then fails.
                Util.Set_constr(Connect.Text);
                // A true result from Util.Connect is handled as a failed connection, matching the
                // messages in each branch.
                if (Util.Connect())
                {
                    MessageBox.Show("Не удалось подключиться к базе.");
                }
                else
                {
                    MessageBox.Show("Подключение прошло успешно.");
                }
            }


        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            if (folderBrowserDialog1.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The folder is saved only when the dialog returns OK; cancelling leaves both the
                // stored path and the text box unchanged.
                Util.Set_otch(folderBrowserDialog1.SelectedPath);
                Path.Text = folderBrowserDialog1.SelectedPath;
            }

           

        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The answer never cancels closing. The window closes either way, and Yes also opens a
            // new authorization window.
            MessageBoxResult mr = MessageBox.Show("Открыть окно авторизации?", "", MessageBoxButton.YesNo);
            if (mr == MessageBoxResult.Yes)
            {
                Authorization au = new Authorization();
                au.Show();
                
            }
        }
    }
}
