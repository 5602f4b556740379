/*
 * Reads every shift from _Smena into List_smen once, at construction, ordered by highest shift
 * code first. There is no filter and no reload method. OnPropertyChanged comes from the Notify
 * base class.
 */
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using LanvoLia.Model;

namespace LanvoLia.ViewModel
{
    public class VM_Smena : Notify
    {
        public VM_Smena()
        {
            Set_list();
        }
        private ObservableCollection<Smena> list_smen = new ObservableCollection<Smena>();
        public ObservableCollection<Smena> List_smen { get { return list_smen; }
            set { list_smen = value;  OnPropertyChanged("List_smen"); } }

        private void Set_list()
        {
            // Viruchka and SrCh are converted to float(23), which SQL Server stores as a 4-byte
            // real, so GetFloat can read them.
            SqlCommand cmd = new SqlCommand("select KodSmeni, SotrOpen, DataOpen, SotrClose, DataClose, HourSmena, MinuteSmena, KolZak, Convert(float(23), Viruchka) as Viruchka, Convert(float(23),SrCh) as SrCh from _Smena order by KodSmeni desc", Util.Get_con());
            SqlDataReader rd = cmd.ExecuteReader();
            while (rd.Read() == true)
            {
                // Both the opening and closing worker and date are read as non-null values, so
                // each row needs all of them filled.
                List_smen.Add(new Smena { Kod = rd.GetInt32(0), SotrOpen = rd.GetString(1).Trim(), Dopen = rd.GetDateTime(2), SotrClose = rd.GetString(3).Trim(), Dclose = rd.GetDateTime(4),
                                Hour = rd.GetInt32(5), Minute = rd.GetInt32(6), KolZak = rd.GetInt32(7), Vir= rd.GetFloat(8), Srcheck = rd.GetFloat(9)});
            }
            rd.Close();
            cmd.Dispose();
        }
    }
}
