/*
 * Supplier picker dialog. After closing, the caller reads check and Return(). Add and Edit open
 * Create_postavshik on the same Select_postav, with its check flag choosing between creating and
 * editing.
 */
using LanvoLia.Model;
using LanvoLia.ViewModel;
using System.Windows;

namespace LanvoLia.View
{
    /// <summary>
    /// Выбор поставщика
    /// </summary>
    public partial class Select_postavsh : Window
    {
        Select_postav view;
        /// <summary>
        /// Only Select_Click sets this, so it stays false on Cancel or when the window is closed.
        /// </summary>
        public bool check = false;
        public Select_postavsh()
        {
            InitializeComponent();
            view = new Select_postav();
            DataContext = view;
        }

        public Postavshik Return()
        {
            // Selected is returned even when check is false, so callers must look at check first.
            return view.Selected;
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            view.Set();
        }

        private void Select_Click(object sender, RoutedEventArgs e)
        {
            if (view.Selected == null)
            {
                MessageBox.Show("Поставщик не выбран.");
                return;
            }
            check = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void Add_Click(object sender, RoutedEventArgs e)
        {
            // check true makes the view model's Save create a supplier; false makes it update the
            // selected one, as PostavshikTests shows.
            view.check = true;
            new Create_postavshik(view).ShowDialog();
        }

        //Изменение: сначала загрузка реквизитов
        private void Edit_Click(object sender, RoutedEventArgs e)
        {
            if (view.Selected == null)
                return;
            view.check = false;
            // Without this call the dialog would edit a Selected that lacks the full details,
            // which only SetSelect loads.
            view.SetSelect();
            new Create_postavshik(view).ShowDialog();
        }

        private void Delete_Click(object sender, RoutedEventArgs e)
        {
            // For this view model, Delete returning true means the supplier was not deleted; the
            // tests get true when the supplier has deliveries.
            if (view.Selected != null && view.Delete())
                MessageBox.Show("Не удалось удалить поставщика.");
        }
    }
}
