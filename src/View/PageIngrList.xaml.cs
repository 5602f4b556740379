/*
 * Code-behind for the ingredient page. It builds a VM_ingredient as the DataContext and sends the
 * buttons to its search, save and rollback methods. It opens dialogs for an ingredient's varieties
 * and products, and prints a Word report. By hand it keeps the unit combo box EdCB in step with
 * the selected ingredient. The combo takes the ingredient's unit when the selection changes and
 * gives back a copy when the user picks another unit. Save_ingr's result is read backwards from
 * the others here: true means the save failed.
 */
using LanvoLia.Model;
using LanvoLia.ViewModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvoLia.View
{
    /// <summary>
    /// Ингредиенты, их разновидности и товары
    /// </summary>
    public partial class PageIngrList : Page
    {
        VM_ingredient view;
        RuleText r = new RuleText();
        public PageIngrList()
        {
            InitializeComponent();
            view = new VM_ingredient();
            DataContext = view;
            // EdCB is filled here in code, not through binding, so Search_Click must set it again
            // whenever the view model rereads list_ed.
            EdCB.ItemsSource = view.list_ed;
        }

        //Единица из списка, соответствующая единице ингредиента
        private Ed Ed_index(Ed ed)
        {
            // Matching is by Kod, not by reference, because the ingredient holds its own Ed object
            // and not an item of list_ed. A null unit gives null, which clears the combo.
            return ed == null ? null : view.list_ed.FirstOrDefault(e => e.Kod == ed.Kod);
        }

        private void LI_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Setting SelectedItem here also raises EdCB_SelectionChanged, which then gives the
            // newly selected ingredient a fresh copy of the same unit.
            EdCB.SelectedItem = Ed_index(view.Selected?.Ed);
        }

        //Ингредиент получает копию единицы: откат меняет её поля
        private void EdCB_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            Ed ed = EdCB.SelectedItem as Ed;
            if (view.Selected != null && ed != null)
                view.Selected.Ed = new Ed { Kod = ed.Kod, Nazv = ed.Nazv };
        }

        //Поиск заново читает и список единиц
        private void Search_Click(object sender, RoutedEventArgs e)
        {
            view.Search();
            EdCB.ItemsSource = view.list_ed;
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            if (view.Selected == null)
                return;
            // On success the list is reread through Search_Click, which also resets the combo's
            // source.
            if (view.Save_ingr(view.Selected))
                MessageBox.Show("Не удалось сохранить ингредиент.");
            else
            {
                MessageBox.Show("Данные успешно сохранены!");
                Search_Click(sender, e);
            }
        }

        private void Rollback_Click(object sender, RoutedEventArgs e)
        {
            if (view.Selected == null)
                return;
            view.Rollback_ingr(view.Selected);
            // Rollback can restore the fields of the ingredient's Ed (the test sees Ed.Kod go back
            // from 3 to 2), so the combo is matched again by Kod.
            EdCB.SelectedItem = Ed_index(view.Selected.Ed);
        }

        private void Add_razn_Click(object sender, RoutedEventArgs e)
        {
            if (view.Selected != null)
                new AddRaznIngr(view.Selected.Kod, view.Selected.Razn).ShowDialog();
        }

        //Новый товар: у весового ингредиента товар в его единице
        private void Add_tov_Click(object sender, RoutedEventArgs e)
        {
            // The new product starts with the ingredient's unit taken from list_ed, so the
            // dialog's unit list can show it as selected.
            if (view.Selected != null)
                new CreateTov(view.Selected.Kod, view.Selected.Tov, view.list_ed, new Tovari { Ed = Ed_index(view.Selected.Ed) }, view.Selected.Ves).ShowDialog();
        }

        private void Tov_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (Tov.SelectedItem != null)
                new CreateTov(view.Selected.Kod, view.Selected.Tov, view.list_ed, (Tovari)Tov.SelectedItem, view.Selected.Ves).ShowDialog();
        }

        private void Otch_Click(object sender, RoutedEventArgs e)
        {
            Word_otch w = new Word_otch();
            // The report covers the whole current List_ingr, not only the selected ingredient.
            w.Ingredienti(view.List_ingr);
        }

        private void Txt_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            r.Txt(sender, e);
        }

        private void Float_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            r.Float(sender, e);
        }
    }
}
