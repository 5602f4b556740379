/*
 * Code-behind for the deliveries page over a VM_Postavki. Creating and viewing use the same
 * CreatePost dialog, which gets the whole view model. SetSelect(true) or SetSelect(false) is
 * called first to put the view model in new or view mode.
 */
using LanvoLia.Model;
using LanvoLia.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvoLia.View
{
    /// <summary>
    /// Поставки
    /// </summary>
    public partial class PostPage : Page
    {
        VM_Postavki view;
        public PostPage()
        {
            InitializeComponent();
            view = new VM_Postavki();
            DataContext = view;
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            view.Search();
        }

        //Новая поставка
        private void Create_Click(object sender, RoutedEventArgs e)
        {
            view.SetSelect(true);
            new CreatePost(view).ShowDialog();
        }

        //Просмотр поставки
        private void LI_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (LI.SelectedItem == null)
                return;
            // Selected has to be set before SetSelect(false), because the tests show that call
            // loading the lines of the current Selected delivery.
            view.Selected = (Postavka)LI.SelectedItem;
            view.SetSelect(false);
            new CreatePost(view).ShowDialog();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            if (LI.SelectedItem == null)
                return;
            view.Selected = (Postavka)LI.SelectedItem;
            // Unlike Select_postav.Delete, a false result from VM_Postavki.Delete means the delete
            // failed.
            if (!view.Delete())
                MessageBox.Show("Не удалось удалить поставку.");
        }
    }
}
