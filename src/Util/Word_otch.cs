using LanvoLia.Model;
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
            WordApp = new Microsoft.Office.Interop.Word.Application();
            WordApp.Visible = false;
            WordDoc = WordApp.Documents.Open(temp);
        }

        private void Stub_replace(string zaglishka, string text, Microsoft.Office.Interop.Word.Range range)
        {
            range.Find.ClearFormatting();
            range.Find.Execute(FindText:zaglishka, ReplaceWith: text);
        }

        public void OtchMenu()
        {
            Template = Path.GetFullPath("Template\\Menu.dot");
            Set_template(Template);
            int staff = 1;
            Microsoft.Office.Interop.Word.Table table = WordDoc.Tables[1];
            //Прайс
            SqlCommand zap = new SqlCommand("Select Kod_Menu, Nazv_Menu, Convert(real,Kol), Nazv_ed, Convert(real,Cena) from _Menu where Rem = 0 order by Nazv_Menu", Util.Get_con());
            SqlDataReader chtenie = zap.ExecuteReader();
            while (chtenie.Read())
            {
                if (staff != 1)
                {
                    table.Rows.Add();
                }

                table.Cell(staff + 2, 1).Range.Text = chtenie.GetInt32(0).ToString();
                table.Cell(staff + 2, 2).Range.Text = chtenie.GetString(1).ToString();
                table.Cell(staff + 2, 3).Range.Text = chtenie.GetFloat(2).ToString();
                table.Cell(staff + 2, 4).Range.Text = chtenie.GetString(3).ToString();
                table.Cell(staff + 2, 5).Range.Text = chtenie.GetFloat(4).ToString();
                staff++;
            }
            zap.Dispose();
            WordDoc.SaveAs2(FileName: Util.Get_otchstr() + "\\Меню кафе ", FileFormat: WdSaveFormat.wdFormatDocumentDefault);
            WordApp.Visible = true;
        }

        public void Ingredienti(ObservableCollection<Ingredient> L)
        {
            Template = Path.GetFullPath("Template\\ListIngr.dot");
            Set_template(Template);
            int staff = 3;
            Table table = WordDoc.Tables[1];
            int razn;
            foreach (Ingredient ingr in L)
            {
                if (staff != 3)
                {
                    table.Rows.Add();
                }
                table.Cell(staff, 1).Range.Text = ingr.Nazv;
                table.Cell(staff, 2).Range.Text = ingr.Ed.Nazv;
                table.Cell(staff, 4).Range.Text = ingr.Standart.ToString();
                table.Cell(staff, 5).Range.Text = YesNoBoolRus(ingr.Ves);
                table.Cell(staff, 6).Range.Text = YesNoBoolRus(ingr.Del);
                table.Cell(staff, 7).Range.Text = ingr.Cena.ToString();
                razn = ingr.Razn.Count;
                if (razn == 0) { table.Cell(staff, 3).Range.Text =  "нет"; }
                else 
                {
                    string s = "";
                    for (int i = 0; i < razn; i++) 
                    {
                        s += ingr.Razn[i].Nazv.Trim() + ";\n";
                    }
                    table.Cell(staff, 3).Range.Text = s;
                }

                razn = ingr.Tov.Count;
                if (razn == 0) { table.Cell(staff, 8).Range.Text =  "нет"; }
                else 
                {
                    string s = "";
                    for (int i = 0; i < razn; i++) 
                    {
                        s += ingr.Tov[i].Nazv.Trim() + ";\n";
                    }
                    table.Cell(staff, 8).Range.Text = s;
                }

                staff++;
            }
            WordDoc.SaveAs2(FileName: Util.Get_otchstr() + "\\Ингредиенты ", FileFormat: WdSaveFormat.wdFormatDocumentDefault);
            WordApp.Visible = true;
        }

        private string YesNoBoolRus(bool v)
        {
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
