/*
 * Lists Sklad rows with a nonzero balance whose Ingr value starts with the search text, filling
 * List in place. Set can be called again after Poisk changes.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using LanvoLia.Model;

namespace LanvoLia.ViewModel
{
    class VM_sklad : INotifyPropertyChanged
    {
        public VM_sklad()
        {
            Poisk = "";
            Set();
        }
        public string Poisk { get; set; }
        private ObservableCollection <Sklad> list = new ObservableCollection<Sklad>();
        public ObservableCollection<Sklad> List { get { return list; } set { list = value; OnPropertyChanged("List"); } }

        public void Set()
        {
            // Ingr is text here, matched with LIKE and read with GetString. The balance is
            // converted to float(23) so GetFloat can read it, and Nazv is shown as the unit.
            SqlCommand cmd = new SqlCommand("Select Ingr, Razn, Convert(float(23), Ostatok), Nazv from Sklad where Ostatok <> 0 and Ingr like @poisk", Util.Get_con());
            cmd.Parameters.AddWithValue("@poisk", Poisk.Trim() + "%");
            SqlDataReader rd = cmd.ExecuteReader();
            // The list is cleared only after the query has run, and it keeps the same collection
            // instance for bindings.
            List.Clear();
            while(rd.Read())
            {
                List.Add(new Sklad { Ingr = rd.GetString(0), Razn = rd.GetString(1), Ost = rd.GetFloat(2), Ed = rd.GetString(3) });
            }
            rd.Close();
            cmd.Dispose();
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([CallerMemberName]string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
