/*
 * Tests for the ingredient, menu tree and dish card view models. Each class gets its own Baza
 * fixture and so its own database. The tests drive the view models directly, then check what a new
 * view model reads back, what is in the tables, and the text of the saved reports.
 */
using System.Linq;
using LanvoLia.Model;
using LanvoLia.ViewModel;
using Xunit;

namespace LanvoLia.Tests
{
    //Ингредиенты, их разновидности и товары, отчет
    public class IngredientTests : IClassFixture<Baza>
    {
        Baza baza;
        public IngredientTests(Baza b) { baza = b; }

        [Fact]
        public void Ingredients_add_edit_roll_back_search_and_report()
        {
            VM_ingredient view = new VM_ingredient();
            // The Add_ingr command puts a new blank ingredient into Selected, which is filled in
            // and saved.
            view.Add_ingr.Execute(null);
            Ingredient i = view.Selected;
            i.Nazv = "Молоко"; i.Ed = view.list_ed[1]; i.Cena = 80.5f; i.Del = true; i.Standart = 1;
            // For Save_ingr, false means the save succeeded.
            Assert.False(view.Save_ingr(i));
            view.Add_ingr.Execute(null);
            view.Selected.Nazv = "Яйцо"; view.Selected.Ed = view.list_ed[2]; view.Selected.Cena = 12; view.Selected.Standart = 0.05f;
            Assert.False(view.Save_ingr(view.Selected));
            view.Search();
            Assert.Equal(new[] { "Молоко", "Яйцо" }, view.List_ingr.Select(x => x.Nazv));

            Ingredient moloko = view.List_ingr[0];
            Assert.Equal(("л", 80.5f, true, false), (moloko.Ed.Nazv, moloko.Cena, moloko.Del, moloko.Ves));
            moloko.Cena = 90;
            Assert.False(view.Save_ingr(moloko));
            // Ed.Kod is changed on the loaded unit object itself, so rollback must restore the
            // unit's fields as well as the ingredient's.
            moloko.Nazv = "Кефир"; moloko.Cena = 1; moloko.Ed.Kod = 3;
            view.Rollback_ingr(moloko);
            // Rollback brings back the last saved values: price 90 from the second save, not the
            // first 80.5 or the unsaved 1.
            Assert.Equal(("Молоко", 90f, 2), (moloko.Nazv, moloko.Cena, moloko.Ed.Kod));

            //Разновидности и товары, как их пишут AddRaznIngr и CreateTov; поиск без учета регистра
            Baza.Razn(moloko.Kod, "3,2%");
            Baza.Razn(moloko.Kod, "1,5%");
            Baza.Tov(moloko.Kod, "Молоко 1 л x 12", 3, 12, "1");
            // The lower-case "мол" still finds "Молоко", so the search ignores case; "Яйцо" drops
            // out.
            view.Poisk = "мол";
            view.Search();
            Ingredient m = Assert.Single(view.List_ingr);
            Assert.Equal(new[] { "3,2%", "1,5%" }, m.Razn.Select(r => r.Nazv));
            // Product unit 3 reads back as "шт", and Kol_ob "1" as 1f.
            Assert.Equal(("Молоко 1 л x 12", "шт", 12, 1f), (m.Tov[0].Nazv, m.Tov[0].Ed.Nazv, m.Tov[0].Kol_ed, m.Tov[0].Kol_ob));

            new Word_otch().Ingredienti(view.List_ingr);
            // Expected tab-separated report line: name, unit, each variety followed by ";\n",
            // standard 1, Ves false as "нет", Del true as "да", price 90, then the products.
            Assert.Contains("Молоко\tл\t3,2%;\n1,5%;\n\t1\tнет\tда\t90\tМолоко 1 л x 12;\n", baza.Otch("Ингредиенты "));
        }
    }

    //Дерево меню, группы и блюда
    public class MenuTests : IClassFixture<Baza>
    {
        public MenuTests(Baza b) { }

        [Fact]
        public void Menu_tree_holds_groups_and_dishes_and_group_with_dish_or_subgroup_is_not_deleted()
        {
            VM_menu view = new VM_menu();
            // The root node with group code 1 takes view.Trees as its children, so groups added
            // under it become the top level of the tree.
            Tree glavnaya = new Tree { G_g = new Group { Kod = 1, Nazv = "Главная" }, c_g = view.Trees };
            view.Add_group(glavnaya, new Group { Nazv = "Напитки" });
            view.Add_group(glavnaya, new Group { Nazv = "Салаты" });
            view.Add_group(view.Trees[0], new Group { Nazv = "Горячие" });
            int chai = Baza.Menu("Чай"), kofe = Baza.Menu("Кофе");
            // Dishes are attached to "Напитки" through Tree rows: Kod_Rod is the group and
            // Kod_Menu the dish.
            Baza.Sql("insert into Tree (Kod_Rod, Kod_Menu) values (" + view.Trees[0].G_g.Kod + ", " + chai + "), (" + view.Trees[0].G_g.Kod + ", " + kofe + ")");

            // A new VM_menu rereads the tree from the database, so the checks below see what was
            // really saved.
            view = new VM_menu();
            Assert.Equal(new[] { "Напитки", "Салаты" }, view.Trees.Select(t => t.G_g.Nazv));
            Assert.Equal("Горячие", Assert.Single(view.Trees[0].c_g).G_g.Nazv);
            Assert.Equal(new[] { ("Чай", "порц"), ("Кофе", "порц") }, view.Trees[0].bludo.Select(b => (b.Nazv, b.Ed.Nazv)));

            // Delete_group returns true when it refuses: "Напитки" still has a subgroup and
            // dishes, while the empty "Салаты" is deleted and gives false.
            Assert.True(view.Delete_group(view.Trees[0]));
            Assert.False(view.Delete_group(view.Trees[1]));
            view.Delete_bludo(chai);
            view = new VM_menu();
            Assert.Equal("Напитки", Assert.Single(view.Trees).G_g.Nazv);
            Assert.Equal("Кофе", Assert.Single(view.Trees[0].bludo).Nazv);
            // Still refused, because "Кофе" and the subgroup remain.
            Assert.True(view.Delete_group(view.Trees[0]));
            view.Delete_bludo(kofe);
            //Группа с подгруппой удаляется только после подгруппы
            Assert.True(view.Delete_group(view.Trees[0]));
            // The subgroup "Горячие" is empty, so it is deleted.
            Assert.False(view.Delete_group(view.Trees[0].c_g[0]));
            Assert.False(view.Delete_group(view.Trees[0]));
            // A fresh read finds the tree empty, so both deletes reached the database.
            Assert.Empty(new VM_menu().Trees);
        }
    }

    //Карточка блюда - состав, выход и цена, изменение до заказа, отчеты блюда и прайса
    public class BludoTests : IClassFixture<Baza>
    {
        Baza baza;
        public BludoTests(Baza b) { baza = b; }

        [Fact]
        public void Dish_card_saves_composition_totals_and_is_not_changed_once_ordered()
        {
            // "Картофель" gets no variety rows, yet the selection list gives it one variety,
            // "Нет"; it is saved as no variety and reads back as "".
            Baza.Ingr("Картофель", 1, "40", true, "1");
            Baza.Razn(Baza.Ingr("Яйцо", 3, "12", false, "0.05"), "С0");
            VM_select_ingr select = new VM_select_ingr();
            Ingredient kartofel = select.list_ingr[0], yaico = select.list_ingr[1];
            kartofel.Raznone = kartofel.Razn.Single();
            yaico.Raznone = yaico.Razn.Single();
            Assert.Equal(("Нет", "С0"), (kartofel.Raznone.Nazv, yaico.Raznone.Nazv));

            // The second argument is true for this new dish and false when the saved dish is
            // opened below.
            VM_bludo vm = new VM_bludo(new Bludo(), true, 1);
            vm.Bludo.Nazv = "Салат"; vm.Bludo.Ed = vm.list_ed[3]; vm.Bludo.Cen = 1.5f;
            vm.Bludo.Sostav.Add(new Sostav_bludo { Ingr = kartofel, Bludo = vm.Bludo, Brut = 0.25f, Net = 0.2f });
            vm.Bludo.Sostav.Add(new Sostav_bludo { Ingr = yaico, Bludo = vm.Bludo, Brut = 2.7f, Net = 2 });
            // The Save_bludo results seen here: 1 is success, 2 a refusal once the dish is
            // ordered, 3 a failed composition line.
            Assert.Equal(1, vm.Save_bludo());

            Bludo b = new Bludo { Kod = vm.Bludo.Kod, Nazv = "Салат", Ed = vm.list_ed[3], Cen = 1.5f };
            VM_bludo open = new VM_bludo(b, false, 1);
            // The egg line was saved with Brut 2.7 but reads back as 2, and the test expects
            // exactly that.
            Assert.Equal(new[] { ("Картофель", "", 0.25f, 0.2f), ("Яйцо", "С0", 2f, 2f) }, b.Sostav.Select(s => (s.Ingr.Nazv, s.Ingr.Raznone.Nazv, s.Brut, s.Net)));
            // The figures agree with a yield of net 0.2 plus 2 eggs at the 0.05 standard weight,
            // giving 0.3, and a cost of 0.25 × 40 + 2 × 12 = 34, times the coefficient 1.5, giving
            // 51.
            Assert.Equal((0.3f, 51f), (b.Sum_n, b.Sum_c));

            new Word_otch().Bludo(b);
            string otch = baza.Otch("Блюдо " + b.Kod);
            Assert.Contains("Выход: 0,3 порц\nСебестоимость: 51", otch);
            Assert.Contains("Яйцо\tС0\t2\t2", otch);
            new Word_otch().OtchMenu();
            // Price-list line: code, name, yield, unit, price.
            Assert.Contains(b.Kod + "\tСалат\t0,3\tпорц\t51", baza.Otch("Меню кафе "));

            b.Cen = 2;
            Assert.Equal(1, open.Save_bludo());
            // The dish's Cen is stored in Menu.Koef_Cen.
            Assert.Equal(2f, System.Convert.ToSingle(Baza.Scalar("select Koef_Cen from Menu where Kod = " + b.Kod)));
            //Строка состава не вставилась (ингредиента нет в базе): изменение откатывается, прежний состав остается
            b.Sostav.Insert(0, new Sostav_bludo { Ingr = new Ingredient { Kod = 999, Raznone = new Raznovidnost(), Del = true }, Bludo = b, Brut = 1, Net = 1 });
            Assert.Equal(3, open.Save_bludo());
            // Only the in-memory list is cleaned up; the table must still hold the two earlier
            // lines.
            b.Sostav.RemoveAt(0);
            Assert.Equal(2, Baza.Scalar("select count(*) from Sostav where Kod_menu = " + b.Kod));
            // A status-3 order holding the dish is enough to lock it.
            Baza.Zakaz(System.DateTime.Now, 3, b.Kod + ", 1, 68");
            b.Cen = 3;
            Assert.Equal(2, open.Save_bludo());
            // The refused save leaves the coefficient at 2.
            Assert.Equal(2f, System.Convert.ToSingle(Baza.Scalar("select Koef_Cen from Menu where Kod = " + b.Kod)));
        }
    }
}
