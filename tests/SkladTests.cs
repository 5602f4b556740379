/*
 * Stock-related tests. Tovari is a plain seeding helper, not a fixture: each new instance inserts
 * milk with one variety, eggs and one product for each. SpisTests saves write-offs through VM_spis
 * and reads them back. SkladTests inserts deliveries, a write-off and orders with SQL and checks
 * the stock that VM_sklad works out, and its report.
 */
using System;
using System.Linq;
using LanvoLia.Model;
using LanvoLia.ViewModel;
using Xunit;

namespace LanvoLia.Tests
{
    //Молоко (л, с разновидностью) и яйца (шт), у каждого товар
    public class Tovari
    {
        /// <summary>
        /// Codes of the rows this instance inserted, so tests can pick out their own products.
        /// </summary>
        public int moloko, yaico, tov_mol, tov_yaic, razn;

        public Tovari()
        {
            moloko = Baza.Ingr("Молоко", 2, "80", true, "1");
            razn = Baza.Razn(moloko, "3,2%");
            tov_mol = Baza.Tov(moloko, "Молоко 1 л x 12", 3, 12, "1");
            yaico = Baza.Ingr("Яйцо", 3, "12", false, "0.05");
            tov_yaic = Baza.Tov(yaico, "Яйца 10 шт", 3, 10, "1");
        }
    }

    //Списания
    public class SpisTests : IClassFixture<Baza>
    {
        public SpisTests(Baza b) { }

        [Fact]
        public void Write_offs_are_saved_and_listed()
        {
            Tovari d = new Tovari();
            VM_spis view = new VM_spis();
            view.check = true;
            foreach (PostTov t in new VM_Selected_tov().List_tov.Where(t => t.Kod == d.tov_mol || t.Kod == d.tov_yaic))
            {
                // List_prich index 0 is "Порча" and index 2 is "Бой", as the assert below reads
                // back.
                view.Created = new Spisanie { Data = DateTime.Now, Prich = view.List_prich[t.Kod == d.tov_mol ? 0 : 2], Comment = "Акт" };
                view.Created.Sotr.Kod = Util.SotrAuth.Kod;
                t.Razn = t.Raz_v[0];
                view.Created.Tovar = t;
                // Both write-offs use 1.5, but the egg one reads back as 1.
                view.Created.Kol = 1.5f;
                view.Save();
            }

            view = new VM_spis();
            // Eggs were saved last and come first, so the newest write-off is expected at the top.
            Assert.Equal(new[] { ("Яйца 10 шт", "", "шт", 1f, "Бой"), ("Молоко 1 л x 12", "3,2%", "л", 1.5f, "Порча") },
                view.List_spis.Take(2).Select(s => (s.Tovar.Nazv, s.Tovar.Razn.Nazv, s.Tovar.Ed.Nazv, s.Kol, s.Prich.Nazv)));
            // The write-off gives the worker's name as "Иван Иванов", not the full three-part form
            // of SotrAuth.Fio.
            Assert.Equal(("Иван Иванов", "Акт", DateTime.Today), (view.List_spis[0].Sotr.Fio, view.List_spis[0].Comment, view.List_spis[0].Data));
        }
    }

    //Остатки на складе
    public class SkladTests : IClassFixture<Baza>
    {
        Baza baza;
        public SkladTests(Baza b) { baza = b; }

        //Поставки приходуют, списания и проведенные заказы (статусы 1 и 4) расходуют
        [Fact]
        public void Stock_is_deliveries_less_write_offs_and_ordered_dishes_and_report()
        {
            Tovari d = new Tovari();
            Baza.Sql("insert into Postavshiki (Naim, Inn, Bik, Address, Tel, Manager) values (N'ООО Ферма', '', '', '', '', '')");
            Baza.Sql("insert into Postavka (Sotr, Data_post, Postav) values (1, '2025-12-01 10:00:00', " + Baza.Kod("Postavshiki") + ")");
            // Two packs of milk with variety, and three packs of eggs with no variety.
            Baza.Sql("insert into Sostav_postavki (Kod_postavki, Tovar, Cena_tov, Razn, kol) values (" + Baza.Kod("Postavka") + ", " + d.tov_mol + ", 960, " + d.razn + ", 2), ("
                + Baza.Kod("Postavka") + ", " + d.tov_yaic + ", 100, null, 3)");
            Baza.Sql("insert into Spisanie (Kod_tovara, Razn, Kol, prichina, Sotr, Date_sp, Comment) values (" + d.tov_mol + ", " + d.razn + ", 0.5, 1, 1, '2025-12-02 10:00:00', '')");
            int omlet = Baza.Menu("Омлет");
            // One omelette uses 0.1 of milk and 2 eggs.
            Baza.Sql("insert into Sostav (Kod_menu, Kod_ingr, Razn, Kol_brut, Kol_nett) values (" + omlet + ", " + d.moloko + ", " + d.razn + ", 0.1, 0.1), (" + omlet + ", " + d.yaico + ", null, 2, 2)");
            // Only the orders with status 1 and 4 count, which makes 2 + 1 = 3 omelettes.
            Baza.Zakaz(DateTime.Now, 1, omlet + ", 2, 150");
            Baza.Zakaz(DateTime.Now, 4, omlet + ", 1, 150");
            Baza.Zakaz(DateTime.Now, 2, omlet + ", 5, 150");
            Baza.Zakaz(DateTime.Now, 3, omlet + ", 5, 150");

            VM_sklad view = new VM_sklad();
            // Milk: 2 packs × 12 = 24, less the write-off 0.5 × 12 = 6, less 3 × 0.1 = 0.3, gives
            // 17.7. Eggs: 3 × 10 = 30, less 3 × 2 = 6, gives 24. Rounding removes float noise.
            Assert.Equal(new[] { ("Молоко", "3,2%", 17.7f, "л"), ("Яйцо", "", 24f, "шт") },
                view.List.OrderBy(s => s.Ingr).Select(s => (s.Ingr, s.Razn, (float)Math.Round(s.Ost, 3), s.Ed)));
            view.Poisk = "яй";
            view.Set();
            Assert.Equal("Яйцо", Assert.Single(view.List).Ingr);

            new Word_otch().Ostat(view.List);
            // The report heading carries today's date in dd.MM.yyyy form.
            Assert.Contains("Дата: " + DateTime.Today.ToString("dd.MM.yyyy") + "\n", baza.Otch("Остатки "));
            Assert.Contains("Яйцо\t\t24\tшт", baza.Otch("Остатки "));
        }
    }
}
