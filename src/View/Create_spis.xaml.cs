/*
 * Write-off window on a shared VM_spis. With the check flag set it builds a new Spisanie stamped
 * with the logged-in employee and the current time; otherwise it shows the selected write-off with
 * its inputs locked. The product is chosen through Select_tov, and VM_spis.Save stores the record,
 * after which the window closes.
 */
using LanvoLia.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;

namespace LanvoLia.View
{
    /// <summary>
    /// Создание списания
    /// </summary>
    public partial class Create_spis : Window
    {
        VM_spis view;//ViewModel
        public Create_spis(VM_spis v)
        {
            InitializeComponent();
            view = v;
            CB.ItemsSource = view.List_prich;
            //Если создание списания
            if (view.check)
            {
                
               view. Created = new Model.Spisanie();
               // Relies on a new Spisanie already holding a Sotr object; only its Kod and Fio are
               // copied from Util.SotrAuth.
               view. Created.Sotr.Kod = Util.SotrAuth.Kod;
               view. Created.Sotr.Fio = Util.SotrAuth.Fio;
               view. Created.Data = DateTime.Now;
                DataContext = view.Created;
            }
            else //если просмотр
            {
                Buttons.Visibility = Visibility.Collapsed;
                Kolich.IsEnabled = false;
                DataContext = view.Selected;
                int i = 0;
                int k = 0;
                // The reason is found by Kod in List_prich; if none matches, i stays 0 and the
                // first reason is shown.
                foreach (Model.Prichina p in view.List_prich)
                {
                    if (p.Kod == view.Selected.Prich.Kod)
                    {
                        i = k;
                        break;
                    }
                    k++;
                }
                CB.SelectedIndex = i;
                CB.IsEnabled = false;
                Date_d.IsEnabled = false;

            }
        }

        //Выбор товара
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Select_tov st = new Select_tov();
            st.ShowDialog();
            if (st.Check())
            {
                // The chosen product replaces any earlier choice on the new write-off.
                view.Created.Tovar = st.Return();
            }
        }

        //Сохранить списание
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            view.Save();
            Close();

        }

        //Отмена
        private void Otm_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
