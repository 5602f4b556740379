/*
 * Loads ingredients that are not removed and whose name starts with the search text, with their
 * unit, price and flags. For each ingredient it then loads its varieties and its goods, and it
 * loads the full unit list for editors. Add_ingr puts a blank ingredient at the top and selects
 * it. Save_ingr inserts when Kod is 0 and updates otherwise. Rollback_ingr reloads an existing
 * ingredient's edited fields from the database, and Search reruns the whole load into a new
 * List_ingr instance.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using LanvoLia.Model;

namespace LanvoLia.ViewModel
{
    class VM_ingredient : INotifyPropertyChanged
    {
        /// <summary>
        /// Backing field of List_ingr. Add_ingr inserts through it, and the collection raises its
        /// own change events.
        /// </summary>
        public ObservableCollection<Ingredient> list_ingr;
        public ObservableCollection<Ingredient> List_ingr
        {
            get { return list_ingr;} 
            set { list_ingr = value; OnPropertyChanged("List_ingr"); }
        }
        public ObservableCollection<Ed> list_ed { get; set; }
        public VM_ingredient()
        {
            // Poisk is still null on the first load, and null + "%" is "%", so every ingredient
            // matches.
            Set_data();
        }
        public string poisk;
        public string Poisk
        {
            get { return poisk; }
            set { poisk = value; OnPropertyChanged("Poisk"); }
        }

        private void Set_data()
        {
           
            // A new collection is assigned through the property, which raises List_ingr so bound
            // views pick up the replacement.
            List_ingr = new ObservableCollection<Ingredient>();
            SqlCommand cmd = new SqlCommand("Select I.Kod, I.Nazv, ed.Kod, ed.Nazv, I.Cena, I.Ves, I.Standart_brut, I.Del from Ingredient I left join ed on I.ed = ed.Kod where I.Nazv like @poisk and Rem=0", Util.Get_con());
            cmd.Parameters.AddWithValue("@poisk", Poisk + "%");
        
            SqlDataReader rd = cmd.ExecuteReader();
            while (rd.Read())
            {
                List_ingr.Add(new Ingredient { Kod = rd.GetInt32(0), Nazv = rd.GetString(1).Trim(), Ed = new Ed { Kod = rd.GetInt32(2), Nazv = rd.GetString(3) }, Cena =rd.GetFloat(4), Ves = rd.GetBoolean(5), Standart = rd.GetFloat(6), Del = rd.GetBoolean(7)});
              
            }
            rd.Close();
            foreach(Ingredient i in List_ingr)
            {
                // The WHERE tests Ri.Rem = 0, so an ingredient with no active variety returns no
                // rows and keeps an empty Razn.
                SqlCommand cmd1 = new SqlCommand ("Select dbo.Null_val(Ri.Kod), dbo.Null_str(Ri.Nazv) from Ingredient I left join Raznovidnosti_ingr Ri on I.Kod = Ri.Kod_ingr where Ri.Rem = 0 and I.Kod = "+i.Kod.ToString(), Util.Get_con());
                i.Razn = new ObservableCollection<Raznovidnost>();
                rd = cmd1.ExecuteReader();
                while (rd.Read())
                {
                    // Rows whose variety code comes back as 0 are skipped.
                    if (rd.GetInt32 (0) == 0)
                    {
                        continue;
                    }
                    i.Razn.Add(new Raznovidnost() { Kod = rd.GetInt32(0), Nazv = rd.GetString(1) });
                    
                }
                rd.Close();
            }
            foreach(Ingredient i in List_ingr)
            {
                // Goods for one ingredient. T.Rem = 0 in the WHERE keeps only goods that are not
                // removed.
                SqlCommand tov = new SqlCommand("Select T.Kod, T.Nazv, ed.Kod, ed.Nazv, T.Kol_ed, T.Kol_ob, T.Srok from Ingredient I left join Tovari T on I.Kod = T.Ingr right join ed on T.ed = ed.Kod where T.Rem = 0 and I.Kod = "+i.Kod.ToString() , Util.Get_con());
                i.Tov = new ObservableCollection<Tovari>();
                rd = tov.ExecuteReader();
                if (rd.HasRows)
                {
                    while (rd.Read())
                    {
                        // A row whose read throws is skipped silently and the loop goes on to the
                        // next row.
                        try
                        {
                            i.Tov.Add(new Tovari() { Kod = rd.GetInt32(0), Nazv = rd.GetString(1),  Ed = new Ed { Kod = rd.GetInt32(2), Nazv = rd.GetString(3).Trim()}, Kol_ed = rd.GetInt32(4), Kol_ob = rd.GetFloat(5), Srok = rd.GetInt32(6) });
                        }
                        catch
                        {

                        }
                    }
                }
                rd.Close();
            }
            // The unit list lets an ingredient's unit be chosen. It is assigned to list_ed, which
            // raises no change notification.
            SqlCommand cmd_ed = new SqlCommand("Select Kod, Nazv from ed", Util.Get_con());
            list_ed = new ObservableCollection<Ed>();
            rd = cmd_ed.ExecuteReader();
            while(rd.Read())
            {
                list_ed.Add(new Ed { Kod = rd.GetInt32(0), Nazv = rd.GetString(1).Trim() });
            }
            rd.Close();
        }
        public Ingredient selected;
        public Ingredient Selected
        {
            get { return selected; }
            set { selected = value; OnPropertyChanged("Selected"); }
        }
        private RelayCommand add_ingr;
        public RelayCommand Add_ingr
        {
            get
            {
                return add_ingr ??
                    (add_ingr = new RelayCommand(obj =>
                    {
                        Ingredient ingr = new Ingredient();
                        
                        // The new ingredient is inserted only into the in-memory list. Save_ingr
                        // treats an ingredient whose Kod is 0 as new and inserts it.
                        list_ingr.Insert(0, ingr);
                        Selected = ingr;
                       
                    }));
            }
        }

        public void Search()
        {
            Set_data();
        }

        /// <summary>
        /// Writes the stored values back into the same Ingredient object, including the fields of
        /// its Ed. If no row has that code, the object is left as it is.
        /// </summary>
        public void Rollback_ingr(Ingredient i)
        {
            SqlCommand cmd = new SqlCommand("Select I.Nazv, ed.Kod, ed.Nazv, I.Cena, I.Ves, I.Standart_brut, I.Del from Ingredient I left join ed on I.ed = ed.Kod where I.Kod = "+i.Kod.ToString(), Util.Get_con());
            SqlDataReader rd = cmd.ExecuteReader();
            while(rd.Read())
            {
                i.Nazv = rd.GetString(0);
                i.Ed.Kod = rd.GetInt32(1);
                i.Ed.Nazv = rd.GetString(2);
                i.Cena = rd.GetFloat(3);
                i.Ves = rd.GetBoolean(4);
                i.Standart = rd.GetFloat(5);
                i.Del = rd.GetBoolean(6);
            }
            rd.Close();
        }

        /// <summary>
        /// Returns false once the statement has run and true when any exception is thrown, so true
        /// signals failure to the caller.
        /// </summary>
        public bool Save_ingr(Ingredient i)
        {
            try
            {
                if (i.Kod == 0)
                {
                    // Del is stored as Ves OR Del, so a weighed ingredient is always saved with
                    // Del = 1. Example: Ves true and Standart 0.85 store Del 1 and Standart_brut
                    // 1.
                    SqlCommand cmd = new SqlCommand("insert into Ingredient (Nazv, ed, Cena, Ves, Del, Standart_brut) values (@nazv, " + i.Ed.Kod.ToString() + ", " + i.Cena.ToString().Replace(",", ".") + ", " + Convert.ToInt32(i.Ves).ToString() + ", " + Convert.ToInt32(i.Ves || i.Del).ToString() + ", " + Brut(i.Standart, i.Ves).ToString().Replace(",",".") +")", Util.Get_con());
                    // The name goes in as a parameter, and null becomes an empty string.
                    cmd.Parameters.AddWithValue("@nazv", i.Nazv ?? "");
                    cmd.ExecuteNonQuery();
                }
                else
                {
                    // The update follows the same rules as the insert: Del is Ves OR Del, and
                    // Standart_brut comes from Brut.
                    SqlCommand cmd = new SqlCommand("update Ingredient set Nazv=@nazv, ed = " + i.Ed.Kod.ToString() + ", Cena =" + i.Cena.ToString().Replace(",", ".") + ", Ves =" + Convert.ToInt32(i.Ves).ToString() + ", Del =" + Convert.ToInt32(i.Ves || i.Del).ToString() + ", Standart_brut = " + Brut(i.Standart, i.Ves).ToString().Replace(",", ".") + " where Kod =" + i.Kod.ToString(), Util.Get_con());
                    cmd.Parameters.AddWithValue("@nazv", i.Nazv ?? "");
                    cmd.ExecuteNonQuery();
                }
                return false;
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// Returns 1 when v is true and f unchanged otherwise. Brut(0.8f, false) gives 0.8, and
        /// Brut(0.8f, true) gives 1.
        /// </summary>
        public float Brut (float f, bool v)
        {
            if (v)
                return 1;
            else
                return f;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }

}
