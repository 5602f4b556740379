/*
 * Shows the menu as a tree LI, rooted at a node made here with code 1 whose children are
 * VM_menu.Trees, and a list LB of Model.Bludo items. Each handler reads the selection from LI and
 * LB, checks it, then either calls view to delete or opens the AddGroup or Bludo dialog to create
 * or edit. Actions that go through Group_sel refuse the root.
 */
using LanvoLia.Model;
using LanvoLia.ViewModel;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace LanvoLia.View
{
    /// <summary>
    /// Меню: дерево групп и их блюда
    /// </summary>
    public partial class Menu : Page
    {
        public VM_menu view;
        public Menu()
        {
            InitializeComponent();
            // The root node takes its child groups from view.Trees, so view must exist first; the
            // root gets no bludo collection.
            view = new VM_menu();
            //Главная группа - корень дерева
            LI.ItemsSource = new List<Tree> { new Tree { G_g = new Group { Kod = 1, Nazv = "Главная" }, c_g = view.Trees } };
        }

        //Выбранная группа, кроме главной
        private Tree Group_sel()
        {
            Tree t = LI.SelectedItem as Tree;
            // Kod <= 1 rejects the root (code 1) as well, so choosing Главная shows the message
            // and returns null.
            if (t == null || t.G_g.Kod <= 1)
            {
                MessageBox.Show("Выберите группу.");
                return null;
            }
            return t;
        }

        //Добавить группу в выбранную
        private void Add_group_Click(object sender, RoutedEventArgs e)
        {
            // Only code 0 is refused here, so unlike Group_sel the root may take new subgroups.
            if (LI.SelectedItem == null || ((Tree)LI.SelectedItem).G_g.Kod == 0)
                MessageBox.Show("Выберите группу.");
            else
                new AddGroup(this).ShowDialog();
        }

        //Удалить группу
        private void Delete_group_Click(object sender, RoutedEventArgs e)
        {
            Tree t = Group_sel();
            // A true result is reported as a group that still holds dishes.
            if (t != null && view.Delete_group(t))
                MessageBox.Show("В группе есть блюда, её нельзя удалить.");
        }

        //Новое блюдо в выбранной группе
        private void Add_bludo_Click(object sender, RoutedEventArgs e)
        {
            Tree t = Group_sel();
            if (t != null)
                new Bludo(new Model.Bludo(), true, t.G_g.Kod, t).ShowDialog();
        }

        //Открыть блюдо
        private void LB_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            Tree t = (Tree)LI.SelectedItem;
            if (LB.SelectedItem != null)
                new Bludo((Model.Bludo)LB.SelectedItem, false, t.G_g.Kod, t).ShowDialog();
        }

        //Удалить блюдо
        private void Delete_bludo_Click(object sender, RoutedEventArgs e)
        {
            if (LB.SelectedItem == null)
                return;
            Model.Bludo b = (Model.Bludo)LB.SelectedItem;
            // Removed through view first, then from the selected node's bludo collection.
            view.Delete_bludo(b.Kod);
            ((Tree)LI.SelectedItem).bludo.Remove(b);
        }

        //Прайс-лист
        private void Otch_Click(object sender, RoutedEventArgs e)
        {
            Word_otch w = new Word_otch();
            w.OtchMenu();
        }
    }
}
