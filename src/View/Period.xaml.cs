/*
 * Modal dialog that asks for a date range. Both text boxes start at the current date and time. The
 * button validates them, stores the parsed pair in Result, sets check to true and closes. Callers
 * use ShowDialog and read Result only when check is true: closing any other way leaves check false
 * and Result null.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace LanvoLia.View
{
    /// <summary>
    /// Логика взаимодействия для Period.xaml
    /// </summary>
    public partial class Period : Window
    {
        public bool check = false;
        public Model.Period Result { get; private set; }
        public Period()
        {
            InitializeComponent();
            D1.Text = D2.Text = DateTime.Now.ToString();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!Check())
                return;
            this.Result = new Model.Period { Dat1 = DateTime.Parse(D1.Text), Dat2 = DateTime.Parse(D2.Text) };
            check = true;
            this.Close();
        }
        private bool Check()
        {
            if (D1.Text == "")
            {
                D1.Clear();
                MessageBox.Show("Первая дата не заполнена.");
                return false;
            }
            if (D2.Text == "")
            {
                D2.Clear();
                MessageBox.Show("Вторая дата не заполнена");
                return false;
            }
            // Both texts are tested with TryParse before any Parse runs, so the Parse calls below
            // and in Button_Click cannot throw on text that got past this point.
            if (!DateTime.TryParse(D1.Text, out _) || !DateTime.TryParse(D2.Text, out _))
            {
                MessageBox.Show("Дата введена неверно.");
                return false;
            }
            // Equal dates pass, so a range of a single moment is accepted.
            if (DateTime.Parse(D1.Text) > DateTime.Parse(D2.Text))
            {
                MessageBox.Show("Первая дата не должна быть больше второй");
                return false;
            }
            return true;
        }
    }
}
