using System;

namespace LanvoLia.Model
{
    //Период отчета по сменам
    public class Period
    {
        /// <summary>
        /// Start of the range; the Period dialog never lets it be after Dat2.
        /// </summary>
        public DateTime Dat1 { get; set; }
        public DateTime Dat2 { get; set; }
    }
}
