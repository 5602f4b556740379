/*
 * Test fixture that gives each test class a fresh database and signs in the way the program does.
 * It makes a temporary folder with an empty database file and points Settings.txt at it. It then
 * runs the schema script batch by batch, seeds one worker with a login and rights, and signs in as
 * that worker. Static helpers insert rows over Util's shared connection and return the new row's
 * Kod. Test parallelisation is switched off because Settings.txt and Util's connection are global
 * to the process.
 */
using System;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LanvoLia.Tests
{
    //Новая база из скрипта через замену SQL Server, Settings.txt на нее и вход, как в программе
    public class Baza
    {
        /// <summary>
        /// The Guid gives each fixture its own folder, so test classes never share a database or
        /// report files.
        /// </summary>
        public string Dir = Path.Combine(Path.GetTempPath(), "lanvolia-" + Guid.NewGuid().ToString("N"));

        public Baza()
        {
            // The German culture sets the decimal comma that the expected report texts rely on,
            // such as "2701,5" and "0,3".
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo("de-DE");
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            Directory.CreateDirectory(Dir);
            File.Create(Path.Combine(Dir, "LanvoLia.db")).Close();
            File.WriteAllText("Settings.txt", "<path_o>" + Dir + "</path_o>\r\n<con>Data Source=" + Path.Combine(Dir, "LanvoLia.db") + "</con>\r\n");
            Util.FileCheck();
            // For Connect, false is the success result: SignInTests gets true for a database file
            // that was never created.
            Assert.False(Util.Connect());
            // Splits the script on lines that hold only GO, as SQL Server tools do, and skips the
            // empty pieces between them.
            foreach (string batch in Regex.Split(File.ReadAllText("Database/LanvoLia.sql"), @"^GO\s*$", RegexOptions.Multiline))
                if (batch.Trim() != "")
                    Sql(batch);
            Sql(@"insert into Worker (Familia, Name, Otch, Privet) values (N'Иванов', N'Иван', N'Иванович', N'Добрый день');
                  insert into Access values (1, N'admin', N'1234');
                  insert into Prava values (1, 1, 1, 1, 0, 1, 1)");
            // Signing in fills Util.SotrAuth, which SpisTests uses as the worker of a write-off.
            Assert.True(Util.Set_auth("admin", "1234"));
        }

        public static void Sql(string sql)
        {
            new SqlCommand(sql, Util.Get_con()).ExecuteNonQuery();
        }

        public static object Scalar(string sql)
        {
            return new SqlCommand(sql, Util.Get_con()).ExecuteScalar();
        }

        //Последний код в таблице, как его берет программа
        public static int Kod(string table)
        {
            // Takes the highest Kod, which is the row just inserted while codes only grow; through
            // the stub, TOP 1 becomes LIMIT 1.
            return (int)Scalar("select top 1 Kod from " + table + " order by Kod desc");
        }

        public static string D(DateTime d)
        {
            return "'" + d.ToString("yyyy-MM-dd HH:mm:ss") + "'";
        }

        //Данные кассы: запись журнала смен и заказ с позициями (блюдо, количество, цена)
        public static void Smena(string value, DateTime d)
        {
            Sql("insert into Log_Journal (Tip, Value, Data_log, Sotr) values (1, '" + value + "', " + D(d) + ", 1)");
        }

        public static int Zakaz(DateTime d, int status, params string[] pozicii)
        {
            Sql("insert into Zakaz (Data_z, Kod_Sotr, Status) values (" + D(d) + ", 1, " + status + ")");
            int kod = Kod("Zakaz");
            foreach (string p in pozicii)
                Sql("insert into Sostav_zakaza (Kod_zakaza, Kod_menu, Kol, Cena) values (" + kod + ", " + p + ")");
            return kod;
        }

        public static int Ingr(string nazv, int ed, string cena, bool del, string standart)
        {
            // Price and standard weight are passed as SQL text, so "0.05" keeps its dot whatever
            // the culture; Ves is always 0.
            Sql("insert into Ingredient (Nazv, ed, Cena, Ves, Del, Standart_brut) values (N'" + nazv + "', " + ed + ", " + cena + ", 0, " + (del ? 1 : 0) + ", " + standart + ")");
            return Kod("Ingredient");
        }

        public static int Razn(int ingr, string nazv)
        {
            Sql("insert into Raznovidnosti_ingr (Kod_ingr, Nazv) values (" + ingr + ", N'" + nazv + "')");
            return Kod("Raznovidnosti_ingr");
        }

        public static int Tov(int ingr, string nazv, int ed, int kol_ed, string kol_ob)
        {
            Sql("insert into Tovari (Ingr, Nazv, ed, Kol_ed, Kol_ob, Srok) values (" + ingr + ", N'" + nazv + "', " + ed + ", " + kol_ed + ", " + kol_ob + ", 10)");
            return Kod("Tovari");
        }

        public static int Menu(string nazv)
        {
            // Unit 4 is read back as "порц" in the tests; the price coefficient starts at 1.
            Sql("insert into Menu (Nazv, ed, Koef_Cen) values (N'" + nazv + "', 4, 1)");
            return Kod("Menu");
        }

        //Текст отчета, сохраненного заменой Word
        public string Otch(string name)
        {
            // The file name is exactly the given name plus ".txt", in the report folder set in
            // Settings.txt.
            return File.ReadAllText(Path.Combine(Dir, name + ".txt"));
        }
    }
}
