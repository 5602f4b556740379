/*
 * Holds a code and name pair that raises PropertyChanged with the property's name on every
 * assignment, so a bound view can refresh. The setters raise the event even when the new value
 * equals the old one.
 */
using System.ComponentModel;

namespace LanvoLia.Model
{
    public class Group : INotifyPropertyChanged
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
}
