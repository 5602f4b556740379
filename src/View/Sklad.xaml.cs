/*
 * Stock page bound to a VM_sklad. One button opens the write-off window modally. Another passes
 * the view model's current List to Word_otch.Ostat for a report. A third refreshes the data
 * through view.Set().
 */
using LanvoLia.ViewModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace LanvoLia.View
{
    /// <summary>
    /// Логика взаимодействия для Sklad.xaml
    /// </summary>
    public partial class Sklad : Page
    {
        VM_sklad view;
        public Sklad()
        {
           
            view = new VM_sklad();
            InitializeComponent();
            this.DataContext = view;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Spisaniya s = new Spisaniya();
            s.ShowDialog();
            
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Word_otch w = new Word_otch();
            // The report uses whatever List holds now, so it reflects the last refresh.
            w.Ostat(view.List);
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            view.Set();
        }
    }
}
