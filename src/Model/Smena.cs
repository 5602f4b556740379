/*
 * Record with open and close times, the names of who opened and closed it, a count, hour and
 * minute fields, and two float totals. Every setter stores the value as given and raises the
 * change through Notify's OnPropertyChanged.
 */
using System;

namespace LanvoLia.Model
{
    public class Smena : Notify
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
        /// <summary>
        /// Both dates hold DateTime.MinValue until assigned; nothing here checks that Dclose
        /// follows Dopen.
        /// </summary>
        DateTime dopen;

        public DateTime Dopen
        {
            get { return dopen; }
            set {
                dopen = value;
                OnPropertyChanged("Dopen");
            }
        }
        DateTime dclose;

        public DateTime Dclose
        {
            get { return dclose; }
            set {
                dclose = value;
                OnPropertyChanged("Dclose");
            }
        }

        string sotropen;

        public string SotrOpen
        {
            get { return sotropen; }
            set {
                sotropen = value;
                OnPropertyChanged("SotrOpen");
            }
        }

        string sotrclose;

        public string SotrClose
        {
            get { return sotrclose; }
            set {
                sotrclose = value;
                OnPropertyChanged("SotrClose");
            }
        }
        int kolzak;

        public int KolZak
        {
            get { return kolzak; }
            set {
                kolzak = value;
                OnPropertyChanged("KolZak");
            }
        }
        /// <summary>
        /// Hour and Minute are stored separately; this class does not derive them from Dopen or
        /// Dclose.
        /// </summary>
        int hour;

        public int Hour
        {
            get { return hour; }
            set {
                hour = value;
                OnPropertyChanged("Hour");
            }
        }
        int minute;

        public int Minute
        {
            get { return minute; }
            set {
                minute = value;
                OnPropertyChanged("Minute");
            }
        }

        /// <summary>
        /// Vir and Srcheck are only stored. No sum or average is computed here, so whoever loads
        /// the record must fill them.
        /// </summary>
        float vir;

        public float Vir
        {
            get { return vir; }
            set {
                vir = value;
                OnPropertyChanged("Vir");
            }
        }
        float srcheck;

        public float Srcheck
        {
            get { return srcheck; }
            set {
                srcheck = value;
                OnPropertyChanged("Srcheck");
            }
        }
    }
}
