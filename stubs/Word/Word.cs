// Заглушка Microsoft.Office.Interop.Word: не Word, а простая замена с теми членами, которые вызывает Word_otch.
// Шаблон (RTF) читается в текст документа и таблицы, Find.Execute заменяет текст по аргументу Replace,
// SaveAs2 пишет текст документа и строки таблиц (ячейки через табуляцию) в FileName + ".txt" (UTF-8).
// Обратная косая черта в путях Word_otch читается как разделитель каталогов.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Microsoft.Office.Interop.Word
{
    public enum WdSaveFormat { wdFormatDocumentDefault = 16 }
    public enum WdReplace { wdReplaceNone = 0, wdReplaceOne = 1, wdReplaceAll = 2 }

    public class Application
    {
        public bool Visible { get; set; }
        public Documents Documents { get; } = new Documents();
    }

    public class Documents
    {
        public Document Open(object FileName)
        {
            return new Document(File.ReadAllText(Document.Put(FileName)));
        }
    }

    public class Document
    {
        public Range Content { get; } = new Range();
        public Tables Tables { get; } = new Tables();

        internal static string Put(object name)
        {
            return name.ToString().Replace('\\', Path.DirectorySeparatorChar);
        }

        //Разбор RTF: \par - абзац, \trowd ... \cell ... \row - строка таблицы, \uN - символ
        internal Document(string rtf)
        {
            StringBuilder text = new StringBuilder(), cell = new StringBuilder();
            List<Range> row = null;
            Table table = null;
            for (int i = 0; i < rtf.Length; i++)
            {
                char c = rtf[i];
                if (c == '{' && (rtf.IndexOf("{\\fonttbl", i) == i || rtf.IndexOf("{\\*", i) == i))
                {
                    for (int depth = 0; ; i++)
                    {
                        if (rtf[i] == '{') depth++;
                        if (rtf[i] == '}' && --depth == 0) break;
                    }
                }
                else if (c == '\\' && char.IsLetter(rtf[i + 1]))
                {
                    int j = i + 1;
                    while (char.IsLetter(rtf[j])) j++;
                    string word = rtf.Substring(i + 1, j - i - 1);
                    int k = j;
                    if (rtf[k] == '-') k++;
                    while (char.IsDigit(rtf[k])) k++;
                    string num = rtf.Substring(j, k - j);
                    i = rtf[k] == ' ' ? k : k - 1;
                    StringBuilder target = row != null ? cell : text;
                    switch (word)
                    {
                        case "par": target.Append('\n'); table = row != null ? table : null; break;
                        case "u": target.Append((char)(short)int.Parse(num)); i++; break;
                        case "trowd":
                            if (row == null) row = new List<Range>();
                            break;
                        case "cell": row.Add(new Range { Text = cell.ToString() }); cell.Clear(); break;
                        case "row":
                            if (table == null) { table = new Table(); Tables.Add(table); }
                            table.Rows.Add(row); row = null;
                            break;
                    }
                }
                else if (c == '\\')
                {
                    (row != null ? cell : text).Append(rtf[++i]);
                }
                else if (c != '{' && c != '}' && c != '\r' && c != '\n')
                {
                    (row != null ? cell : text).Append(c);
                    if (row == null) table = null;
                }
            }
            Content.Text = text.ToString();
        }

        public void SaveAs2(object FileName, object FileFormat)
        {
            StringBuilder s = new StringBuilder(Content.Text);
            foreach (Table t in Tables)
                foreach (List<Range> r in t.Rows)
                    s.AppendLine(string.Join("\t", r.ConvertAll(x => x.Text)));
            // FileFormat is ignored and plain text goes to FileName plus .txt, whereas Word saves
            // to FileName itself in the requested format.
            File.WriteAllText(Put(FileName) + ".txt", s.ToString(), Encoding.UTF8);
        }
    }

    public class Tables : List<Table>
    {
        public new Table this[int index] { get { return base[index - 1]; } }
    }

    public class Table
    {
        public Rows Rows { get; } = new Rows();

        public Cell Cell(int Row, int Column)
        {
            return new Cell { Range = Rows[Row - 1][Column - 1] };
        }
    }

    public class Rows : List<List<Range>>
    {
        public void Add()
        {
            List<Range> row = new List<Range>();
            foreach (Range r in this[Count - 1]) row.Add(new Range { Text = "" });
            Add(row);
        }
    }

    public class Cell
    {
        public Range Range { get; set; }
    }

    public class Range
    {
        public string Text { get; set; }
        public Find Find { get { return new Find { range = this }; } }
    }

    public class Find
    {
        internal Range range;

        /// <summary>
        /// Does nothing here, since Range keeps no formatting; in Word it clears formatting set on
        /// the search.
        /// </summary>
        public void ClearFormatting() { }

        //Как в Word: без Replace (wdReplaceNone) текст только ищется
        public bool Execute(object FindText, object ReplaceWith = null, object Replace = null)
        {
            string find = FindText.ToString();
            int i = range.Text.IndexOf(find, System.StringComparison.Ordinal);
            WdReplace mode = Replace == null ? WdReplace.wdReplaceNone : (WdReplace)Replace;
            if (i >= 0 && mode == WdReplace.wdReplaceAll)
                range.Text = range.Text.Replace(find, ReplaceWith.ToString());
            else if (i >= 0 && mode == WdReplace.wdReplaceOne)
                range.Text = range.Text.Remove(i, find.Length).Insert(i, ReplaceWith.ToString());
            return i >= 0;
        }
    }
}
