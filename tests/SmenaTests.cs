/*
 * Integration tests drive the shift screens against a database that the Baza fixture sets up.
 * Helper calls seed menu items, orders and shift open and close events, then the view models and
 * report writer are built and their figures checked. Order items are given as "menu code,
 * quantity, price" strings, and Baza.Zakaz returns the new order code. In these tests, orders with
 * status 1 or 4 count towards takings, status 2 is cancelled and left out, and lists run newest
 * first.
 */
using System;
using System.Linq;
using LanvoLia.Model;
using LanvoLia.ViewModel;
using Xunit;

namespace LanvoLia.Tests
{
    //Главная - текущая смена, ее заказы и выручка (статусы 1 и 4, после открытия)
    public class HomeTests : IClassFixture<Baza>
    {
        /// <summary>
        /// The fixture is requested only so that xUnit creates the Baza instance for this class;
        /// the instance itself is not kept.
        /// </summary>
        public HomeTests(Baza b) { }

        [Fact]
        public void Home_shows_current_shift_orders_and_takings()
        {
            //Пока смена не открыта, она не читается, но соединение остается рабочим
            Assert.ThrowsAny<Exception>(() => Util.SetDataSmena());
            // Opening time is the current hour truncated and moved back three hours, so the
            // elapsed whole hours are 3 whatever the current minute, e.g. at 14:47 open is 11:00.
            DateTime n = DateTime.Now, open = new DateTime(n.Year, n.Month, n.Day, n.Hour, 0, 0).AddHours(-3);
            int chai = Baza.Menu("Чай");
            // This order is placed ten minutes before opening, so its 500 must not count.
            Baza.Zakaz(open.AddMinutes(-10), 1, chai + ", 1, 500");
            Baza.Smena("Open", open);
            Baza.Zakaz(open.AddHours(1), 1, chai + ", 2, 50", chai + ", 1, 20.5");
            Baza.Zakaz(open.AddHours(2), 4, chai + ", 1, 100");
            // Status 2 is excluded, so the counted orders are the status 1 order at
            // 2*50+20.5=120.5 and the status 4 order at 100, giving 2 orders and 220.5.
            Baza.Zakaz(open.AddHours(2), 2, chai + ", 1, 1000");

            Util.SetDataSmena();

            Assert.Equal("Open", Util.DataSmena.Status.Trim());
            Assert.Equal(open, Util.DataSmena.Open);
            Assert.Equal(2, Util.DataSmena.Kolzak);
            Assert.Equal(220.5f, Util.DataSmena.Viruchka);
            Assert.Equal(3, Util.DataSmena.Hour);
        }
    }

    //Закрытые смены и отчет за период
    public class SmenTests : IClassFixture<Baza>
    {
        Baza baza;
        public SmenTests(Baza b) { baza = b; }

        [Fact]
        public void Closed_shifts_count_orders_takings_and_report_takes_the_period()
        {
            DateTime d = new DateTime(2025, 12, 1, 9, 0, 0);
            int chai = Baza.Menu("Чай");
            Baza.Smena("Open", d);
            Baza.Zakaz(d.AddHours(1), 1, chai + ", 2, 50");
            Baza.Zakaz(d.AddHours(2), 4, chai + ", 1, 30.5");
            Baza.Zakaz(d.AddHours(3), 1, chai + ", 1, 50");
            Baza.Zakaz(d.AddHours(3), 2, chai + ", 1, 1000");
            Baza.Smena("Close", d.AddHours(8).AddMinutes(30));
            // This order comes after the 17:30 close and belongs to no shift, and the third shift
            // is never closed, so only two closed shifts are listed.
            Baza.Zakaz(d.AddHours(9), 1, chai + ", 1, 777");
            Baza.Smena("Open", d.AddDays(1));
            Baza.Smena("Close", d.AddDays(1).AddHours(9).AddMinutes(5));
            Baza.Smena("Open", d.AddDays(2));

            VM_Smena view = new VM_Smena();

            Assert.Equal(2, view.List_smen.Count);
            // Index 1 is the older shift because the list runs newest first.
            Smena s = view.List_smen[1];
            Assert.Equal(d, s.Dopen);
            Assert.Equal("Иванов Иван", s.SotrClose);
            // 09:00 to 17:30 gives 8:30. The orders sum to 100+30.5+50=180.5 over 3, and the
            // average of 60.166… is expected as 60.17.
            Assert.Equal((8, 30, 3, 180.5f, 60.17f), (s.Hour, s.Minute, s.KolZak, s.Vir, s.Srcheck));
            Assert.Equal((9, 5, 0, 0f, 0f), (view.List_smen[0].Hour, view.List_smen[0].Minute, view.List_smen[0].KolZak, view.List_smen[0].Vir, view.List_smen[0].Srcheck));

            // The period ends at 23:00 on 1 December, so the shift opened on the 2nd must not
            // appear.
            new Word_otch().Smeni(new Period { Dat1 = d.Date, Dat2 = d.Date.AddHours(23) });
            string otch = baza.Otch("Смены ");
            Assert.Contains("01.12.2025 09:00\tИванов Иван\t01.12.2025 17:30\t8:30\t3\t180,5\t60,17", otch);
            Assert.DoesNotContain("02.12.2025", otch);
        }
    }

    //Заказы смены, позиции и итог, отмена и смена статуса, чек
    public class SmenaZakaziTests : IClassFixture<Baza>
    {
        Baza baza;
        public SmenaZakaziTests(Baza b) { baza = b; }

        [Fact]
        public void Shift_orders_positions_status_rules_and_receipt()
        {
            DateTime d = new DateTime(2025, 12, 1, 10, 0, 0);
            int chai = Baza.Menu("Чай"), syrnik = Baza.Menu("Сырник");
            int oplachen = Baza.Zakaz(d, 1, chai + ", 2, 50", syrnik + ", 1, 120.5");
            Baza.Zakaz(d.AddHours(1), 3, chai + ", 1, 50");
            int otmenen = Baza.Zakaz(d.AddHours(2), 2, chai + ", 1, 50");
            int vydan = Baza.Zakaz(d.AddHours(3), 4, syrnik + ", 1, 120.5");
            Baza.Zakaz(d.AddDays(1), 1, chai + ", 1, 50");

            // The 10:00–18:00 window covers the first four orders but the list holds three: the
            // status 3 order is left out, as is the next day's.
            VM_Smennaya view = new VM_Smennaya(d, d.AddHours(8));

            Assert.Equal(new[] { vydan, otmenen, oplachen }, view.List_z.Select(z => z.Kod));
            Assert.Equal("Отменён", view.List_z[1].Status.Nazv);
            view.Selected = new Selected(view.List_z[2]);
            // Line sums are quantity times price, e.g. 2*50=100.
            Assert.Equal(new[] { ("Чай", 2, 100f), ("Сырник", 1, 120.5f) }, view.Selected.Bz.Select(b => (b.Nazv, b.Kol, b.Sum)));
            Assert.Equal(220.5f, view.List_z[2].Itog);

            new Word_otch().Receipt(view.Selected);
            string otch = baza.Otch("Чек " + oplachen);
            Assert.Contains("Заказ № " + oplachen + " от 01.12.2025 10:00", otch);
            Assert.Contains("Итого: 220,5", otch);
            Assert.Contains("Чай\t2\t100", otch);

            //Оплаченный -> выдан -> отменен; отмененный не меняется
            Assert.True(view.OtmSp(2));
            // OtmSp(2) moved the paid order to status 4. Called again on the issued order, it
            // returns false.
            Assert.Equal(4, Baza.Scalar("select Status from Zakaz where Kod = " + oplachen));
            Assert.False(view.OtmSp(2));
            // OtmSp(1) cancels the order, setting status 2 both on the selected order and in the
            // table.
            Assert.True(view.OtmSp(1));
            Assert.Equal(2, view.Selected.Z.Status.Kod);
            Assert.Equal(2, Baza.Scalar("select Status from Zakaz where Kod = " + oplachen));
            view.Selected = new Selected(view.List_z[1]);
            // A cancelled order accepts neither action.
            Assert.False(view.OtmSp(1));
            Assert.False(view.OtmSp(2));
        }
    }
}
