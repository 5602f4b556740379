/*
 * Builds Word reports from .dot files in the Template folder. Each public method opens a hidden
 * Word instance on its template, replaces {placeholder} text, fills the first table from a
 * collection or a query, saves into the folder from Util.Get_otchstr and then shows Word.
 * Template, WordApp and WordDoc are overwritten by Set_template on every call, so they always
 * refer to the latest report. Data starts at table row 3: the first item uses the template's
 * existing row and later items append rows.
 */
using LanvoLia.Model;
using LanvoLia.ViewModel;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.ObjectModel;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Text;

namespace LanvoLia
{
    class Word_otch
    {
        private object Template;
        private Microsoft.Office.Interop.Word.Application WordApp;
        private Microsoft.Office.Interop.Word.Document WordDoc;

        private void Set_template(object temp)
        {
            // Starts a new Word process for every report. It stays hidden while filling and is
            // shown after saving.
            WordApp = new Microsoft.Office.Interop.Word.Application();
            WordApp.Visible = false;
            WordDoc = WordApp.Documents.Open(temp);
        }

        private void Stub_replace(string zaglushka, string text, Microsoft.Office.Interop.Word.Range range)
        {
            range.Find.ClearFormatting();
            // wdReplaceAll replaces every occurrence in the range, so a placeholder that appears
            // twice is filled in both places.
            range.Find.Execute(FindText:zaglushka, ReplaceWith: text, Replace: WdReplace.wdReplaceAll);
        }

        public void OtchMenu()
        {
            // GetFullPath resolves against the current directory, like Settings.txt in Util.
            Template = Path.GetFullPath("Template\\Menu.dot");
            Set_template(Template);
            int row = 1;
            // Cells are addressed at row + 2 with row starting at 1, so the first menu item lands
            // in table row 3 and the third in row 5, the same layout Fill_row uses.
            Microsoft.Office.Interop.Word.Table table = WordDoc.Tables[1];
            //Прайс
            SqlCommand zap = new SqlCommand("Select Kod_Menu, Nazv_Menu, Convert(real,Kol), Nazv_ed, Convert(real,Cena) from _Menu where Rem = 0 order by Nazv_Menu", Util.Get_con());
            SqlDataReader chtenie = zap.ExecuteReader();
            while (chtenie.Read())
            {
                if (row != 1)
                {
                    table.Rows.Add();
                }

                table.Cell(row + 2, 1).Range.Text = chtenie.GetInt32(0).ToString();
                table.Cell(row + 2, 2).Range.Text = chtenie.GetString(1);
                // ToString uses the de-DE culture set in App, so 2.5 prints as "2,5".
                table.Cell(row + 2, 3).Range.Text = chtenie.GetFloat(2).ToString();
                table.Cell(row + 2, 4).Range.Text = chtenie.GetString(3);
                table.Cell(row + 2, 5).Range.Text = chtenie.GetFloat(4).ToString();
                row++;
            }
            chtenie.Close();
            zap.Dispose();
            WordDoc.SaveAs2(FileName: Util.Get_otchstr() + "\\Меню кафе ", FileFormat: WdSaveFormat.wdFormatDocumentDefault);
            WordApp.Visible = true;
        }

        public void Ingredienti(ObservableCollection<Ingredient> L)
        {
            Template = Path.GetFullPath("Template\\ListIngr.dot");
            Set_template(Template);
            // Rows are filled here rather than through Fill_row because two columns need joined
            // lists and column 3 is not filled in order.
            int row = 3;
            Table table = WordDoc.Tables[1];
            int razn;
            foreach (Ingredient ingr in L)
            {
                if (row != 3)
                {
                    table.Rows.Add();
                }
                table.Cell(row, 1).Range.Text = ingr.Nazv;
                table.Cell(row, 2).Range.Text = ingr.Ed.Nazv;
                table.Cell(row, 4).Range.Text = ingr.Standart.ToString();
                table.Cell(row, 5).Range.Text = YesNoBoolRus(ingr.Ves);
                table.Cell(row, 6).Range.Text = YesNoBoolRus(ingr.Del);
                table.Cell(row, 7).Range.Text = ingr.Cena.ToString();
                razn = ingr.Razn.Count;
                // Column 3 gets each Razn name trimmed and ended with ";\n", or "нет" when the
                // list is empty. Entries A and B give "A;\nB;\n". Column 8 does the same for Tov.
                if (razn == 0) { table.Cell(row, 3).Range.Text =  "нет"; }
                else 
                {
                    string s = "";
                    for (int i = 0; i < razn; i++) 
                    {
                        s += ingr.Razn[i].Nazv.Trim() + ";\n";
                    }
                    table.Cell(row, 3).Range.Text = s;
                }

                razn = ingr.Tov.Count;
                if (razn == 0) { table.Cell(row, 8).Range.Text =  "нет"; }
                else 
                {
                    string s = "";
                    for (int i = 0; i < razn; i++) 
                    {
                        s += ingr.Tov[i].Nazv.Trim() + ";\n";
                    }
                    table.Cell(row, 8).Range.Text = s;
                }

                row++;
            }
            WordDoc.SaveAs2(FileName: Util.Get_otchstr() + "\\Ингредиенты ", FileFormat: WdSaveFormat.wdFormatDocumentDefault);
            WordApp.Visible = true;
        }

        //Остатки на складе
        public void Ostat(ObservableCollection<Sklad> L)
        {
            Template = Path.GetFullPath("Template\\Ostat.dot");
            Set_template(Template);
            Stub_replace("{data}", DateTime.Now.ToString("dd.MM.yyyy"), WordDoc.Content);
            int row = 3;
            foreach (Sklad s in L)
            {
                // row++ passes 3, then 4 and so on, so Fill_row appends a table row for every item
                // after the first.
                Fill_row(row++, s.Ingr, s.Razn, s.Ost.ToString(), s.Ed);
            }
            Save_otch("Остатки ");
        }

        //Смены за период
        public void Smeni(Period p)
        {
            Template = Path.GetFullPath("Template\\Smeni.dot");
            Set_template(Template);
            Stub_replace("{dat1}", p.Dat1.ToString("dd.MM.yyyy HH:mm"), WordDoc.Content);
            Stub_replace("{dat2}", p.Dat2.ToString("dd.MM.yyyy HH:mm"), WordDoc.Content);
            int row = 3;
            // A fresh VM_Smena is created, and only shifts whose Dopen lies within Dat1 to Dat2,
            // both ends included, are listed.
            foreach (Smena s in new VM_Smena().List_smen.Where(s => s.Dopen >= p.Dat1 && s.Dopen <= p.Dat2))
            {
                // Duration is Hour plus a two-digit Minute, so Hour 7 and Minute 5 print as
                // "7:05".
                Fill_row(row++, s.Kod.ToString(), s.SotrOpen, s.Dopen.ToString("dd.MM.yyyy HH:mm"), s.SotrClose, s.Dclose.ToString("dd.MM.yyyy HH:mm"),
                    s.Hour + ":" + s.Minute.ToString("00"), s.KolZak.ToString(), s.Vir.ToString(), s.Srcheck.ToString());
            }
            Save_otch("Смены ");
        }

        //Чек заказа
        public void Receipt(Selected s)
        {
            Template = Path.GetFullPath("Template\\Receipt.dot");
            Set_template(Template);
            Stub_replace("{kod}", s.Z.Kod.ToString(), WordDoc.Content);
            Stub_replace("{data}", s.Z.Date.ToString("dd.MM.yyyy HH:mm"), WordDoc.Content);
            Stub_replace("{sotr}", s.Z.Sotr, WordDoc.Content);
            Stub_replace("{itog}", s.Z.Itog.ToString(), WordDoc.Content);
            int row = 3;
            foreach (Bludo_z b in s.Bz)
            {
                Fill_row(row++, b.Nazv, b.Kol.ToString(), b.Sum.ToString());
            }
            // The file name carries the order code, so each receipt gets its own document.
            Save_otch("Чек " + s.Z.Kod.ToString());
        }

        //Технологическая карта блюда
        public void Bludo(Model.Bludo b)
        {
            Template = Path.GetFullPath("Template\\Bludo.dot");
            Set_template(Template);
            Stub_replace("{nazv}", b.Nazv, WordDoc.Content);
            Stub_replace("{sum_n}", b.Sum_n.ToString(), WordDoc.Content);
            Stub_replace("{ed}", b.Ed.Nazv, WordDoc.Content);
            Stub_replace("{sum_c}", b.Sum_c.ToString(), WordDoc.Content);
            int row = 3;
            foreach (Sostav_bludo s in b.Sostav)
            {
                // Columns 1 to 4 take the ingredient name, its Raznone name, Brut and Net.
                Fill_row(row++, s.Ingr.Nazv, s.Ingr.Raznone.Nazv, s.Brut.ToString(), s.Net.ToString());
            }
            Save_otch("Блюдо " + b.Kod.ToString());
        }

        //Поставка
        public void Postavka(Postavka p)
        {
            Template = Path.GetFullPath("Template\\Postavka.dot");
            Set_template(Template);
            Stub_replace("{kod}", p.Kod.ToString(), WordDoc.Content);
            Stub_replace("{data}", p.Data.ToString("dd.MM.yyyy"), WordDoc.Content);
            Stub_replace("{postav}", p.Post.Naim, WordDoc.Content);
            Stub_replace("{sotr}", p.Sotr.Fio, WordDoc.Content);
            Stub_replace("{summ}", p.Summ.ToString(), WordDoc.Content);
            int row = 3;
            foreach (PostTov t in p.Posts)
            {
                Fill_row(row++, t.Nazv, t.Razn.Nazv, t.Kol.ToString(), t.Cena.ToString(), t.Sum.ToString());
            }
            Save_otch("Поставка " + p.Kod.ToString());
        }

        //Строка таблицы шаблона, начиная с третьей (первые две - шапка)
        private void Fill_row(int row, params string[] cells)
        {
            // Always works on the first table. Row 3 uses the template's existing row and any
            // other row appends one first, so calls must come in order starting at 3. The values
            // fill columns from 1, left to right.
            Table table = WordDoc.Tables[1];
            if (row != 3)
            {
                table.Rows.Add();
            }
            for (int i = 0; i < cells.Length; i++)
            {
                table.Cell(row, i + 1).Range.Text = cells[i];
            }
        }

        private void Save_otch(string name)
        {
            // The folder comes from Util.Get_otchstr, which falls back to the Desktop when no path
            // is set.
            WordDoc.SaveAs2(FileName: Util.Get_otchstr() + "\\" + name, FileFormat: WdSaveFormat.wdFormatDocumentDefault);
            WordApp.Visible = true;
        }

        private string YesNoBoolRus(bool v)
        {
            // Turns flags into the Russian yes/no words used in the Ves and Del columns of the
            // ingredients report.
            if (v)
            {
                return "да";
            }
            else
            {
                return "нет";
            }

                
        }
    }
}
