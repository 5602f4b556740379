/*
 * Window for one shift's orders, loaded by VM_Smennaya from the two dates passed in. Selecting an
 * order wraps it in a Selected object on the view model. The receipt button sends that object to
 * Word_otch.Receipt, and the two cancel buttons call OtmSp with 1 or 2, showing a message when it
 * returns false.
 */
using LanvoLia.Model;
using LanvoLia.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LanvoLia.View
{
    /// <summary>
    /// Логика взаимодействия для Smena.xaml
    /// </summary>
    public partial class Smena : Window
    {
        VM_Smennaya view;
        public Smena(DateTime d1, DateTime d2)
        {
            InitializeComponent();
            view = new VM_Smennaya(d1, d2);
            this.DataContext = view;
        }

        private void ListView_Selected(object sender, RoutedEventArgs e)
        {
            // Each selection builds a new Selected from the list's current item, replacing the
            // previous one.
            view.Selected = new Selected((Zakaz)LI.SelectedItem);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (view.Selected == null)
                MessageBox.Show("Заказ не выбран");
            else
            {
                Word_otch w = new Word_otch();
                w.Receipt(view.Selected);
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if (view.Selected == null)
                return;
            // The argument 1 or 2 is the only difference between the two cancel buttons; a false
            // result leaves a message and nothing else.
            if (!view.OtmSp(1))
                MessageBox.Show("Нельзя отменить заказ!");
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            if (view.Selected == null)
                return;
            if (!view.OtmSp(2))
                MessageBox.Show("Нельзя отменить заказ!");
        }
    }
}
