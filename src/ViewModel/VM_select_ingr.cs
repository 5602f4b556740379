/*
 * Builds a pick list of ingredients that are not removed and whose name starts with the search
 * text. Each ingredient gets its active varieties, or a single placeholder "Нет" with code 0 when
 * it has none. Ingr holds the chosen ingredient. Search reloads the list in place.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using LanvoLia.Model;

namespace LanvoLia.ViewModel
{
    public class VM_select_ingr : INotifyPropertyChanged
    {
        private Ingredient ingr;
        /// <summary>
        /// The private field is List_ingr and the public property is list_ingr.
        /// </summary>
        private ObservableCollection<Ingredient> List_ingr = new ObservableCollection<Ingredient>();
        public ObservableCollection<Ingredient> list_ingr
        {
            get { return List_ingr; }
            set
            {
                List_ingr = value;
                OnPropertyChanged("list_ingr");
            }
        }
        public Ingredient Ingr
        {
            get { return ingr; }
            set
            {
                ingr = value;
                OnPropertyChanged("Ingr");
            }
        }
        public string Poisk { get; set; }
        public VM_select_ingr()
        {
            Poisk = "";
            Set_li();
        }
        private void Set_li()
        {
            // The list is cleared in place so the bound collection instance stays the same.
            list_ingr.Clear();
            SqlCommand cmd = new SqlCommand("Select I.Kod, I.Nazv, ed.Kod, ed.Nazv, I.Cena, I.Ves, I.Standart_brut, I.Del from Ingredient I left join ed on I.ed = ed.Kod where I.Nazv like @poisk and Rem=0", Util.Get_con());
            cmd.Parameters.AddWithValue("@poisk", Poisk.Trim() + "%");
            SqlDataReader rd = cmd.ExecuteReader();
            while (rd.Read())
            {
                list_ingr.Add(new Ingredient { Kod = rd.GetInt32(0), Nazv = rd.GetString(1).Trim(), Ed = new Ed { Kod = rd.GetInt32(2), Nazv = rd.GetString(3) }, Cena = rd.GetFloat(4), Ves = rd.GetBoolean(5), Standart = rd.GetFloat(6), Del = rd.GetBoolean(7) });

            }
            rd.Close();
            foreach (Ingredient i in list_ingr)
            {
                // Ri.Rem = 0 sits in the WHERE, so an ingredient without active varieties returns
                // no rows and falls into the placeholder branch.
                SqlCommand cmd1 = new SqlCommand("Select dbo.Null_val(Ri.Kod), dbo.Null_str(Ri.Nazv) from Ingredient I left join Raznovidnosti_ingr Ri on I.Kod = Ri.Kod_ingr where Ri.Rem = 0 and I.Kod = " + i.Kod.ToString(), Util.Get_con());
                i.Razn = new ObservableCollection<Raznovidnost>();
                rd = cmd1.ExecuteReader();
                // An ingredient with two active varieties gets those two. One with none gets only
                // the Kod 0 entry, and a Kod 0 variety is what Save in VM_Postavki writes as NULL.
                if (rd.HasRows)
                {
                    while (rd.Read())
                        i.Razn.Add(new Raznovidnost { Kod = rd.GetInt32(0), Nazv = rd.GetString(1) });
                }
                else
                    i.Razn.Add(new Raznovidnost { Kod = 0, Nazv = "Нет" });
                
                rd.Close();
            }
        }
        public void Search()
        {
            Set_li();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
