/*
 * Start page of the main window: it loads the current shift data through Util.SetDataSmena and
 * binds it, and binds the employee panel to the logged-in employee. Logging out clears the shared
 * shift and employee state and returns to the login window. Opening settings does the same and
 * also closes the database connection.
 */
using System.Windows;
using System.Windows.Controls;

namespace LanvoLia.View
{
    /// <summary>
    /// Логика взаимодействия для Home.xaml
    /// </summary>
    public partial class Home : Page
    {
        MainWindow main;
        public Home(MainWindow main)
        {
            InitializeComponent();
            Util.SetDataSmena();
            DataContext = Util.DataSmena;
            Sotr.DataContext = Util.SotrAuth;
            this.main = main;
        }

        //Выйти из аккаунта
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Util.DataSmena = null;
            Util.SotrAuth = null;
            Authorization auth = new Authorization();
            main.Close();
            auth.Show();
        }

        //Настройки
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Util.DataSmena = null;
            Util.SotrAuth = null;
            Util.Close_con();
            Settings set = new Settings();
            main.Close();
            set.Show();
        }
    }
}
