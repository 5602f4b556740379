/*
 * Tests for deliveries and suppliers through VM_Postavki and Select_postav, each class on its own
 * fixture database. A delivery is built the way the delivery dialog builds one: the supplier comes
 * from the supplier list, and products from VM_Selected_tov get a variety, a quantity and a price.
 * The tests then check what is read back, the sums, the report text and the deletes.
 */
using System;
using System.Linq;
using LanvoLia.Model;
using LanvoLia.ViewModel;
using Xunit;

namespace LanvoLia.Tests
{
    //Поставки - создание с поставщиком и товарами, просмотр, поиск, удаление, отчет
    public class PostavkaTests : IClassFixture<Baza>
    {
        Baza baza;
        public PostavkaTests(Baza b) { baza = b; }

        [Fact]
        public void Delivery_saves_products_with_varieties_quantities_prices_and_is_deleted()
        {
            int moloko = Baza.Ingr("Молоко", 2, "80", true, "1");
            Baza.Razn(moloko, "3,2%");
            Baza.Razn(moloko, "1,5%");
            Baza.Tov(moloko, "Молоко 1 л x 12", 3, 12, "1");
            Baza.Tov(Baza.Ingr("Яйцо", 3, "12", false, "0.05"), "Яйца 10 шт", 3, 10, "1");
            Baza.Sql("insert into Postavshiki (Naim, Inn, Bik, Address, Tel, Manager) values (N'ООО Ферма', '1', '2', '3', '4', '5')");
            // This earlier delivery gives the list a second entry and is what must remain after
            // the delete.
            Baza.Sql("insert into Postavka (Sotr, Data_post, Postav) values (1, '2025-12-01 10:00:00', 1)");

            VM_Postavki view = new VM_Postavki();
            // SetSelect(true) makes a fresh delivery in Selected for the lines to be added to.
            view.SetSelect(true);
            view.Selected.Post = new Select_postav().List_post.Single();
            VM_Selected_tov select = new VM_Selected_tov();
            PostTov mol = select.List_tov[0], yaica = select.List_tov[1];
            Assert.Equal(new[] { "3,2%", "1,5%" }, mol.Raz_v.Select(r => r.Nazv));
            mol.Razn = mol.Raz_v[1];
            // Eggs have no variety rows but still offer one blank variety, which reads back as "".
            yaica.Razn = Assert.Single(yaica.Raz_v);
            foreach (PostTov t in select.List_tov)
            {
                // Each line keeps a back reference to its delivery as well as being in its Posts
                // list.
                t.post = view.Selected;
                view.Selected.Posts.Add(t);
            }
            mol.Kol = 2.5f; mol.Cena = 960;
            yaica.Kol = 3.5f; yaica.Cena = 100.5f;
            // For VM_Postavki.Save, true means success.
            Assert.True(view.Save());
            view.Selected.Posts.Clear();

            view = new VM_Postavki();
            Assert.Equal(2, view.List_post.Count);
            // The new delivery is expected first in the list.
            Postavka p = view.List_post[0];
            Assert.Equal(("ООО Ферма", "Иванов Иван Иванович", DateTime.Today), (p.Post.Naim, p.Sotr.Fio, p.Data.Date));
            view.Selected = p;
            view.SetSelect(false);
            // The egg quantity of 3.5 reads back as 3, and the test pins that value.
            Assert.Equal(new[] { ("Молоко 1 л x 12", "1,5%", 2.5f, 960f), ("Яйца 10 шт", "", 3f, 100.5f) },
                p.Posts.Select(t => (t.Nazv, t.Razn.Nazv, t.Kol, t.Cena)));
            // 2.5 × 960 + 3 × 100.5 = 2400 + 301.5 = 2701.5.
            Assert.Equal(2701.5f, p.Summ);

            new Word_otch().Postavka(p);
            string otch = baza.Otch("Поставка " + p.Kod);
            Assert.Contains("Поставщик: ООО Ферма\nСотрудник: Иванов Иван Иванович\nИтого: 2701,5", otch);
            Assert.Contains("Молоко 1 л x 12\t1,5%\t2,5\t960\t2400", otch);

            // The search is by delivery code, so only this one delivery matches.
            view.Poisk = p.Kod.ToString();
            view.Search();
            view.Selected = Assert.Single(view.List_post);
            Assert.True(view.Delete());
            Assert.NotEqual(p.Kod, Assert.Single(new VM_Postavki().List_post).Kod);
            // Deleting the delivery also removes its lines.
            Assert.Equal(0, Baza.Scalar("select count(*) from Sostav_postavki"));
        }
    }

    //Поставщики - добавление, поиск, изменение, удаление
    public class PostavshikTests : IClassFixture<Baza>
    {
        public PostavshikTests(Baza b) { }

        [Fact]
        public void Suppliers_add_search_edit_and_one_with_deliveries_is_not_deleted()
        {
            Select_postav view = new Select_postav();
            // check true makes Save create each supplier; false from Save is success.
            view.check = true;
            foreach (string naim in new[] { "ООО Ферма", "Хлебозавод № 1" })
            {
                view.Created = new Postavshik { Naim = naim, Tel = "89001234567", Address = "Москва", Bik = "044525225", Inn = "7701234567", Manager = "Петров" };
                Assert.False(view.Save());
            }

            // The lower-case "хлеб" matches "Хлебозавод № 1" only.
            view = new Select_postav { Poisk = "хлеб" };
            view.Set();
            view.Selected = Assert.Single(view.List_post);
            // The list entry lacks the details until SetSelect loads them.
            view.SetSelect();
            Assert.Equal(("89001234567", "Москва", "044525225", "7701234567", "Петров"), (view.Selected.Tel, view.Selected.Address, view.Selected.Bik, view.Selected.Inn, view.Selected.Manager));
            view.check = false;
            view.Selected.Tel = "111"; view.Selected.Manager = "Сидоров";
            Assert.False(view.Save());
            view.SetSelect();
            Assert.Equal(("111", "Сидоров"), (view.Selected.Tel, view.Selected.Manager));
            // False here means the supplier had no deliveries and was deleted.
            Assert.False(view.Delete());

            view = new Select_postav();
            view.Selected = Assert.Single(view.List_post);
            // A delivery that refers to the remaining supplier makes Delete refuse with true.
            Baza.Sql("insert into Postavka (Sotr, Data_post, Postav) values (1, '2025-12-01 10:00:00', " + view.Selected.Kod + ")");
            Assert.True(view.Delete());
            Assert.Single(new Select_postav().List_post);
        }
    }
}
