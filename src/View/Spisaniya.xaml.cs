/*
 * Write-off window bound to VM_spis that opens Create_spis modally on the same view model. The
 * view model's check flag tells Create_spis which mode to use: false when a listed row is
 * double-clicked, true when the button is pressed.
 */
using LanvoLia.Model;
using LanvoLia.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvoLia.View
{
    /// <summary>
    /// Логика взаимодействия для Spisaniya.xaml
    /// </summary>
    public partial class Spisaniya : Window
    {
        VM_spis view;
        public Spisaniya()
        {

            InitializeComponent();
            view = new VM_spis();
            this.DataContext = view;
            
        }

        private void LI_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (LI.SelectedIndex < 0)
                return;
            else
            {
                // The flag is set before Create_spis is built, because the dialog receives the
                // shared view model and reads it from there.
                view.check = false;
                Create_spis cs = new Create_spis(view);
                cs.ShowDialog();
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            view.check = true;
            Create_spis cs = new Create_spis(view);
            cs.ShowDialog();
        }
    }
}
