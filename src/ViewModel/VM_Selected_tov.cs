/*
 * Builds a pick list of goods that are not removed (Rem = 0) and whose name starts with the search
 * text, each with its ingredient's Del flag. A second query per good then fills Raz_v with the
 * varieties of that good's ingredient. Set can be called again after Poisk changes to reload the
 * list.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using LanvoLia.Model;

namespace LanvoLia.ViewModel
{
    class VM_Selected_tov : INotifyPropertyChanged
    {
        public string Poisk { get; set; }
        public VM_Selected_tov()
        {
            Poisk = "";
            Set();
        }
        
        private ObservableCollection<PostTov> list_tov = new ObservableCollection<PostTov>();
        public ObservableCollection<PostTov> List_tov
        {
            get { return list_tov; }
            set { list_tov = value; OnPropertyChanged("List_tov"); }
        }
        public PostTov Selected {get; set;}
       
        public void Set()
        {
            // The list is cleared first, so a reload replaces the contents while keeping the same
            // bound instance.
            List_tov.Clear();
            // The inner join to Ingredient drops goods that have no ingredient.
            SqlCommand cmd = new SqlCommand("Select T.Kod, T.Nazv, I.Del from Tovari T inner join Ingredient I on T.Ingr = I.Kod where T.Rem = 0 and T.Nazv like @poisk", Util.Get_con());
            cmd.Parameters.AddWithValue("@poisk", Poisk.Trim() + "%");
            SqlDataReader rd = cmd.ExecuteReader();
            while (rd.Read())
                List_tov.Add(new PostTov() { Kod = rd.GetInt32(0), Nazv = rd.GetString(1).Trim(), Del = rd.GetBoolean(2) });
            rd.Close();
            cmd.Dispose();

            // One extra query runs per good. The right joins keep a row for the good even when its
            // ingredient has no varieties, with the variety columns passed through dbo.Null_val
            // and dbo.Null_str.
            foreach (PostTov pt in List_tov)
            {
                SqlCommand raz = new SqlCommand("Select dbo.Null_val(Ri.Kod), dbo.Null_str(Ri.Nazv) from Raznovidnosti_ingr Ri right join Ingredient I on I.Kod = Ri.Kod_ingr right join Tovari t on I.Kod = T.Ingr where T.Kod = "+pt.Kod.ToString(), Util.Get_con());
                rd = raz.ExecuteReader();
                // Raz_v gets a fresh collection on every load instead of being cleared.
                pt.Raz_v = new ObservableCollection<Raznovidnost>();
                while (rd.Read())
                    pt.Raz_v.Add(new Raznovidnost { Kod = rd.GetInt32(0), Nazv = rd.GetString(1).Trim() });
                rd.Close();
                raz.Dispose();
              

            }
        }



        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        
    }

}
