/*
 * Page that lists shifts through VM_Smena. Double-clicking a row opens the Smena window for that
 * shift's opening and closing times. The report button asks for a range with the Period dialog and
 * builds the shifts report only when that dialog set its check flag.
 */
using LanvoLia.Model;
using LanvoLia.ViewModel;
using System.Data.SqlClient;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvoLia.View
{
    /// <summary>
    /// Логика взаимодействия для Smen.xaml
    /// </summary>
    public partial class Smen : Page
    {
        VM_Smena view;
        public Smen()
        {
            InitializeComponent();
            view = new VM_Smena();
            this.DataContext = view;
            
        }

        private void ListView_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // Without a selected row SelectedIndex is -1, and nothing opens.
            if (LI.SelectedIndex >= 0)
            {
                Model.Smena sm = (Model.Smena)LI.SelectedItem;
                Smena s = new Smena(sm.Dopen, sm.Dclose);
                s.ShowDialog();
                
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Period p = new Period();
            p.ShowDialog();
            if (p.check == true)
            {
                Word_otch w = new Word_otch();
                w.Smeni(p.Result);
            }
            
        }

        

        
    }
}
