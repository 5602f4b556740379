/*
 * Record tying a PostTov item to a Prichina, a date, a Sotrudnik, a comment and a quantity, with
 * Prichina itself a plain code and name pair. VM_spis fills these records from the database and
 * inserts new ones, reading Tovar.Kod, Prich.Kod, Sotr.Kod and Tovar.Razn.Kod. Every reference
 * field starts with a new instance, so those reads meet null only if a setter stored one.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LanvoLia.Model
{
    public class Spisanie : INotifyPropertyChanged
    {
        /// <summary>
        /// Created up front because the Kol setter reads tovar.Del.
        /// </summary>
        PostTov tovar = new PostTov();
        Prichina prich = new Prichina();
        /// <summary>
        /// Holds DateTime.MinValue until assigned.
        /// </summary>
        DateTime data = new DateTime();
        Sotrudnik sotr = new Sotrudnik();
        int kod;
        string comment;
        float kol;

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
        public PostTov Tovar
        {
            get
            {
                return tovar;
            }

            set
            {
                tovar = value;
                OnPropertyChanged("Tovar");
            }
        }
        public Prichina Prich
        {
            get
            {
                return prich;
            }

            set
            {
                prich = value;
                OnPropertyChanged("Prich");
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
        public string Comment

        {
            get
            {
                return comment;
            }

            set
            {
                comment = value;
                OnPropertyChanged("Comment");
            }
        }
        public float Kol
        {
            get
            {
                return kol;
            }

            set
            {
                // Truncation follows the Del of the Tovar held at that moment, so Tovar must be
                // assigned before Kol; VM_spis.Set assigns Kol last in its initializer. Example:
                // with Del false, 1.8 stores 1; with Del true it stays 1.8. Replacing Tovar later
                // does not recheck a Kol already stored.
                kol = tovar.Del ? value : (int)value;
                OnPropertyChanged("Kol");
            }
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
    /// Code and name pair that VM_spis loads as choices and saves by Kod.
    /// </summary>
    public class Prichina : INotifyPropertyChanged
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
