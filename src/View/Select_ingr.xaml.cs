/*
 * Dialog over a VM_select_ingr that the caller supplies. On Select it writes the chosen
 * ingredient, with its chosen variety, into vm.Ingr for the caller to read after ShowDialog.
 * Cancel leaves Ingr as it was.
 */
using LanvoLia.Model;
using LanvoLia.ViewModel;
using System.Windows;

namespace LanvoLia.View
{
    /// <summary>
    /// Выбор ингредиента и его разновидности для состава блюда
    /// </summary>
    public partial class Select_ingr : Window
    {
        VM_select_ingr view;
        public Select_ingr(VM_select_ingr vm)
        {
            InitializeComponent();
            view = vm;
            DataContext = view;
        }

        private void Search_Click(object sender, RoutedEventArgs e)
        {
            view.Search();
        }

        private void Select_Click(object sender, RoutedEventArgs e)
        {
            if (LI.SelectedItem == null || CB.SelectedItem == null)
            {
                MessageBox.Show("Выберите ингредиент и разновидность.");
                return;
            }
            Ingredient ingr = (Ingredient)LI.SelectedItem;
            // The variety is stored on the list's own Ingredient object, so that item itself is
            // changed.
            ingr.Raznone = (Raznovidnost)CB.SelectedItem;
            view.Ingr = ingr;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
