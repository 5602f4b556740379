/*
 * Ties an Ingredient to its Bludo with a gross and a net amount, and each Net change makes the
 * Bludo announce fresh totals.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace LanvoLia.Model
{
    public class Sostav_bludo : INotifyPropertyChanged
    {
        #region private
        Ingredient ingr;
        float brut;
        float net;
        #endregion
        public Bludo Bludo { get; set; }
        public Ingredient Ingr
        {
            get
            {
                return ingr;
            }

            set
            {
                ingr = value;
                OnPropertyChanged("Ingr");
            }
        }
        public float Brut
        {
            get
            {
                return brut;
            }

            set
            {
                // Reads Ingr.Del, so Ingr must be set first or this throws. With Del false the
                // amount is truncated, so 2.6 becomes 2.
                brut = Ingr.Del ? value : (int)value;
                OnPropertyChanged("Brut");
            }
        }
        public float Net
        {
            get
            {
                return net;
            }

            set
            {
                // Net is capped at Brut, so Brut must be set first: Brut 3 with Net 5 stores 3,
                // while Net set before Brut caps at 0.
                net = value > Brut ? Brut : value;
                // Assigning both setters makes the Bludo announce new Sum_n and Sum_c. A null
                // Bludo or Sostav throws, and the empty catch still lets Net be announced.
                try
                {
                    Bludo.Sum_n = 1; Bludo.Sum_c = 1;
                }
                catch
                {

                }
                OnPropertyChanged("Net");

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
}
