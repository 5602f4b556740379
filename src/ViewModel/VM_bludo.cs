/*
 * View model for editing one menu dish together with its ingredients. The constructor loads the
 * unit list and the dish's Sostav rows, then stores the mode flag and the group code. Save_bludo
 * writes everything back inside a server-side transaction opened, committed or rolled back with
 * plain SQL commands on the shared connection. With check true it inserts a Menu row, its Sostav
 * rows and a Tree row for the group. Otherwise it first consults dbo.check_menu and, if allowed,
 * updates Menu and replaces all Sostav rows. The result is 1 for success, 2 when check_menu blocks
 * the edit and 3 after a rollback.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using LanvoLia.Model;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LanvoLia.ViewModel
{
    class VM_bludo:INotifyPropertyChanged
    {
        private Bludo bludo;
        public Bludo Bludo
        {
            get { return bludo; }
            set
            {
                bludo = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Units offered for the dish. The list is filled once in the constructor, and assigning it
        /// raises no change notification.
        /// </summary>
        public ObservableCollection<Ed> list_ed { get; set; }
        /// <summary>
        /// true makes Save_bludo insert a new dish; false makes it update the existing one.
        /// </summary>
        private bool check;
        /// <summary>
        /// Parent code written to Tree only when a new dish is inserted; the update branch never
        /// uses it.
        /// </summary>
        private int kod_group;
        public VM_bludo(Bludo b, bool ch, int k)
        {
            this.Bludo = b;
            Set_ed();
            // Set_bludo queries Sostav by Bludo.Kod, so the dish passed in must already carry its
            // code; a code with no rows yields an empty composition.
            Set_bludo();
            check = ch;
            kod_group = k;
        }
        private void Set_bludo()
        {
            // A fresh collection always replaces whatever Sostav the passed Bludo had.
            this.Bludo.Sostav = new ObservableCollection<Sostav_bludo>();
            // The variety columns come from a left join and can be NULL. The reader calls GetInt32
            // and GetString on them, so the query relies on dbo.Null_val and dbo.Null_str for rows
            // without a variety.
            SqlCommand sql = new SqlCommand("Select I.Kod, I.Nazv, dbo.Null_val(S.Razn), dbo.Null_str(Ri.Nazv), I.Cena, I.Standart_brut, I.Del, S.Kol_brut, S.Kol_nett, ed.Kod, ed.Nazv from Ingredient I inner join Sostav S on I.Kod = S.Kod_ingr inner join ed on I.ed = ed.Kod Left join Raznovidnosti_ingr Ri on S.Razn = Ri.Kod where S.Kod_menu =" + Bludo.Kod.ToString(), Util.Get_con());
            SqlDataReader reader = sql.ExecuteReader();
            while (reader.Read())
            {
                // Reader indexes follow the select list: 0–6 are ingredient fields, 7–8 gross and
                // net amounts, 9–10 the unit. Each row points back to this Bludo.
                this.Bludo.Sostav.Add(new Sostav_bludo { Ingr = new Ingredient { Kod=reader.GetInt32(0), Nazv=reader.GetString(1).Trim(), Raznone = new Raznovidnost {  Kod = reader.GetInt32(2), Nazv = reader.GetString(3)}, Cena = reader.GetFloat(4), Standart = reader.GetFloat(5), Del = reader.GetBoolean(6),Ed = new Ed { Kod = reader.GetInt32(9), Nazv = reader.GetString(10) }}, Brut = reader.GetFloat(7),Net = reader.GetFloat(8), Bludo = this.Bludo });
            }
            reader.Close();
            sql.Dispose();
        }
        private void Set_ed()
        {
            SqlCommand sql = new SqlCommand("Select Kod, Nazv from ed", Util.Get_con());
            list_ed = new ObservableCollection<Ed>();
            SqlDataReader sqlData = sql.ExecuteReader();
            while(sqlData.Read())
            {
                this.list_ed.Add(new Ed { Kod = sqlData.GetInt32(0), Nazv = sqlData.GetString(1).Trim() });
            }
            sqlData.Close();
        }
        public byte Save_bludo()
        {
            if (check == true)
            {
                try
                {
                    // The transaction is opened as plain SQL on the shared connection, so each
                    // command below on that connection joins it until commit or rollback.
                    using (SqlCommand tran = new SqlCommand("begin transaction", Util.Get_con())) tran.ExecuteNonQuery();
                    // Numbers are written into the SQL text. Under a comma-decimal culture 1.5
                    // prints as "1,5", and the Replace turns it back into 1.5 so SQL reads one
                    // decimal value.
                    SqlCommand sql = new SqlCommand("insert into Menu(Nazv, ed, Koef_Cen, Rem) values (@nazv, " + Bludo.Ed.Kod.ToString() + ", " + Bludo.Cen.ToString().Replace(",", ".") + ", 0)", Util.Get_con());
                    sql.Parameters.AddWithValue("@nazv", Bludo.Nazv ?? "");
                    sql.ExecuteNonQuery();
                    SqlCommand sql1 = new SqlCommand("Select convert(int, @@IDENTITY)", Util.Get_con());
                    // The new Menu code is needed before the Sostav and Tree rows can reference
                    // it.
                    int k = (int)sql1.ExecuteScalar();
                    Bludo.Kod = k;
                    foreach (Sostav_bludo s in Bludo.Sostav)
                    {
                        string raz;
                        // A variety code of 0 is written as SQL NULL in Razn.
                        if (s.Ingr.Raznone.Kod == 0)
                            raz = "null";
                        else
                            raz = s.Ingr.Raznone.Kod.ToString();
                        SqlCommand sql2 = new SqlCommand("insert into Sostav (Kod_menu, Kod_ingr, Razn, Kol_brut, Kol_nett) values (" + k.ToString() + ", " + s.Ingr.Kod.ToString() + ", " + raz + ", " + s.Brut.ToString().Replace(",", ".") + ", " + s.Net.ToString().Replace(",", ".") + ")", Util.Get_con());
                        sql2.ExecuteNonQuery();
                    }
                    SqlCommand sql3 = new SqlCommand("insert into Tree (Kod_Rod, Kod_Menu) values ("+this.kod_group.ToString()+","+k.ToString()+")",Util.Get_con());
                    sql3.ExecuteNonQuery();
                    using (SqlCommand tran = new SqlCommand("commit transaction", Util.Get_con())) tran.ExecuteNonQuery();
                    return 1;

                }
                catch
                {
                    // Any exception rolls back every insert above. If the rollback command itself
                    // throws, that exception leaves the method.
                    using (SqlCommand tran = new SqlCommand("rollback transaction", Util.Get_con())) tran.ExecuteNonQuery();
                    return 3;
                }
            }
            else
            {
                
                    // Runs before any transaction. A true answer stops the edit with result 2, and
                    // nothing is written.
                    SqlCommand sql_1 = new SqlCommand("select dbo.check_menu(" + Bludo.Kod.ToString() + ")", Util.Get_con());
                    bool ch =(bool) sql_1.ExecuteScalar();
                if (ch == true)
                {
                    return 2;
                }
                else
                {
                    try
                    {
                        using (SqlCommand tran = new SqlCommand("begin transaction", Util.Get_con())) tran.ExecuteNonQuery();
                        SqlCommand sql = new SqlCommand("Update Menu set Nazv = @nazv, ed = " + Bludo.Ed.Kod.ToString() + ", Koef_cen = " + Bludo.Cen.ToString().Replace(",", ".") + " where Kod = " + Bludo.Kod.ToString(), Util.Get_con());
                        sql.Parameters.AddWithValue("@nazv", Bludo.Nazv ?? "");
                        sql.ExecuteNonQuery();
                        // The old composition is deleted and the current Sostav re-inserted, so
                        // rows removed in the editor also disappear from the table.
                        SqlCommand sql1 = new SqlCommand("Delete from Sostav where Kod_menu =" + Bludo.Kod.ToString(), Util.Get_con());
                        sql1.ExecuteNonQuery();
                        foreach (Sostav_bludo s in Bludo.Sostav)
                        {
                            string raz;
                            if (s.Ingr.Raznone.Kod == 0)
                                raz = "null";
                            else
                                raz = s.Ingr.Raznone.Kod.ToString();
                            SqlCommand sql2 = new SqlCommand("insert into Sostav (Kod_menu, Kod_ingr, Razn, Kol_brut, Kol_nett) values (" + Bludo.Kod.ToString() + ", " + s.Ingr.Kod.ToString() + ", " + raz + ", " + s.Brut.ToString().Replace(",", ".") + ", " + s.Net.ToString().Replace(",", ".")+ ")", Util.Get_con());
                        sql2.ExecuteNonQuery();
                        }
                        using (SqlCommand tran = new SqlCommand("commit transaction", Util.Get_con())) tran.ExecuteNonQuery();
                        return 1;
                    }
                    catch
                    {
                        using (SqlCommand tran = new SqlCommand("rollback transaction", Util.Get_con())) tran.ExecuteNonQuery();
                        return 3;
                    }
                }
               
            }

        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));

        }
    }
}
