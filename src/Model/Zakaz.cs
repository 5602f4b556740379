/*
 * Header with a code, date, Sotr string, Status and Itog, each setter raising its change through
 * Notify's OnPropertyChanged. VM_Smennaya fills all but Itog from the Zakaz table. Selected's
 * constructor resets Itog to 0 and adds up the line amounts.
 */
using System;

namespace LanvoLia.Model
{
    public class Zakaz : Notify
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
        DateTime date;

        public DateTime Date
        {
            get { return date; }
            set {
                date = value;
                OnPropertyChanged("Date");
            }
        }
        string sotr;

        public string Sotr
        {
            get { return sotr; }
            set {
                sotr = value;
                OnPropertyChanged("Sotr");
            }
        }

        Status status;

        public Status Status
        {
            get { return status; }
            set { status = value;
                OnPropertyChanged("Status");
            }
        }

        float itog;

        public float Itog
        {
            get { return itog; }
            set { itog = value;
                OnPropertyChanged("Itog");
            }
        }
    }
}
