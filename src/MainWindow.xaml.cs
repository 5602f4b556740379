/*
 * Runs the main window: a side menu that toggles between two widths, and radio buttons whose Tag
 * picks which page is created and put into Frame. The constructor makes a detached radio button
 * tagged 3 and passes it to the same click handler, so the start page loads without a user click.
 */
using System.Windows;
using System.Windows.Controls;
using LanvoLia.View;

namespace LanvoLia
{
    /// <summary>
    /// Логика взаимодействия для MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        //Флаг для кнопки скрытия/расширения
        private bool fm =false;
        // Конструктор
        public MainWindow()
        {
            InitializeComponent();
            // Click_RBTN reads only the sender's Tag and never uses the event args, so a detached
            // radio button plus null args is enough.
            RadioButton rb = new RadioButton();
            rb.Tag = 3;
            Click_RBTN(rb, null);//Заполнение начальной страницы
            MainFrame.IsChecked = true;
        }

        //Кнопка скрытия/расширения
        public void Click_menu(object sender, RoutedEventArgs e)
        {
            // fm is false while the menu is narrow; each click flips it and switches Width between
            // 250 and 50.
            if (!fm)
            {
                Menu_g.Width = 250;
                fm = true;
            }
            else
            {
                Menu_g.Width = 50;
                fm = false;
            }
        }

        //Событие при нажатии на кнопки в меню
        public void Click_RBTN(object sender, RoutedEventArgs e)
        {
            // The Tag is compared as a string, so both the int 3 set in the constructor and a
            // string "3" reach case "3". The sender must be a RadioButton with a non-null Tag.
            RadioButton b = sender as RadioButton;
            var s = b.Tag.ToString();
            switch (s)
            {
                case "1":
                    PageIngrList pr = new PageIngrList();
                    Frame.Content = pr;
                    break;
                case "2":
                    View.Menu men = new View.Menu();
                    Frame.Content = men;
                    break;
                case "3":// Начальная страница
                    // Each click builds a new page instance, so nothing from an earlier visit to
                    // that page is kept; only Home receives this window.
                    Home page = new Home(this);
                    Frame.Content = page;
                    break;
                case "4"://Заказ поставщиков
                    PostPage post = new PostPage();
                    Frame.Content = post;
                    break;
                case "5"://работа со складом
                    Sklad sklad = new Sklad();
                    Frame.Content = sklad;
                    break;
                case "6"://работа со настройками программы
                    Smen setting = new Smen();
                    Frame.Content = setting;
                    break;
                // An unknown tag leaves the current page in Frame as it is.
                default:
                    break;
            }

        }
    }
}
