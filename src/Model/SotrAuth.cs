/*
 * Holds the logged-in employee's Kod, Priv, Fio and permission flags. Util.Set_auth builds it from
 * one query row and stores it in Util.SotrAuth, whose setter notifies static bindings.
 */
using System.ComponentModel; 
using System.Runtime.CompilerServices; 
using System.Windows; 
using System.Windows.Controls;  
using System.Data.SqlClient;

class SotrAuth : INotifyPropertyChanged
{

    int kod;
    string priv;
    string fio;
    SotrPrava prava;

    public int Kod
    {
        get { return kod; }
        set
        {
            kod = value;
            OnPropertyChanged();
        }
    }
    public string Priv
    {
        get { return priv; }
        set
        {
            priv = value;
            OnPropertyChanged();
        }
    }
    public string Fio
    {
        get { return fio; }
        set
        {
            fio = value;
            OnPropertyChanged();
        }
    }
    /// <summary>
    /// Assigning a new SotrPrava raises PropertyChanged, but changing a flag inside the existing
    /// object does not.
    /// </summary>
    public SotrPrava Prava
    {
        get { return prava;}
        set
        {
            prava = value;
            OnPropertyChanged();
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    // Create the OnPropertyChanged method to raise the event
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}

/// <summary>
/// Plain flags with no change notification. Each one is copied from a Prava column, for example
/// Red_zak from Redaktirovanie_zakaza and Lanvolia from LanvoLia.
/// </summary>
class SotrPrava 
{
    public bool Lanvolia { get; set; }
    public bool Bludo { get; set; }
    public bool Ingredient { get; set; }
    public bool Red_zak { get; set; }
    public bool Postavka { get; set; }
    public bool Spisanie { get; set; }
}
