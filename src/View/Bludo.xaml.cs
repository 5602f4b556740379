/*
 * Dish card window used both to add a new dish and to view or edit an existing one, bound to a
 * VM_bludo built from the given dish. Ingredients are picked in a Select_ingr dialog and appended
 * to the dish composition, or removed through the grid selection. After local checks the dish is
 * saved through VM_bludo.Save_bludo, and a newly added dish is also put into the passed tree.
 * Word_otch can produce a Word document of the dish.
 */
using LanvoLia.ViewModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvoLia.View
{
    /// <summary>
    /// Окно карточки блюда
    /// </summary>
    public partial class Bludo : Window
    {
        VM_bludo view;//ViewModel
        Model.Tree tree;//дерево
        /// <summary>
        /// True when the window was opened to add a dish; it decides whether a successful save also
        /// adds the dish to the tree.
        /// </summary>
        bool Check;
        RuleText r = new RuleText();

        //Загрузка (Добавить - check = true, Данные - check = false, k - индекс в дереве)
        public Bludo(Model.Bludo bludo, bool check, int k, Model.Tree t)
        {
            InitializeComponent();
            view = new VM_bludo(bludo, check,k);
            DataContext = view;
            Check = check;
            // Only an existing dish has a unit to preselect; for a new one the combo box starts
            // with no selection.
            if (!Check)
            {
                EdCB.SelectedIndex = Search_index(view.Bludo.Ed);
            }
            tree =t;
           
        }

        //Поиск индекса в списке единиц измерения, соответствующего единице блюда
        private int Search_index(Model.Ed ed)
        {
            // Linear scan that compares Kod, not references, so a unit object loaded separately
            // still matches. For example, a unit with Kod 3 in third place gives 2, and no match
            // gives -1, which leaves the combo box with no selection.
            int k = 0;
            foreach (Model.Ed e in view.list_ed)
            {
                if (e.Kod == ed.Kod)
                {
                    return k;
                }
                k++;
            }

            return -1;
        }

        //Открытие окна добавления ингредиентов
        private void Button_Click(object sender, RoutedEventArgs e)
        {

            VM_select_ingr vm = new VM_select_ingr();
            Select_ingr select = new Select_ingr(vm);
            select.ShowDialog();
            // Nothing is added when the dialog returns no ingredient, or one whose Raznone is not
            // set.
            if (vm.Ingr == null || vm.Ingr.Raznone == null)
            {
                return;
            }
            else
            {
                view.Bludo.Sostav.Add(new Model.Sostav_bludo {Ingr = vm.Ingr,Bludo = view.Bludo });
            }
        }

        //Удаление ингредиентов из состава блюда
        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            try
            {
                // With no row selected SelectedIndex is -1, the indexer throws and the empty catch
                // swallows it, so the click does nothing. Sum_n and Sum_c are set to 1 only after
                // a removal succeeds.
                view.Bludo.Sostav.Remove(view.Bludo.Sostav[Grid.SelectedIndex]);
                view.Bludo.Sum_n = 1;
                view.Bludo.Sum_c = 1;
            }
            catch { }
           
        }

        //Сохранение
        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            bool b = false;
            string s = "";
            // All three checks run before the decision, so the message lists every missing item at
            // once rather than only the first.
            if (view.Bludo.Nazv == null || view.Bludo.Nazv.Trim() == "")
            {
                b = true;
                s += "\n- Не заполнено название!";
            }
            if (view.Bludo.Ed == null || view.Bludo.Ed.Kod == 0)
            {
                b = true;
                s += "\n- У блюда не вырбрана единица измерения";
            }
            if (view.Bludo.Sostav == null || view.Bludo.Sostav.Count <= 0)
            {
                b = true;
                s += "\n- У блюда нет ингредиентов.";
            }
            if(b)
            {
                MessageBox.Show("Не удалось сохранить блюдо по следующим причинам:"+ s);
            }
            else
            {

                byte check = view.Save_bludo();
                // Save_bludo returns 1 on success, 2 when the dish took part in orders and may not
                // be changed, and 3 on a server error, which also closes the window; any other
                // value shows nothing.
                switch (check)
                {
                    case 1:
                        {
                            MessageBox.Show("Данные успешно сохранены!");
                            if (Check)
                            {
                                //Добавления в дерево
                                tree.bludo.Add(view.Bludo);
                            }
                            break;
                        }
                    case 2:
                        {
                            MessageBox.Show("Нельзя изменять блюда, учавствовавших в заказах");
                            break;
                        }
                    case 3:
                        {
                            MessageBox.Show("Ошибка на сервере.");
                            Close();
                            break;
                        }
                }
            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            r.Txt(sender, e);
        }

        private void TextBox_PreviewTextInput_1(object sender, TextCompositionEventArgs e)
        {
            r.Float(sender, e);
        }

        private void Button_Click_3(object sender, RoutedEventArgs e)
        {
            Word_otch word = new Word_otch();
            word.Bludo(view.Bludo);
        }
    }
}
