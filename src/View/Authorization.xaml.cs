/*
 * Login window: on load it checks the database connection and, if Util.Connect reports a problem,
 * it opens the settings window instead. Otherwise Util.Set_auth checks the entered login and
 * password, and on success the main window replaces this one. Every typed character in both fields
 * goes through the shared RuleText filter.
 */
using LanvoLia.ViewModel;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using LanvoLia.Model;
using System.Data.SqlClient;

namespace LanvoLia.View
{
    /// <summary>
    /// Авторизация
    /// </summary>
    public partial class Authorization : Window
    {
        RuleText r = new RuleText();

        //Загрузка окна
        public Authorization()
        {
            InitializeComponent();
            Util.FileCheck();//проверка файла
        }

        //Нажатие кнопки входа
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Both values are trimmed before the empty check and before they are passed on, so
            // surrounding spaces never reach Util.Set_auth.
            if (Log.Text.Trim() == "" || Pass.Password.Trim() == "")
            {
                MessageBox.Show("Введите логин и пароль.");

            }
            else
            {
                if (Util.Set_auth(Log.Text.Trim(), Pass.Password.Trim()))
                {
                    //Открытие главного окна
                    MainWindow main = new MainWindow();
                    main.Show();
                    Owner = main;
                    Close();
                }
                else
                {
                    MessageBox.Show("Неверные логин или пароль!");
                }
            }
        }

        //Попытка соединения с сервером
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Here a true result from Util.Connect is the failure case: the error is shown and the
            // settings window replaces this one.
            if (Util.Connect())
            {
                MessageBox.Show("Ошибка подключения к базе.\nПроверьте настройки.");
                //Открытие окна настроек
                Settings set = new Settings();
                set.Show();
                Owner = set;
                Close();
            }

        }

        /// <summary>
        /// Both fields pass each typed character to RuleText.Txt, the same filter the other editing
        /// windows use.
        /// </summary>
        private void Log_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            r.Txt(sender, e);
        }

        private void Pass_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            r.Txt(sender, e);
        }
    }
}
