/*
 * Adds a Raznovidnost for ingredient kod_i. It inserts the row into Raznovidnosti_ingr on the
 * shared connection, reads back the new identity and appends the item to the caller's collection,
 * so bound lists update. Typed symbols are blocked through RuleText.Txt.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanvoLia.Model;
using System.Collections.ObjectModel;

namespace LanvoLia.View
{
    /// <summary>
    /// Логика взаимодействия для AddRaznIngr.xaml
    /// </summary>
    public partial class AddRaznIngr : Window
    {
        private RuleText r = new RuleText();
        private ObservableCollection<Raznovidnost> raz;
        private int kod_i;
        public AddRaznIngr(int k,ObservableCollection<Raznovidnost> r)
        {
            kod_i = k;
            raz = r;
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Trim makes input that is only spaces count as empty.
            if (txt.Text.Trim() == "")
            {
                MessageBox.Show("Поле пустое!");
            }
            else
            {
                try
                {
                    // kod_i is an int and goes into the SQL text directly; the name is passed as a
                    // parameter.
                    SqlCommand zap = new SqlCommand("insert into Raznovidnosti_ingr(Kod_ingr, Nazv) values (" + kod_i.ToString() + ", @nazv)", Util.Get_con());
                    zap.Parameters.AddWithValue("@nazv", txt.Text);
                    zap.ExecuteNonQuery();
                    // @@IDENTITY returns the last identity generated on this connection, so it has
                    // to run right after the insert on the same connection.
                    SqlCommand razm = new SqlCommand("Select convert(int, @@IDENTITY)", Util.Get_con());
                    int k = Convert.ToInt32(razm.ExecuteScalar());
                    // The window stays open and the text is kept, so a second click inserts the
                    // same name again.
                    raz.Add(new Raznovidnost() { Kod = k, Nazv = txt.Text });
                }
                catch
                {
                    // Any exception shows this one message.
                    MessageBox.Show("При добавлении разновидности произошла ошибка на сервере.");
                }
            }
        }

        private void txt_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            r.Txt(sender, e);
        }
    }
}
