/*
 * Holds one snapshot of shift figures, which Util.SetDataSmena fills from a single query row.
 * Every setter raises PropertyChanged, so bound views refresh when a value is assigned.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

class DataSmena : INotifyPropertyChanged
{
    int kod;
    DateTime open;
    /// <summary>
    /// Whole hours from the open time to the query time, taken from DATEDIFF(hh, ...) in
    /// Util.SetDataSmena.
    /// </summary>
    int hour;
    string status;
    int kolzak;
    /// <summary>
    /// Single precision, because Util reads it with GetFloat from a float(23) value, which SQL
    /// Server stores as real.
    /// </summary>
    float viruchka;

    public int Kod
    {
        get { return kod; }
        set
        {
            kod = value;
            OnPropertyChanged();
        }
    }
    public DateTime Open
    {
        get { return open; }
        set
        {
            open = value;
            OnPropertyChanged();
        }
    }
    public int Hour
    {
        get { return hour; }
        set
        {
            hour = value;
            OnPropertyChanged();
        }
    }
    public string Status
    {
        get { return status; }
        set
        {
            status = value;
            OnPropertyChanged();
        }
    }
    public int Kolzak
    {
        get { return kolzak; }
        set
        {
            kolzak = value;
            OnPropertyChanged();
        }
    }
    public float Viruchka
    {
        get { return viruchka; }
        set
        {
            viruchka = value;
            OnPropertyChanged();
        }
    }

    public event PropertyChangedEventHandler PropertyChanged;

    // Create the OnPropertyChanged method to raise the event
    protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
    {
        // CallerMemberName fills in the calling setter's name, for example "Viruchka" when
        // Viruchka is set. Nothing is raised while no handler is attached.
        if (PropertyChanged != null)
        {
            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
