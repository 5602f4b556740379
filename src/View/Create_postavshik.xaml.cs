/*
 * Supplier form working on a shared Select_postav. When its check flag is set, a fresh Postavshik
 * is created in Created and bound; otherwise the selected supplier is edited in place. The save
 * button requires all six text boxes to be filled, calls Select_postav.Save and adds only a new
 * supplier to the list.
 */
using LanvoLia.ViewModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvoLia.View
{
    /// <summary>
    /// Добавление поставщика
    /// </summary>
    public partial class Create_postavshik : Window
    {
        Select_postav view;
        RuleText r = new RuleText();
        public Create_postavshik(Select_postav sp)
        {
            InitializeComponent();
            view = sp;
            if (sp.check)
            {
                view.Created = new Model.Postavshik();
                DataContext = view.Created;
            }
            else
            {
                DataContext = view.Selected;
            }
        }

        //Сохраненность
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (Naim.Text != "" && Tel.Text != "" && Address.Text != "" && Bik.Text != "" && Inn.Text != "" && Manager.Text != "")
            {
                // Here a true result from Save is reported with the error message, and false with
                // the success message.
                if (view.Save())
                {
                    MessageBox.Show("Произошла ошибка при сохранении.");
                }
                else
                {
                    if (view.check)
                    {
                        view.List_post.Add(view.Created);
                    }
                    MessageBox.Show("Данные успешно сохранены!");
                }
                // The window closes whether or not the save succeeded.
                Close();
            }
            else
            {
                MessageBox.Show("Заполнены не все поля.");

            }

        }

        //Закрытие окна
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            Close();
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            r.Txt(sender, e);
        }

        private void TextBox_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {
            r.Int(sender, e);
        }
    }
}
