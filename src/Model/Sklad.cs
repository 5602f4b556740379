/*
 * Row pairing an Ingr name, a Razn name, a float Ost and an Ed name, each stored as given and
 * announced with PropertyChanged. Nothing here computes or clamps Ost, so negative values pass
 * through. The class has internal access, so only its own assembly can create it.
 */
using System.ComponentModel;

namespace LanvoLia.Model
{
    class Sklad : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        string ingr;

        public string Ingr
        {
            get { return ingr; }
            set { ingr = value;
                OnPropertyChanged("Ingr");
            }
        }
        string razn;
        public string Razn
        {
            get { return razn; }
            set { razn = value;
                OnPropertyChanged("Razn");
            }
        }
        float ost;

        public float Ost
        {
            get { return ost; }
            set { ost = value;
                OnPropertyChanged("Ost");
            }
        }
        /// <summary>
        /// Here Ed is a plain string, unlike the Ed object held by Ingredient and Tovari.
        /// </summary>
        string ed;

        public string Ed
        {
            get { return ed; }
            set { ed = value;
                OnPropertyChanged("Ed");
            }
        }


        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(
            [System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
