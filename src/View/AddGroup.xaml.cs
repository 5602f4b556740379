/*
 * Asks for a name in a small dialog. A non-empty name becomes a new Group, which is passed with
 * m.LI.SelectedItem cast to Tree to m.view.Add_group before the dialog closes.
 */
using LanvoLia.Model;
using System.Windows;

namespace LanvoLia.View
{
    /// <summary>
    /// Логика взаимодействия для AddGroup.xaml
    /// </summary>
    public partial class AddGroup : Window
    {
        Menu m;
        public AddGroup(Menu menu)
        {
            InitializeComponent();
            m = menu;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Only exactly empty text is rejected; a name made only of spaces passes.
            if (txt.Text == "")
            {
                MessageBox.Show("Пустое поле.");
            }
            else
            {
                // The selected item must be a Tree or null, or the cast throws.
                m.view.Add_group((Tree)m.LI.SelectedItem, new Group() { Nazv = txt.Text });
                Close();
            }

        }
    }
}
