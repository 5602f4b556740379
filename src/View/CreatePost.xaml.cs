/*
 * Delivery window bound to the VM_Postavki selection. It creates a delivery, or, when the view
 * model's check flag is false, only shows one with the editing controls hidden or disabled. Goods
 * come from a Select_tov dialog and the supplier from Select_postavsh. Saving goes through
 * VM_Postavki.Save and puts the delivery at the top of the view model's list. Closing the window
 * always empties the item list of the selected delivery.
 */
using LanvoLia.ViewModel;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace LanvoLia.View
{
    /// <summary>
    /// Класс окна товары
    /// </summary>
    public partial class CreatePost : Window
    {
        VM_Postavki view;
        //Дабавление поставки
        public CreatePost( VM_Postavki view)
        {
            InitializeComponent();
            this.view = view;
            DataContext = view.Selected;
            //Если просмотр, то блокировка элементов интерфейса
            if(view.check == false)
            {
                Data_p.IsEnabled = false;
                plus_p.Visibility = System.Windows.Visibility.Hidden;
                AdDel.Visibility = System.Windows.Visibility.Collapsed;
                Grid.IsEnabled = false;
                Save.Visibility = System.Windows.Visibility.Hidden;
            }
        }

        //Добавить товар
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            Select_tov st = new Select_tov();
            st.ShowDialog();
            if(st.Check())
            {
                Model.PostTov tov = st.Return();
                // Each picked item gets a back-reference to the delivery before it joins the
                // delivery's Posts list.
                tov.post = view.Selected;
                view.Selected.Posts.Add(tov);
            }
        }

        //Удалить товар
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            if(Grid.SelectedItem != null || Grid.SelectedIndex > 0)
            {
                view.Selected.Posts.Remove((Model.PostTov)Grid.SelectedItem);
            }
        }

        //Выбор поставщика
        private void plus_p_Click(object sender, RoutedEventArgs e)
        {
            Select_postavsh ss = new Select_postavsh();
            ss.ShowDialog();
            if (ss.check)
            {
                view.Selected.Post = ss.Return();
            }
        }

        //Сохранить поставку
        private void Save_Click(object sender, RoutedEventArgs e)
        {
            // Saving needs at least one item and a supplier with a positive Kod; a supplier object
            // with Kod 0 counts as not chosen.
            if (view.Selected.Posts.Count > 0 && view.Selected.Post != null && view.Selected.Post.Kod > 0)
            {
                if (view.Save())
                {
                    // Inserting at index 0 keeps the newest delivery first in the list the view
                    // model exposes.
                    view.List_post.Insert(0, view.Selected);
                    MessageBox.Show("Сохранение успешно.");
                    Close();
                }
                else
                {
                    MessageBox.Show("Не удалось сохранить поставку.");
                }
            }
            else
            {
                MessageBox.Show("Не все поля заполнены.");
            }
        }

        //Сохранить в документ
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            // A Kod of 0 means the delivery has not been stored yet, so no document is built for
            // it.
            if (view.Selected.Kod != 0)
            {
                Word_otch word = new Word_otch();
                word.Postavka(view.Selected);
            }
            else
            {
                MessageBox.Show("Перед созданием документа необходимо сохранить поставку.");
            }
        }

        //Закрытие окна
        private void Window_Closed(object sender, EventArgs e)
        {
            //Очистка поставок
            view.Selected.Posts.Clear();
        }
    }
}
