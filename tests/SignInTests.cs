/*
 * Tests for signing in and for the connection and report folder settings in Settings.txt.
 */
using System.IO;
using Xunit;

namespace LanvoLia.Tests
{
    //Вход и настройки
    public class SignInTests : IClassFixture<Baza>
    {
        Baza baza;
        public SignInTests(Baza b) { baza = b; }

        [Fact]
        public void Sign_in_takes_worker_and_rights_and_refuses_wrong_password()
        {
            // Unlike Connect, Set_auth returns true on success and fills Util.SotrAuth with the
            // worker and rights.
            Assert.True(Util.Set_auth("admin", "1234"));
            Assert.Equal("Иванов Иван Иванович", Util.SotrAuth.Fio);
            Assert.Equal("Добрый день", Util.SotrAuth.Priv);
            Assert.True(Util.SotrAuth.Prava.Postavka);
            Assert.False(Util.SotrAuth.Prava.Spisanie);
            Assert.False(Util.Set_auth("admin", "4321"));
            Assert.False(Util.Set_auth("nobody", "1234"));
        }

        //Без базы вход отправляет в настройки; строка и папка отчетов сохраняются в Settings.txt
        [Fact]
        public void Settings_check_and_save_connection_and_report_folder()
        {
            // The fixture's connection string is kept so it can be restored after the failing
            // connection below.
            string con = Util.Get_constr();
            Util.Close_con();
            Util.Set_constr("Data Source=" + Path.Combine(baza.Dir, "net.db"));
            Assert.True(Util.Connect());
            Util.Set_constr(con);
            Assert.False(Util.Connect());
            // FileCheck rereads Settings.txt, so the asserts show that both settings were written
            // to the file.
            Util.Set_otch(Path.Combine(baza.Dir, "otch"));
            Util.FileCheck();
            Assert.Equal(con, Util.Get_constr());
            Assert.Equal(Path.Combine(baza.Dir, "otch"), Util.Get_otchstr());
            // The report folder is set back to the fixture folder, where Baza.Otch looks for
            // reports.
            Util.Set_otch(baza.Dir);
            Assert.False(Util.Connect());
        }
    }
}
