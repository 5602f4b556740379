/*
 * Three view models over SQL Server tables, each running its queries when constructed. VM_Smennaya
 * loads Zakaz rows with status 1, 2 or 4 in a date range, plus the Status list. Its OtmSp moves
 * the current Selected's Zakaz to status 2 or 4, both in the database and in memory. Selected
 * loads one Zakaz's lines and totals them into Itog. VM_spis loads Spisanie rows and Prichina
 * choices, and its Save inserts Created and puts it at the head of the list.
 */
using LanvoLia.Model;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Text;

namespace LanvoLia.ViewModel
{
    public class VM_Smennaya : Notify
    {
        /// <summary>
        /// Filled in query order with no ORDER BY. OtmSp picks St[1] and St[3] by position, so
        /// those slots must hold the statuses with codes 2 and 4.
        /// </summary>
        List<Status> st = new List<Status>();
        ObservableCollection<Zakaz> list_z = new ObservableCollection<Zakaz>();
        /// <summary>
        /// Null until the view assigns it; OtmSp reads Selected.Z and throws without one.
        /// </summary>
        private Selected selected;
        public VM_Smennaya(DateTime d1, DateTime d2)
        {
            // The dates are stored before Set_zakazi because its query parameters read dat1 and
            // dat2.
            dat1 = d1; dat2 = d2;
            Set_zakazi();
        }

        public List<Status> St
        {
            get
            {
                return st;
            }

            set
            {
                st = value;
                OnPropertyChanged("St");
            }
        }

        public ObservableCollection<Zakaz> List_z
        {
            get
            {
                return list_z;
            }

            set
            {
                list_z = value;
                OnPropertyChanged("List_z");
            }
        }

        public Selected Selected
        {
            get
            {
                return selected;
            }

            set
            {
                selected = value;
                OnPropertyChanged("Selected");
            }
        }

        private DateTime dat1 = new DateTime();
        private DateTime dat2 = new DateTime();

        private void Set_zakazi()
        {
            // BETWEEN includes both ends, so if Data_z carries a time of day, a midnight dat2
            // leaves out later rows of that day. Results come newest Kod first, with Sotr built
            // from three trimmed Worker columns.
            SqlCommand c = new SqlCommand(@"Select Z.Kod, RTRIM(W.Familia)+' '+RTRIM(W.Name)+' '+RTRIM(W.Otch) as Sotr, Z.Data_z, S.Kod, S.Nazv from Zakaz Z inner join Worker W on Z.Kod_Sotr = W.Kod inner join Status S on Z.Status = S.Kod
                Where Z.Status in (1,2,4) and Z.Data_z between @dat1 and @dat2
                Order by Z.Kod desc", Util.Get_con());
            SqlParameter d1 = new SqlParameter("@dat1", dat1);
            SqlParameter d2 = new SqlParameter("@dat2", dat2);
            c.Parameters.Add(d1); c.Parameters.Add(d2);
            SqlDataReader rd = c.ExecuteReader();
            // Columns are read by position: 0 is Kod, 1 is Sotr, 2 is Data_z, and 3 and 4 are the
            // Status code and name. GetString and GetInt32 throw on NULL values.
            while (rd.Read())
                List_z.Add(new Zakaz { Kod = rd.GetInt32(0), Sotr = rd.GetString(1), Date = rd.GetDateTime(2), Status = new Status { Kod = rd.GetInt32(3), Nazv = rd.GetString(4) } });
            rd.Close();
            // The same command is reused with new text after the first reader is closed; the date
            // parameters stay attached but the new text does not use them.
            c.CommandText = "Select Kod, Nazv from Status";
            rd = c.ExecuteReader();
            while (rd.Read())
                St.Add(new Status() { Kod = rd.GetInt32(0), Nazv = rd.GetString(1) });
            rd.Close(); c.Dispose();
        }

        /// <summary>
        /// With o 1, a Zakaz moves from status 1 or 4 to status 2; with o 2, it moves from 1 to 4.
        /// Any other pair returns false without a query. Example: status 1 with o 2 writes 4,
        /// stores St[3] and returns true, while status 2 with o 1 returns false.
        /// </summary>
        public bool OtmSp(byte o)
        {
            if (o == 1 && (Selected.Z.Status.Kod == 4 || Selected.Z.Status.Kod == 1))
            {
                SqlCommand c = new SqlCommand("Update Zakaz set Status = 2 where Kod = @kod", Util.Get_con());
                c.Parameters.AddWithValue("@kod", Selected.Z.Kod);
                // The in-memory Status changes before ExecuteNonQuery, so if the update throws,
                // the view already shows the new status.
                Selected.Z.Status = St[1];
                c.ExecuteNonQuery();
                c.Dispose();
            }
            else if (o == 2 && Selected.Z.Status.Kod == 1)
            {
                SqlCommand c = new SqlCommand("Update Zakaz set Status = 4 where Kod = @kod", Util.Get_con());
                c.Parameters.AddWithValue("@kod", Selected.Z.Kod);
                Selected.Z.Status = St[3];
                c.ExecuteNonQuery();
                c.Dispose();
            }
            else return false; return true;
        }
    }

    /// <summary>
    /// Details of one Zakaz: its lines as Bludo_z rows, plus the Itog written onto that same Zakaz
    /// instance.
    /// </summary>
    public class Selected : Notify
    {
        List<Bludo_z> bz = new List<Bludo_z>();
        private Zakaz z;

        public Zakaz Z
        {
            get
            {
                return z;
            }

            set
            {
                z = value;
                OnPropertyChanged("Z");
            }
        }

        public List<Bludo_z> Bz
        {
            get
            {
                return bz;
            }

            set
            {
                bz = value;
                OnPropertyChanged("Bz");
            }
        }

        public Selected(Zakaz z)
        {
            // A null Zakaz or one with Kod 0 leaves Z null and Bz empty, and runs no query.
            if (z == null) return;
            if (z.Kod == 0) return;
            Z = z;
            // Cena is converted to float(23), which SQL Server stores as real, so GetFloat can
            // read it.
            SqlCommand c = new SqlCommand("Select Nazv_Menu, Kol, Convert(float(23),Cena) from _Zakaz where Kod_Zakaz = @kod", Util.Get_con());
            c.Parameters.AddWithValue("@kod", z.Kod);
            SqlDataReader rd = c.ExecuteReader();
            // Itog is reset and then grows by each line's Cena as stored, without multiplying by
            // Kol: lines of 150 and 230.5 give 380.5. Writing to z also updates Z, since both
            // refer to the same object.
            z.Itog = 0;
            while (rd.Read())
            {
                Bz.Add(new Bludo_z() { Nazv = rd.GetString(0), Kol = rd.GetInt32(1), Sum = rd.GetFloat(2) });
                z.Itog += rd.GetFloat(2);
            }
            rd.Close(); c.Dispose();
        }
    }

    /// <summary>
    /// Lists Spisanie rows newest first along with the Prichina choices, and saves the Created
    /// record.
    /// </summary>
    public class VM_spis : INotifyPropertyChanged
    {
        public bool check = false;
        private ObservableCollection<Spisanie> list_spis = new ObservableCollection<Spisanie>();
        private ObservableCollection<Prichina> list_prich = new ObservableCollection<Prichina>();
        private Spisanie selected = new Spisanie();
        /// <summary>
        /// Starts as a new Spisanie with non-null nested objects, so Save can read them. Save puts
        /// this same instance into the list, so later edits to Created also change that row.
        /// </summary>
        private Spisanie created = new Spisanie();

        public VM_spis()
        {
            Set();
        }

        public ObservableCollection<Spisanie> List_spis
        {
            get
            {
                return list_spis;
            }

            set
            {
                list_spis = value;
                OnPropertyChanged("List_spis");
            }
        }

        public ObservableCollection<Prichina> List_prich
        {
            get
            {
                return list_prich;
            }

            set
            {
                list_prich = value;
                OnPropertyChanged("List_prich");
            }
        }

        public Spisanie Selected
        {
            get
            {
                return selected;
            }

            set
            {
                selected = value;
                OnPropertyChanged("Selected");
            }
        }

        public Spisanie Created
        {
            get
            {
                return created;
            }

            set
            {
                created = value;
                OnPropertyChanged("Created");
            }
        }

        public void Set()
        {
            // The right join keeps every Spisanie row even without a Raznovidnosti_ingr match, and
            // the left joins keep rows lacking other matches. The reader then uses GetString,
            // GetInt32 and GetBoolean, which throw on NULL, so every column read with them must
            // come back non-null.
            SqlCommand c = new SqlCommand(@"select S.Kod, S.Date_sp, S.Kod_tovara, T.Nazv, dbo.Null_val(S.Razn), dbo.Null_str(R.Nazv), S.Kol, S.prichina, P.Naim, S.Sotr, RTRIM(W.Name)+' '+RTRIM(W.Familia), RTRIM(S.Comment), ed.Nazv, I.Del from Raznovidnosti_ingr R Right join Spisanie S on R.Kod = S.Razn left join Tovari T on S.Kod_tovara = T.Kod Left join Prichina P on S.prichina = P.Kod Left join Worker W on S.Sotr = W.Kod Left join Ingredient I on T.Ingr = I.Kod left join ed on I.ed = ed.Kod Order by S.Kod desc", Util.Get_con());
            SqlDataReader rd = c.ExecuteReader();
            // Kol is assigned last, after Tovar and its Del are set, so the Spisanie.Kol
            // truncation uses that Del. Data keeps only the date part, Ed gets only a name, and
            // column 6 must be SQL real for GetFloat.
            while (rd.Read())
                List_spis.Add(new Spisanie()
                {
                    Kod = rd.GetInt32(0),
                    Data = rd.GetDateTime(1).Date,
                    Tovar = new PostTov()
                    {
                        Kod = rd.GetInt32(2),
                        Nazv = rd.GetString(3).Trim(),
                        Razn = new Raznovidnost()
                        {
                            Kod = rd.GetInt32(4),
                            Nazv = rd.GetString(5).Trim()
                        },
                        Ed = new Ed
                        {
                            Nazv = rd.GetString(12).Trim()
                        },
                        Del = rd.GetBoolean(13)
                    },
                    Prich = new Prichina
                    {
                        Kod = rd.GetInt32(7),
                        Nazv = rd.GetString(8).Trim()
                    },
                    Sotr = new Sotrudnik()
                    {
                        Kod = rd.GetInt32(9),
                        Fio = rd.GetString(10)
                    },
                    Comment = rd.GetString(11).Trim(),
                    Kol = rd.GetFloat(6)

                });
            rd.Close(); c.Dispose();
            // A fresh command loads the Prichina choices once the first reader and command are
            // closed.
            c = new SqlCommand("Select kod, naim from Prichina", Util.Get_con());
            rd = c.ExecuteReader();
            while (rd.Read())
                List_prich.Add(new Prichina
                {
                    Kod = rd.GetInt32(0),
                    Nazv = rd.GetString(1).Trim()
                });
            rd.Close();
            c.Dispose();
        }

        public bool Save()
        {
            object k;
            // A Razn.Kod of 0 is written as NULL, and any other code is written as is.
            if (Created.Tovar.Razn.Kod == 0) k = DBNull.Value; else k = Created.Tovar.Razn.Kod;
            SqlCommand d = new SqlCommand("insert into Spisanie (Kod_tovara, Kol, prichina, Razn, Sotr, Date_sp, Comment) values (@tov, @kol, @prich, @razn, @sotr, @data, @comment)", Util.Get_con());
            d.Parameters.AddWithValue("@tov", Created.Tovar.Kod);
            d.Parameters.AddWithValue("@kol", Created.Kol);
            d.Parameters.AddWithValue("@prich", Created.Prich.Kod);
            d.Parameters.AddWithValue("@razn", k);
            d.Parameters.AddWithValue("@sotr", Created.Sotr.Kod);
            d.Parameters.AddWithValue("@data", Created.Data);
            d.Parameters.AddWithValue("@comment", Created.Comment ?? "");
            d.ExecuteNonQuery(); d.Dispose();
            // Inserted at index 0 to match the newest-first order of Set. The new row's database
            // Kod is not read back, so Created.Kod keeps its prior value, and the method returns
            // false whenever it reaches the end.
            List_spis.Insert(0, Created);
            return false;
        }

        #region INotifyPropertyChanged Members

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
