/*
 * Bludo_z holds a Nazv, Kol and Sum row that Selected fills from the _Zakaz table, raising changes
 * through Notify. Status inherits Ed unchanged, so it carries Ed's Kod, Nazv and notifications.
 */
namespace LanvoLia.Model
{
    public class Bludo_z : Notify
    {
        string nazv;

        public string Nazv
        {
            get { return nazv; }
            set {
                nazv = value;
                OnPropertyChanged("Nazv");
            }
        }

        int kol;

        public int Kol
        {
            get { return kol; }
            set {
                kol = value;
                OnPropertyChanged("Kol");
            }
        }

        float sum;

        public float Sum
        {
            get { return sum; }
            set {
                sum = value;
                OnPropertyChanged("Sum");
            }
        }
    }

    public class Status : Ed
    {

    }
}
