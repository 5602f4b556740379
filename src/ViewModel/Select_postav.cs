/*
 * View model for suppliers in the Postavshiki table, working through the shared connection from
 * Util.Get_con(). Set fills List_post with the code and name of rows whose Rem is 0 and whose name
 * starts with Poisk; SetSelect loads the detail columns into Selected. Save either inserts Created
 * (check true) and reads back its new key, or updates Selected's row. Delete removes Selected's
 * row and drops it from the list. Save and Delete return false on success and true when any
 * exception was thrown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using LanvoLia.Model;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Data.SqlClient;

namespace LanvoLia.ViewModel
{
    public class Select_postav:INotifyPropertyChanged
    {
        
        /// <summary>
        /// Selected is the supplier picked from the list and edited in place; Created is a separate
        /// object used only by the insert branch of Save.
        /// </summary>
        private Postavshik selected, created;
        /// <summary>
        /// Chooses Save's branch: true inserts Created, false updates Selected.
        /// </summary>
        public bool check = false;
        private ObservableCollection<Postavshik> list_post = new ObservableCollection<Postavshik>();
        public string Poisk { get; set; }
        public Select_postav()
        {
           
            // Poisk must be non-null before Set runs, because Set trims it.
            Poisk = "";
            Set();
        }
        public ObservableCollection<Postavshik> List_post
        {
            get { return list_post; }
            set
            {
                list_post = value;
                OnPropertyChanged();
            }
        }
        public Postavshik Selected
        {
            get { return selected; }
            set
            {
                selected = value;
                OnPropertyChanged();
            }
        }
        public Postavshik Created
        {
            get { return created; }
            set
            {
                created = value;
                OnPropertyChanged();
            }
        }
        public void Set()
        {
             
            // The pattern appends % to the trimmed search text. For example, "Ab" matches names
            // starting with Ab, and an empty Poisk matches every non-null name with Rem = 0.
            SqlCommand sql = new SqlCommand("Select Kod, Naim from Postavshiki where Rem = 0 and Naim like @poisk + N'%'",Util.Get_con());
            sql.Parameters.AddWithValue("@poisk", Poisk.Trim());
            SqlDataReader sqlData = sql.ExecuteReader();
            // The collection is cleared in place rather than replaced, so the bound list stays the
            // same object and List_post's setter does not fire.
            List_post.Clear();
            while(sqlData.Read())
            {
                
                List_post.Add(new Postavshik { Kod = sqlData.GetInt32(0), Naim = sqlData.GetString(1).Trim() });
            }
            sqlData.Close();
            sql.Dispose();
        }
        public void SetSelect() {
            // Requires Selected to be non-null, since its Kod goes into the query text. GetString
            // throws if any of these five columns is NULL.
            SqlCommand sql = new SqlCommand("Select Bik, Inn, Address, Manager, Tel from Postavshiki where Rem=0 and kod ="+Selected.Kod.ToString(),Util.Get_con());
            SqlDataReader sqlData = sql.ExecuteReader();
            // If no row matches, Selected keeps its old detail values.
            while(sqlData.Read())
            {
                Selected.Bik = sqlData.GetString(0).Trim();
                Selected.Inn = sqlData.GetString(1).Trim();
                Selected.Address = sqlData.GetString(2).Trim();
                Selected.Manager = sqlData.GetString(3).Trim();
                Selected.Tel = sqlData.GetString(4).Trim();
            }
            sqlData.Close();
            sql.Dispose();
        }
        public bool Save()
        {
            try
            {
                if (check)
                {
                    SqlCommand sql = new SqlCommand("insert into Postavshiki (Naim, Inn, Bik, Address, Tel, Manager, Rem) values (@naim, @inn, @bik, @address, @tel, @manager, 0)", Util.Get_con());
                    // Null fields are sent as empty strings, because a null AddWithValue value
                    // leaves the parameter without a value and the command fails.
                    sql.Parameters.AddWithValue("@naim", Created.Naim ?? "");
                    sql.Parameters.AddWithValue("@inn", Created.Inn ?? "");
                    sql.Parameters.AddWithValue("@bik", Created.Bik ?? "");
                    sql.Parameters.AddWithValue("@address", Created.Address ?? "");
                    sql.Parameters.AddWithValue("@tel", Created.Tel ?? "");
                    sql.Parameters.AddWithValue("@manager", Created.Manager ?? "");
                    sql.ExecuteNonQuery();
                    // @@IDENTITY is read on the same connection right after the insert to get the
                    // new Kod. It returns the session's last identity value from any table.
                    SqlCommand sql1 = new SqlCommand("Select convert(int, @@IDENTITY)", Util.Get_con());
                    Created.Kod = (Int32)sql1.ExecuteScalar();
                    sql.Dispose();
                    sql1.Dispose();
                }
                else
                {
                    // The update also sets Rem back to 0, so saving a supplier always leaves it
                    // marked as not removed.
                    SqlCommand sql = new SqlCommand("update Postavshiki set Rem=0, Naim = @naim, Inn = @inn, Bik = @bik, Address = @address, Tel = @tel, Manager = @manager where Kod = " + Selected.Kod.ToString(), Util.Get_con());
                    sql.Parameters.AddWithValue("@naim", Selected.Naim ?? "");
                    sql.Parameters.AddWithValue("@inn", Selected.Inn ?? "");
                    sql.Parameters.AddWithValue("@bik", Selected.Bik ?? "");
                    sql.Parameters.AddWithValue("@address", Selected.Address ?? "");
                    sql.Parameters.AddWithValue("@tel", Selected.Tel ?? "");
                    sql.Parameters.AddWithValue("@manager", Selected.Manager ?? "");
                    sql.ExecuteNonQuery();
                    sql.Dispose();
                }
                // false signals success here; the catch returns true, so callers must treat true
                // as an error.
                return false;
            }
            catch
            {
                return true;
            }
        }
        public bool Delete()
        {
            try {
                SqlCommand sql = new SqlCommand("Delete from Postavshiki where kod = " + Selected.Kod.ToString(), Util.Get_con());
                sql.ExecuteNonQuery();
                sql.Dispose();
                // The item leaves the list only after the delete succeeded; a failing delete jumps
                // to the catch and leaves the list unchanged.
                List_post.Remove(this.Selected);
                return false;
            }
            catch
            {
                return true;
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
