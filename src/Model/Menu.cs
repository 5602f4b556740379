/*
 * Bindable records, each raising PropertyChanged from its setters. Bludo recomputes its net total
 * and cost on every read, working from its Sostav lines and each line's Ingredient Del, Standart
 * and Cena. Its Sum_n and Sum_c setters only announce a change, and Sostav_bludo triggers them.
 * PostTov extends Tovari with Kol and Cena, and after each change it assigns its parent Postavka's
 * Summ so the parent announces its freshly summed total; the post field must therefore be set
 * before Kol or Cena. Sotrudnik stores its values without notifying.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace LanvoLia.Model
{
    /// <summary>
    /// Code, name, Ed, a multiplier Cen and Sostav lines; the two totals are never stored, only
    /// recomputed from Sostav when read.
    /// </summary>
    public class Bludo : INotifyPropertyChanged
    {
        int kod;

        public int Kod
        {
            get { return kod; }
            set { kod = value;
                OnPropertyChanged("Kod");
            }
        }

        string nazv;

        public string Nazv
        {
            get { return nazv; }
            set { nazv = value;
                OnPropertyChanged("Nazv");
            }
        }
        /// <summary>
        /// Has no default instance. Sum_netto and Sum_cen enumerate Sostav, so it must be assigned
        /// before either total is read, and replacing it raises no PropertyChanged.
        /// </summary>
        ObservableCollection<Sostav_bludo> sostav;

        public ObservableCollection<Sostav_bludo> Sostav
        {
            get { return sostav; }
            set { sostav = value;
            }
        }

        /// <summary>
        /// Adds each line's Net: when the ingredient's Del is true, Net counts as is; otherwise it
        /// is multiplied by Standart. The sum is then rounded to three decimals with ties to even.
        /// Example: a Del line with Net 0.2 and a line with Net 3 and Standart 0.15 give 0.2 + 0.45
        /// = 0.65. An empty Sostav yields 0, while a null Sostav or a line with a null Ingr throws.
        /// </summary>
        float Sum_netto()
        {
            float n = 0;
            foreach (var s in Sostav)
            {
                if (s.Ingr.Del) n += s.Net; else n += s.Net * s.Ingr.Standart;
            }
            return Convert.ToSingle(Math.Round(n, 3, MidpointRounding.ToEven));
        }

        /// <summary>
        /// Sums Cena times Brut over the lines, rounds that to a whole number with ties to even,
        /// and only then multiplies by Cen, so the result itself may carry fractions. Example: Cena
        /// 12.5 and Brut 3 give 37.5, which rounds to 38, and Cen 1.5 makes 57.
        /// </summary>
        float Sum_cen()
        {
            float n = 0;
            foreach(var s in Sostav)
            {
                n += s.Ingr.Cena * s.Brut;
            }
            return (float)(Math.Round(n,0))*Cen;
        }

        /// <summary>
        /// The getter recomputes on every read. The setter ignores the assigned value, runs Sum_cen
        /// without keeping its result, and raises Sum_c so bindings fetch the new total; Cen and
        /// Sostav_bludo.Net assign 1 here only for that effect.
        /// </summary>
        public float Sum_c
        {
            get
            {
                return Sum_cen();
            }
            set
            {
                Sum_cen();
                OnPropertyChanged("Sum_c");
            }
        }
        /// <summary>
        /// Starts at 1, so a Bludo whose Cen is never set costs exactly its rounded ingredient
        /// total.
        /// </summary>
        float cen = 1;

        public float Cen
        {
            get { return cen; }
            set {
                // Values under 1 are raised to 1: 0.5 stores 1 and 2.5 stores 2.5. NaN fails the
                // comparison and is stored unchanged.
                cen = value < 1 ? 1 : value;
                // Refreshing Sum_c walks Sostav, which throws while Sostav is still null, for
                // example when Cen is set in an object initializer before Sostav. The empty catch
                // keeps the new Cen stored and still lets Cen be announced.
                try
                {
                    Sum_c = 1;
                }
                catch
                {

                }
                OnPropertyChanged("Cen");
            }
        }

        Ed ed;

        public Ed Ed
        {
            get { return ed; }
            set {
                ed = value;
                OnPropertyChanged("Ed");
            }
        }
        /// <summary>
        /// Follows the same pattern as Sum_c for the net total but has no try, so setting it while
        /// Sostav is null throws to the caller; Sostav_bludo.Net wraps its call in a try.
        /// </summary>
        public float Sum_n
        {
            get { return Sum_netto(); }
            set
            {
                Sum_netto();
                OnPropertyChanged("Sum_n");
            }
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

    /// <summary>
    /// Code and name pair; Status derives from it unchanged, and Bludo, Ingredient and Tovari each
    /// hold one.
    /// </summary>
    public class Ed : INotifyPropertyChanged
    {
        int kod;

        public int Kod
        {
            get { return kod; }
            set {
                kod = value;
                OnPropertyChanged("Kod");
            }
        }

        string nazv;

        public string Nazv
        {
            get { return nazv; }
            set {
                nazv = value;
                OnPropertyChanged("Nazv");
            }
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

    /// <summary>
    /// Its Del, Standart and Cena drive the totals in Bludo and the truncation in
    /// Sostav_bludo.Brut.
    /// </summary>
    public class Ingredient : INotifyPropertyChanged
    {
        
        int kod;
        string nazv;
        Ed ed;
        /// <summary>
        /// Both collections are created empty so callers can Add at once, although the Razn and Tov
        /// setters can still replace them, even with null.
        /// </summary>
        ObservableCollection<Raznovidnost> razn = new ObservableCollection<Raznovidnost>();
        ObservableCollection<Tovari> tov = new ObservableCollection<Tovari>();
        /// <summary>
        /// When false, Sostav_bludo.Brut is truncated to a whole number and Bludo multiplies Net by
        /// Standart. When true, fractions are kept and Net is summed as is.
        /// </summary>
        bool del;
        bool ves;
        /// <summary>
        /// Factor applied to Net in Bludo.Sum_netto, only for ingredients whose Del is false.
        /// </summary>
        float standart;
        float cena;
        Raznovidnost raznone;

        public Raznovidnost Raznone
        {
            get { return raznone; }
            set { raznone = value;
                OnPropertyChanged("Raznone");
            }
        }

        public int Kod
        {
            get
            {
                return kod;
            }

            set
            {
                kod = value;
                OnPropertyChanged("Kod");
            }
        }
        
        public string Nazv
        {
            get
            {
                return nazv;
            }

            set
            {
                nazv = value;
                OnPropertyChanged("Nazv");
            }
        }

        public Ed Ed
        {
            get
            {
                return ed;
            }

            set
            {
                ed = value;
                OnPropertyChanged("Ed");
            }
        }
        
        public ObservableCollection<Raznovidnost> Razn
        {
            get
            {
                return razn;
            }

            set
            {
                razn = value;
                OnPropertyChanged("Razn");
            }
        }

        public ObservableCollection<Tovari> Tov
        {
            get
            {
                return tov;
            }

            set
            {
                tov = value;
                OnPropertyChanged("Tov");
            }
        }
        public bool Del
        {
            get
            {
                return del;
            }

            set
            {
                del = value;
                OnPropertyChanged("Del");
            }
        }
        public bool Ves
        {
            get
            {
                return ves;
            }

            set
            {
                ves = value;
                OnPropertyChanged("Ves");
            }
        }

        public float Standart
        {
            get
            {
                return standart;
            }

            set
            {
                standart = value;
                OnPropertyChanged("Standart");
            }
        }
        public float Cena
        {
            get
            {
                return cena;
            }

            set
            {
                cena = value;
                OnPropertyChanged("Cena");
            }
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

    /// <summary>
    /// Summ is summed from the PostTov lines. Every reference field starts with a new instance, and
    /// data starts at DateTime.MinValue.
    /// </summary>
    public class Postavka : INotifyPropertyChanged
    {
        int kod = 0;
        DateTime data = new DateTime();
        ObservableCollection<PostTov> posts = new ObservableCollection<PostTov>();
        Sotrudnik sotr = new Sotrudnik();
        Postavshik post = new Postavshik();

        public int Kod
        {
            get
            {
                return kod;
            }

            set
            {
                kod = value;
                OnPropertyChanged("Kod");
            }
        }
        public DateTime Data
        {
            get
            {
                return data;
            }

            set
            {
                data = value;
                OnPropertyChanged("Data");
            }
        }
        public ObservableCollection<PostTov> Posts
        {
            get
            {
                return posts;
            }

            set
            {
                posts = value;
                OnPropertyChanged("Posts");
            }
        }
        public Sotrudnik Sotr
        {
            get
            {
                return sotr;
            }

            set
            {
                sotr = value;
                OnPropertyChanged("Sotr");
            }
        }
        public Postavshik Post
        {
            get
            {
                return post;
            }

            set
            {
                post = value;
                OnPropertyChanged("Post");
            }
        }
        /// <summary>
        /// The getter returns a fresh Sump each time. The setter ignores its value and only raises
        /// Summ; PostTov triggers it by assigning 0 whenever a line's Kol or Cena changes.
        /// </summary>
        public float Summ
        {
            get
            {
                return Sump();
            }

            set
            {
                OnPropertyChanged("Summ");
            }
        }
        /// <summary>
        /// A null or empty Posts gives 0. Otherwise it adds each line's Sum, already rounded to two
        /// decimals, and rounds the float sum to two decimals again. Example: lines of 10.25 and
        /// 4.5 give 14.75.
        /// </summary>
        float Sump()
        {
            float sum = 0;
            if (Posts != null && Posts.Count>0)
                foreach(var p in Posts)
                {
                    sum += p.Sum;
                }
            return (float)Math.Round(sum,2);
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        #endregion
    }

    /// <summary>
    /// Tovari plus Kol, Cena, Razn and a back reference to its Postavka. It has no event of its own
    /// and raises notifications through the inherited Tovari.OnPropertyChanged.
    /// </summary>
    public class PostTov : Tovari, INotifyPropertyChanged
    {
        float kol = 0;
        /// <summary>
        /// Starts non-null, so VM_spis.Save can read Tovar.Razn.Kod without a check.
        /// </summary>
        Raznovidnost razn = new Raznovidnost();
        float cena = 0;
        bool del = false;
        /// <summary>
        /// Null until assigned. The Kol and Cena setters dereference it after storing and
        /// notifying, so on a line without a parent they throw after the new value is already in
        /// place.
        /// </summary>
        public Postavka post;

        public ObservableCollection<Raznovidnost> Raz_v { get; set; }
        public float Kol
        {
            get
            {
                return kol;
            }

            set
            {
                // With Del false the value is truncated toward zero (2.7 becomes 2, -1.5 becomes
                // -1); with Del true it is kept. Del must be set before Kol, since an initializer
                // that sets Kol first truncates by the default false.
                kol = Del ? value : (int)value;
                // Sum depends on Kol, so it is announced too, and assigning the parent's Summ
                // makes the Postavka announce its new total.
                OnPropertyChanged("Kol"); OnPropertyChanged("Sum"); post.Summ = 0;
            }
        }
        public Raznovidnost Razn
        {
            get
            {
                return razn;
            }

            set
            {
                razn = value;
                OnPropertyChanged("Razn");
            }
        }        
        public float Cena
        {
            get
            {
                return cena;
            }

            set
            {
                cena = value;
                OnPropertyChanged("Cena"); OnPropertyChanged("Sum"); post.Summ = 0;
            }
        }

        public bool Del
        {
            get
            {
                return del;
            }

            set
            {
                del = value;
                OnPropertyChanged("Del");
            }
        }
        /// <summary>
        /// Recomputed on each read; the setter ignores the value and only raises Sum.
        /// </summary>
        public float Sum
        {
            get { return Sumt(); }
            set
            {

                OnPropertyChanged("Sum");
            }
        }

        /// <summary>
        /// Kol times Cena, rounded to two decimals with ties to even. Example: Kol 4 and Cena 2.125
        /// give 8.5.
        /// </summary>
        float Sumt()
        {
            return (float)Math.Round(Kol*Cena, 2);
        }
    }

    /// <summary>
    /// A code and six strings, stored exactly as given with no format checks.
    /// </summary>
    public class Postavshik : INotifyPropertyChanged
    {
        int kod = 0;
        string naim;
        string address;
        string bik;
        string inn;
        string manager;
        string tel;

        public int Kod
        {
            get
            {
                return kod;
            }

            set
            {
                kod = value;
                OnPropertyChanged("Kod");
            }
        }
        public string Naim
        {
            get
            {
                return naim;
            }

            set
            {
                naim = value;
                OnPropertyChanged("Naim");
            }
        }
        public string Address
        {
            get
            {
                return address;
            }

            set
            {
                address = value;
                OnPropertyChanged("Address");
            }
        }
        public string Bik
        {
            get
            {
                return bik;
            }

            set
            {
                bik = value;
                OnPropertyChanged("Bik");
            }
        }
        public string Inn
        {
            get
            {
                return inn;
            }

            set
            {
                inn = value;
                OnPropertyChanged("Inn");
            }
        }
        public string Manager
        {
            get
            {
                return manager;
            }

            set
            {
                manager = value;
                OnPropertyChanged("Manager");
            }
        }
        public string Tel
        {
            get
            {
                return tel;
            }

            set
            {
                tel = value;
                OnPropertyChanged("Tel");
            }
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

    /// <summary>
    /// Code and name pair held in Ingredient.Razn and PostTov.Razn; VM_spis.Save writes a Kod of 0
    /// as NULL.
    /// </summary>
    public class Raznovidnost : INotifyPropertyChanged
    {
        int kod;
        string nazv;

        public int Kod
        {
            get { return kod; }
            set {
                kod = value;
                OnPropertyChanged("Kod");
            }
        }

        public string Nazv
        {
            get { return nazv; }
            set {
                nazv = value;
                OnPropertyChanged("Nazv");
            }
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

    /// <summary>
    /// Unlike the other records here, its Kod and Fio setters raise no PropertyChanged, so a bound
    /// view only sees the values present whenever it reads them.
    /// </summary>
    public class Sotrudnik : INotifyPropertyChanged
    {
        int kod;

        public int Kod
        {
            get { return kod; }
            set { kod = value; }
        }

        string fio;

        public string Fio
        {
            get { return fio; }
            set { fio = value; }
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

    /// <summary>
    /// Base of PostTov. Kol_ob is a float while Kol_ed and Srok are ints, and no setter checks its
    /// value.
    /// </summary>
    public class Tovari : INotifyPropertyChanged
    {
        int kod;
        string nazv;
        Ed ed;
        float kol_ob;
        int kol_ed;
        int srok;

        public int Kod
        {
            get
            {
                return kod;
            }

            set
            {
                kod = value;
                OnPropertyChanged("Kod");
            }
        }
        public string Nazv
        {
            get
            {
                return nazv;
            }

            set
            {
                nazv = value;
                OnPropertyChanged("Nazv");
            }
        }
        public Ed Ed
        {
            get
            {
                return ed;
            }

            set
            {
                ed = value;
                OnPropertyChanged("Ed");
            }
        }
        public int Kol_ed
        {
            get
            {
                return kol_ed;
            }

            set
            {
                kol_ed = value;
                OnPropertyChanged("Kol_ed");
            }
        }
        public int Srok
        {
            get
            {
                return srok;
            }

            set
            {
                srok = value;
                OnPropertyChanged("Srok");
            }
        }
        public float Kol_ob
        {
            get
            {
                return kol_ob;
            }

            set
            {
                kol_ob = value;
                OnPropertyChanged("Kol_ob");
            }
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
