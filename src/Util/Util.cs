/*
 * Keeps the application's global state in static fields: the settings file, the report folder, the
 * connection string, one shared SqlConnection, the logged-in employee and the current shift
 * snapshot. FileCheck must run first. It reads or creates Settings.txt, pulls the <path_o> and
 * <con> values out of it and builds the connection, which the query methods then share through
 * Get_con. The SotrAuth and DataSmena setters raise StaticPropertyChanged, so WPF static bindings
 * refresh.
 */
using System.ComponentModel;
using System.Data.SqlClient;
using System.Text.RegularExpressions;
using System.Windows;
using System.IO;
using System.Runtime.CompilerServices;
using System;

namespace LanvoLia
{
    class Util
    {
        //Путь к отчетам
        public static string Get_otchstr()
        {
            // otchstr starts empty and FileCheck fills it from the file, so the Desktop fallback
            // applies only while <path_o> holds nothing.
            if (otchstr == "")
            {
                return System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory);
            }
            else
            {
                return otchstr;
            }
        }
        public static void Set_otchstr(string path)
        {
            otchstr = path;
            // The file must already exist. "$" is doubled because Regex.Replace treats "$" in the
            // replacement as a group reference; without that, a path containing "$1" would have
            // captured text inserted in its place.
            string text = File.ReadAllText(file.FullName);
            text = Regex.Replace(text, "(?<=<path_o>)(.*)(?=</path_o>)", path.Replace("$", "$$"));
            File.WriteAllText(file.FullName, text);
        }
        //Строка подключения
        public static string Get_constr()
        {
            return constr;
        }
        public static void Set_constr(string path)
        {
            // Same tag rewrite for <con>. conK is not rebuilt here, so the new string takes effect
            // the next time Connect assigns it.
            constr = path;
            string text = File.ReadAllText(file.FullName);
            text = Regex.Replace(text, "(?<=<con>)(.*)(?=</con>)", path.Replace("$", "$$"));
            File.WriteAllText(file.FullName, text);
        }
        //Подключение к бд
        public static bool Connect()
        {
            // Returns false when the connection opens and true when anything throws, so callers
            // treat true as failure. Calling it before FileCheck, or on an already open
            // connection, also ends in the catch.
            try
            {
                conK.ConnectionString = constr;
                conK.Open();
                return false;
            }
            catch { return true; }
        }
        public static void Close_con()
        {
            conK.Close();
        }
        /// <summary>
        /// Every query shares this one connection, so each reader has to be closed before the next
        /// command runs, as Set_auth and SetDataSmena do.
        /// </summary>
        public static SqlConnection Get_con()
        {
            return conK;
        }
        public static void Con_open()
        {
            conK.Open();
        }
        //Авторизация
        public static SotrAuth SotrAuth
        {
            get { return sotrauth; }
            set
            {
                sotrauth = value;
                NotifyStaticPropertyChanged();
            }
        }
        public static bool Set_auth(string log, string pass)
        {
            // Login and password are passed as parameters. The third column joins three trimmed
            // name columns with spaces. Because of the inner joins, an employee with no Access or
            // Prava row cannot log in.
            SqlCommand zap = new SqlCommand("Select W.Kod, W.Privet, RTRIM(W.Familia)+' '+RTRIM(W.Name)+' '+RTRIM(Otch), P.Bludo, p.Ingredienti, P.Postavka, P.Spisanie, P.Redaktirovanie_zakaza, P.LanvoLia from Worker W inner join Access A on W.Kod=A.Kod_work inner join Prava P on W.Kod = P.Kod_sotr where A.Login=@log and A.Password = @pass", Util.Get_con());
            zap.Parameters.AddWithValue("@log", (object)log ?? DBNull.Value);
            zap.Parameters.AddWithValue("@pass", (object)pass ?? DBNull.Value);
            SqlDataReader chtenie = zap.ExecuteReader();
            // HasRows alone decides the result. If several rows match, the loop overwrites
            // SotrAuth and the last row wins.
            if (chtenie.HasRows)
            {
                while (chtenie.Read())
                {
                    // Indexes follow the select list: 3 Bludo, 4 Ingredienti, 5 Postavka, 6
                    // Spisanie, 7 Redaktirovanie_zakaza, 8 LanvoLia.
                    SotrAuth = new SotrAuth { Kod = chtenie.GetInt32(0), Priv = chtenie.GetString(1).Trim(), Fio = chtenie.GetString(2), Prava = new SotrPrava() { Bludo = chtenie.GetBoolean(3), Ingredient = chtenie.GetBoolean(4), Postavka = chtenie.GetBoolean(5), Spisanie = chtenie.GetBoolean(6), Red_zak = chtenie.GetBoolean(7), Lanvolia = chtenie.GetBoolean(8) } };
                }
                chtenie.Close();
                zap.Dispose();
                return true;
            }
            else
            {
                chtenie.Close();
                zap.Dispose();
                return false;

            }
        }
        //Смена
        public static DataSmena DataSmena
        {
            get { return datasmena; }
            set
            {
                datasmena = value;
                NotifyStaticPropertyChanged();
            }
        }
        public static void SetDataSmena()
        {
            // The batch takes the latest Tip 1 Log_Journal value as the status and the latest
            // 'Open' entry's date as the shift start. It then counts orders after that date with
            // status 1 or 4, sums their _Zakaz prices through dbo.Null_val_float and returns one
            // row of six values. DATEDIFF(hh) counts hour boundaries crossed, so 10:59 to 11:01
            // gives 1.
            string st = "declare @status nchar(5), @date datetime, @kolzak int, @Sum float(23),@kod int, @hour int\r\n" +
                "            set @status = convert(char(5),(Select top 1 value from Log_Journal where Tip = 1 order by kod desc))\r\n" +
                "            set @date = convert(datetime,(Select top 1 Data_log from Log_Journal where Tip = 1 and Value = 'Open' order by kod desc))\r\n" +
                "            set @kod = convert(int, (select top 1 kod from Log_Journal where Data_log >= @date and Tip = 1 ))\r\n" +
                "            set @kolzak = convert(int, (Select count(Z.Kod) from Zakaz Z where Z.Data_z > @date and Z.Status in (1,4)))\r\n" +
                "            set @Sum = convert(float,(select dbo.Null_val_float(Round(Sum(Z.Cena), 2)) as N'Сумма' from _Zakaz Z , Zakaz where Zakaz.Kod = Z.Kod_Zakaz and Zakaz.Data_z > @date and Zakaz.Status in (1,4)))\r\n" +
                "            set @hour = convert(int, (Select DATEDIFF(hh, @date, GETDATE())))\r\n" +
                "            Select @kod, @status, @date, @kolzak, @Sum, @hour";
            SqlCommand zap = new SqlCommand(st, Util.Get_con());
            SqlDataReader chtenie = zap.ExecuteReader();
            try
            {
                while (chtenie.Read())
                {
                    // Indexes match the final SELECT order (kod, status, date, count, sum, hours).
                    // The loop runs once, because the batch returns a single row.
                    DataSmena = new DataSmena { Kod = chtenie.GetInt32(0), Status = chtenie.GetString(1), Open = chtenie.GetDateTime(2),  Kolzak = chtenie.GetInt32(3), Viruchka = chtenie.GetFloat(4),Hour  = chtenie.GetInt32(5) };
                }
            }
            finally
            {
                // finally closes the reader even if a Get call throws, which frees the shared
                // connection for the next command.
                chtenie.Close();
            }
        }

        static string constr="";
        static SqlConnection conK;
        static string otchstr="";
        public static event System.EventHandler<PropertyChangedEventArgs> StaticPropertyChanged;
        static SotrAuth sotrauth;
        static DataSmena datasmena;
        /// <summary>
        /// The relative name is resolved against the current working directory when the FileInfo is
        /// created.
        /// </summary>
        static FileInfo file = new FileInfo("Settings.txt");

        //Проверка на существование файла, если его нет, то создание
        public static bool FileCheck()
        {
            string text;
            // A new file gets the Desktop path in <path_o> and an empty <con>, so constr stays
            // empty until it is set.
            if (File.Exists(file.FullName))
            {
                text = File.ReadAllText(file.FullName);
            }
            else
            {
                // Create().Close() releases the FileStream handle before the StreamWriter reopens
                // the same file.
                file.Create().Close();
                StreamWriter zap = new StreamWriter(file.FullName);
                zap.WriteLine("<path_o>"+System.Environment.GetFolderPath(System.Environment.SpecialFolder.DesktopDirectory) + "</path_o>");
                zap.WriteLine("<con></con>");
                zap.Close();
                text = File.ReadAllText(file.FullName);
            }
            // The lookbehind and lookahead capture only the text between the tags on one line,
            // since '.' stops at a newline. A missing tag yields "".
            otchstr = Regex.Match(text, "(?<=<path_o>)(.*)(?=</path_o>)").Value;
            constr = Regex.Match(text, "(?<=<con>)(.*)(?=</con>)").Value;
            // Each call builds a new SqlConnection, so a reference taken earlier through Get_con
            // still points to the previous object.
            conK = new SqlConnection(constr);
            // Always returns true, so the write branch in Set_otch and Set_con always runs.
            return true;
        }

        public static void Set_otch(string s)
        {
            // The first FileCheck makes sure the file exists. The second one reloads otchstr,
            // constr and conK from the rewritten text.
            if(FileCheck())
            {
                string text = File.ReadAllText(file.FullName);
                text = Regex.Replace(text, "(?<=<path_o>)(.*)(?=</path_o>)", s.Replace("$", "$$"));
                File.WriteAllText(file.FullName, text);
            }
            FileCheck();
        }

        public static void Set_con(string s)
        {
            if (FileCheck())
            {
                string text = File.ReadAllText(file.FullName);
                text = Regex.Replace(text, "(?<=<con>)(.*)(?=</con>)", s.Replace("$", "$$"));
                File.WriteAllText(file.FullName, text);
            }
            FileCheck();
        }

        // Обрабатчик события
        private static void NotifyStaticPropertyChanged([CallerMemberName] string propertyName = null)
        {
            // The sender is null because the event belongs to the type. The name comes from
            // CallerMemberName, for example "DataSmena".
            StaticPropertyChanged?.Invoke(null, new PropertyChangedEventArgs(propertyName));
        }
    }
}
