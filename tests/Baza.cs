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
        public string Dir = Path.Combine(Path.GetTempPath(), "lanvolia-" + Guid.NewGuid().ToString("N"));

        public Baza()
        {
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = CultureInfo.GetCultureInfo("de-DE");
            CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
            Directory.CreateDirectory(Dir);
            File.Create(Path.Combine(Dir, "LanvoLia.db")).Close();
            File.WriteAllText("Settings.txt", "<path_o>" + Dir + "</path_o>\r\n<con>Data Source=" + Path.Combine(Dir, "LanvoLia.db") + "</con>\r\n");
            Util.FileCheck();
            Assert.False(Util.Connect());
            foreach (string batch in Regex.Split(File.ReadAllText("Database/LanvoLia.sql"), @"^GO\s*$", RegexOptions.Multiline))
                if (batch.Trim() != "")
                    Sql(batch);
            Sql(@"insert into Worker (Familia, Name, Otch, Privet) values (N'Иванов', N'Иван', N'Иванович', N'Добрый день');
                  insert into Access values (1, N'admin', N'1234');
                  insert into Prava values (1, 1, 1, 1, 0, 1, 1)");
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

        //Текст отчета, сохраненного заменой Word
        public string Otch(string name)
        {
            return File.ReadAllText(Path.Combine(Dir, name + ".txt"));
        }
    }
}
