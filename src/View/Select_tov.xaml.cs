/*
 * Product-picking dialog bound to a VM_Selected_tov. The confirm button sets the check flag and
 * closes; the cancel button clears it and closes. After the dialog ends, callers read Check() and
 * take the choice from Return(). A third button refills the data through view.Set().
 */
using LanvoLia.Model;
using LanvoLia.ViewModel;
using System.Windows;
using System.Windows.Controls;

namespace LanvoLia.View
{
    /// <summary>
    /// Логика взаимодействия для Select_tov.xaml
    /// </summary>
    public partial class Select_tov : Window
    {
        VM_Selected_tov view;
        bool check = false;
        public Select_tov()
        {
            InitializeComponent();
            view = new VM_Selected_tov();
            this.DataContext = view;
        }
        public bool Check() {
            return check;
        }
        public PostTov Return()
        {
             // Returns the view model's current selection whether or not the dialog was confirmed,
             // so Check() decides whether the value is meant to be used.
             return view.Selected;
        }
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            check = true;
            this.Close();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            check = false;
            this.Close();
        }

        //Разновидность - в выбранный товар (пустой выбор при смене товара не пишется)
        private void CB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (CB.SelectedItem != null)
                ((PostTov)LI.SelectedItem).Razn = (Raznovidnost)CB.SelectedItem;
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            view.Set();

        }

      
    }
}
