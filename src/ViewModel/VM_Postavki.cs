/*
 * Loads deliveries into an observable list for binding, filtered by a prefix of the delivery code.
 * Each delivery is joined with the worker who registered it and with its supplier. SetSelect must
 * run before Save. Passing true turns on add mode and builds a blank delivery stamped with the
 * signed-in worker and the current time. Passing false loads the lines of the selected delivery
 * into its Posts. Save writes a header row and one Sostav_postavki row per line, but only in add
 * mode. Delete removes the selected delivery from the database and from List_post.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using LanvoLia.Model;

namespace LanvoLia.ViewModel
{
    public class VM_Postavki : INotifyPropertyChanged
    {
        /// <summary>
        /// Mode flag set by SetSelect. True means Selected is a new delivery, and Save inserts only
        /// while it is true.
        /// </summary>
        public bool check = false;
        public VM_Postavki()
        {
            // Poisk is set before Set runs because Set calls Poisk.Trim(), which throws on null.
            Poisk = "";
            Set();
        }

        public string Poisk { get; set; }

        private ObservableCollection<Postavka> list_post = new ObservableCollection<Postavka>();
        public ObservableCollection<Postavka> List_post { get { return list_post; }
            set { list_post = value; OnPropertyChanged("List_post");  }
        }
        public Postavka Selected { get; set; }


        private void Set()
        {
            // P.Kod is matched with LIKE against the search text plus '%', so an empty search
            // matches every delivery. Rows come highest code first, and the worker name is
            // surname, name and patronymic, each trimmed and joined with spaces.
            SqlCommand cmd = new SqlCommand("Select P.Kod, P.Data_post, W.Kod, RTRIM(W.Familia)+' '+RTRIM(W.Name)+' '+RTRIM(W.Otch), Pos.Kod, Pos.Naim from Worker W inner join Postavka p on W.Kod = p.Sotr inner join Postavshiki Pos on P.Postav = Pos.Kod where P.Kod like @poisk  Order by P.Kod desc", Util.Get_con());
            cmd.Parameters.AddWithValue("@poisk", Poisk.Trim() + "%");
            SqlDataReader rd = cmd.ExecuteReader();
            // The list is cleared in place rather than replaced, so anything bound to List_post
            // keeps the same collection instance.
            List_post.Clear();
            while(rd.Read())
            {
                List_post.Add(new Postavka{ Kod = rd.GetInt32(0), Data = rd.GetDateTime(1), Sotr = new Sotrudnik { Kod = rd.GetInt32(2), Fio = rd.GetString(3) }, Post = new Postavshik { Kod = rd.GetInt32(4), Naim = rd.GetString(5) } });
            }
            rd.Close();
            cmd.Dispose();
        }

        public void Search()
        {
            Set();
        }

        public bool Save()
        {
            try
            {
                if(check)
                {
                    // The date is turned into text by the client's DateTime.ToString and parsed on
                    // the server with style 104, which reads dd.mm.yyyy. The client text must
                    // therefore come out in that layout.
                    SqlCommand add = new SqlCommand("insert into Postavka(Sotr, Data_post, Postav) values ("+Util.SotrAuth.Kod.ToString()+",Convert(Datetime,'"+Selected.Data.ToString()+"',104), "+Selected.Post.Kod.ToString()+")", Util.Get_con());
                    add.ExecuteNonQuery();
                    add.Dispose();
                    // @@IDENTITY is the last identity value produced in the session. It becomes
                    // the new delivery's code and the Kod_postavki of every line inserted below.
                    SqlCommand cmd = new SqlCommand("select convert(int, @@IDENTITY)", Util.Get_con());
                    int kod = (int)cmd.ExecuteScalar();
                    Selected.Kod = kod;
                    cmd.Dispose();
                    foreach (PostTov pt in Selected.Posts)
                    {
                        string razn;
                        // A variety code of 0 means the line has no variety, and it is written as
                        // SQL NULL.
                        if (pt.Razn.Kod == 0)
                            razn = "null";
                        else
                            razn = pt.Razn.Kod.ToString();
                        // Decimal commas become dots, so a price of 12,5 in a comma-decimal
                        // culture reaches SQL as 12.5.
                        SqlCommand in_sp = new SqlCommand("insert into Sostav_postavki (Kod_postavki, Tovar, Cena_tov, Razn, kol) values ("+kod.ToString()+", "+pt.Kod.ToString() +", "+pt.Cena.ToString().Replace(",",".")+", "+razn+", "+pt.Kol.ToString().Replace(",",".")+")", Util.Get_con());
                        in_sp.ExecuteNonQuery();
                        in_sp.Dispose();
                        
                    }
                    return true;
                }
                // Outside add mode nothing is written and the call reports false.
                return false;
            }
            catch
            {
                // Any exception yields false. Rows inserted before the failing statement stay in
                // the database.
                return false;
            }
        }
        public bool Delete()
        {
            try
            {
                // The list entry is removed only after the delete command succeeds, so a failed
                // delete leaves List_post unchanged.
                SqlCommand cmd_delete_invoice = new SqlCommand("Delete from Postavka where Kod =" + Selected.Kod.ToString(), Util.Get_con());
                cmd_delete_invoice.ExecuteNonQuery();
                cmd_delete_invoice.Dispose();
              
                List_post.Remove(Selected);
                return true;
            }
            catch
            {
                return false;
            }
        }
        public void SetSelect(bool c)
        {
            check = c;
            if(c)
            {
                Selected = new Postavka();
                Selected.Sotr.Kod = Util.SotrAuth.Kod;
                Selected.Sotr.Fio = Util.SotrAuth.Fio;
                Selected.Data = DateTime.Now;
            }
            else
            {
                // The right join from Raznovidnosti_ingr keeps composition lines that have no
                // variety. The left join to Ingredient keeps goods that have no ingredient.
                SqlCommand cmd = new SqlCommand("Select T.Kod, T.Nazv, dbo.Null_val(Sp.Razn), dbo.Null_str(Ri.Nazv), Sp.kol, Sp.Cena_tov, I.Del from Raznovidnosti_ingr Ri right join Sostav_postavki Sp on Sp.Razn = Ri.Kod inner join Tovari t on Sp.Tovar = T.Kod left join Ingredient I on T.Ingr = I.Kod where Sp.Kod_postavki = " + Selected.Kod.ToString(), Util.Get_con());
                SqlDataReader rd = cmd.ExecuteReader();
                // Lines are appended to Selected.Posts without clearing it first. Each line keeps
                // a back-reference to its delivery in post, and kol and Cena_tov are read with
                // GetFloat.
                while (rd.Read())
                    Selected.Posts.Add(new PostTov {post = Selected, Kod = rd.GetInt32(0), Nazv = rd.GetString(1).Trim(), Razn = new Raznovidnost { Kod = rd.GetInt32(2), Nazv = rd.GetString(3).Trim() }, Del = rd.GetBoolean(6), Kol = rd.GetFloat(4), Cena = rd.GetFloat(5) });
                rd.Close();
                cmd.Dispose();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName supplies the calling member's name when none is passed. The setter
        /// above passes it explicitly.
        /// </summary>
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
