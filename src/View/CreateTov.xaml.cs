/*
 * Window that creates or edits one Tovari row and is also used for ingredients: when c is true the
 * package-size fields are hidden and stored as 1. The bound object's Kod decides what the button
 * does. A Kod of zero or less inserts a new row through Util.Get_con, reads back its identity,
 * adds the item to the passed list and closes; a positive Kod updates the existing row. The unit
 * list fills the unit combo box, and for an existing item the matching unit is preselected.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using LanvoLia.Model;
using System.Data.SqlClient;
using LanvoLia.ViewModel;
using System.Collections.ObjectModel;

namespace LanvoLia.View
{
    /// <summary>
    /// Окно товара, также используется в накладных, ингредиенты
    /// </summary>
    public partial class CreateTov : Window
    {
        /// <summary>
        /// Written to the Ingr column on insert; the update statement leaves that column as it is.
        /// </summary>
        public int kod_i;//Код ингредиента
        public Tovari tovt;//Товар
        bool ch;//Ингр или товар
        ObservableCollection<Tovari> tov;//Список товаров

        //Загрузка окна
        public CreateTov(int k, ObservableCollection<Tovari> t, ObservableCollection<Ed> e, Tovari a, bool c)
        {
            InitializeComponent();
            kod_i = k;
            tovt = a;
            DataContext = tovt;
            edi.ItemsSource = e;
            tov = t;
            if (tovt.Kod > 0)
            {
                Gl.Text = "Просмотр товара";

                //Поиск индекса в списке ед определенного для товара
                int j = 0;
                foreach (Ed o in e)
                {
                    if (o.Kod == tovt.Ed.Kod)
                    {
                        break;
                    }
                    j++;
                }
                edi.SelectedIndex = j;
            }
            ch = c;
            Visib(ch);
            
        }
        
        //При выборе ингредиента скрытие ненужных полей
        private void Visib(bool c)
        {
            if(c)
            {
                St1.Visibility = Visibility.Collapsed;
                St2.Visibility = Visibility.Collapsed;
            }
        }

        //Добавить в бд
        private void Button_Click(object sender, RoutedEventArgs e)
        {

            if (tovt.Kod <= 0)
            {
                SqlCommand query;
                if (ch)
                {
                    // In ingredient mode Kol_ed and Kol_ob are written as the constant 1 instead
                    // of the bound values.
                    query = new SqlCommand("insert into Tovari(Ingr, Nazv, ed, Kol_ed, Kol_ob, Srok) values (@ingr, @nazv, @ed, 1, 1, @srok)", Util.Get_con());
                }
                else
                {
                    query = new SqlCommand("insert into Tovari(Ingr, Nazv, ed, Kol_ed, Kol_ob, Srok) values (@ingr, @nazv, @ed, @kol_ed, @kol_ob, @srok)", Util.Get_con());
                    query.Parameters.AddWithValue("@kol_ed", tovt.Kol_ed);
                    query.Parameters.AddWithValue("@kol_ob", tovt.Kol_ob);
                }
                query.Parameters.AddWithValue("@ingr", kod_i);
                query.Parameters.AddWithValue("@nazv", tovt.Nazv ?? "");
                // tovt.Ed must be set here, because its Kod is read without a null check.
                query.Parameters.AddWithValue("@ed", tovt.Ed.Kod);
                query.Parameters.AddWithValue("@srok", tovt.Srok);
                query.ExecuteNonQuery();

                // @@IDENTITY is scoped to the session, so the new key is right only if
                // Util.Get_con returns the same connection that ran the insert.
                SqlCommand check = new SqlCommand("Select convert(int, @@IDENTITY)", Util.Get_con());
                tovt.Kod = Convert.ToInt32(check.ExecuteScalar());
                tov.Add(tovt);
                Close();
            }
            else
            {
                SqlCommand up;
                if(ch)
                {
                    up = new SqlCommand("Update Tovari set Nazv = @nazv, ed = @ed, Kol_ed =  1 , Kol_ob = 1, Srok = @srok where kod = @kod", Util.Get_con());
                }
                else
                {
                    up = new SqlCommand("Update Tovari set Nazv = @nazv, ed = @ed, Kol_ed = @kol_ed, Kol_ob = @kol_ob, Srok = @srok where kod = @kod", Util.Get_con());
                    up.Parameters.AddWithValue("@kol_ed", tovt.Kol_ed);
                    up.Parameters.AddWithValue("@kol_ob", tovt.Kol_ob);
                }
                up.Parameters.AddWithValue("@nazv", tovt.Nazv ?? "");
                up.Parameters.AddWithValue("@ed", tovt.Ed.Kod);
                up.Parameters.AddWithValue("@srok", tovt.Srok);
                up.Parameters.AddWithValue("@kod", tovt.Kod);

                 up.ExecuteNonQuery();
                Close();
            }
        }
    }
}
