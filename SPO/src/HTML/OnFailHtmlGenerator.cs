/*
 * Builds the HTML page of a statement saying that the declarant cannot submit income, property and
 * obligation details for a spouse or minor children, filling it from Model.FailData.
 * RegisterActions adds seven section builders to Actions in the order they appear on the form,
 * from the addressee header to the signature. Each builder takes the shared TagBuilder, appends
 * its elements under Settings.CurrentPageDiv and returns the outer element it created. Long free
 * text is split with Trimmer.Trim against Settings.PageWidth, so the first piece can sit beside a
 * label and the rest goes on a full-width row. AppendFooter is overridden to do nothing.
 */
using System;
using System.Linq;

namespace SPO.HTML
{
    public class OnFailHtmlGenerator: HTMLGenerator
    {
        public OnFailHtmlGenerator(HTMLSettings settings): base (settings)
        {
        }

        protected override void RegisterActions()
        {
            // The array order is the form order: header, title, family members, reasons, attached
            // materials, measures taken, then signature.
            Actions.AddRange(new Func<TagBuilder, HtmlTag>[] { Header, Title, Members, Reasons, AdditionalMaterials, ActionsWith, Signature });
        }

        /// <summary>
        /// Builds the addressee block as a two-column table. Narrow label cells ("В", "от") sit
        /// beside bottom-bordered value cells, and each value row is followed by a hint row
        /// spanning both columns.
        /// </summary>
        HtmlTag Header(TagBuilder builder)
        {
            var current = Settings.CurrentPageDiv;
            var header = builder.Create("div", current).Class("Header");
            var table = builder.Create("table", header);
            var tr = builder.Create("tr", table);
            builder.Create("td", tr).InnerText("В").Style("width", "1%").Style("vertical-align", "top");
            // The statement is trimmed to half the page width, for example 350 for a PageWidth of
            // 700. The pieces are then joined again with spaces, so the whole text still lands in
            // this one underlined cell.
            builder.Create("td", tr).InnerText(String.Join(" ", Trimmer.Trim(Model.FailData.Statement.ToHTML(), Settings.PageWidth / 2d))).Class("BorderBottom");
            tr = builder.Create("tr", table);
            builder.Create("td", tr).Attribute("colspan", "2").InnerText("(куда направляется заявление)").Class("Hint");
            tr = builder.Create("tr", table);
            builder.Create("td", tr).InnerText("от").Style("vertical-align", "top").Style("width", "20px");
            builder.Create("td", tr).InnerText(Model.FailData.GetFIO().ToHTML()).Class("BorderBottom");
            tr = builder.Create("tr", table);
            builder.Create("td", tr).Attribute("colspan", "2").Class("Hint").InnerText("(Ф.И.О.)");
            tr = builder.Create("tr", table);
            builder.Create("td", tr).Attribute("colspan", "2").InnerText(Model.FailData.GetJobPhone().ToHTML()).Class("BorderBottom");
            tr = builder.Create("tr", table);
            builder.Create("td", tr).Attribute("colspan", "2").InnerText("(должность, структурное подразделение, телефоны)").Class("Hint");
            return header;
        }

        HtmlTag Title(TagBuilder builder)
        {
            var current = Settings.CurrentPageDiv;
            var title = builder.Create("div", current).Class("Center");
            builder.Create("h3", title).InnerText("Заявление");
            return title;
        }

        /// <summary>
        /// One-column table: the fixed statement sentence, the underlined names built by
        /// GetMembers, then the hint naming who those names must be.
        /// </summary>
        HtmlTag Members(TagBuilder builder)
        {
            var current = Settings.CurrentPageDiv;
            var table = builder.Create("table", current);
            var tr = builder.Create("tr", table);
            builder.Create("td", tr).InnerText("Сообщаю, что я не имею возможности представить сведения о доходах, об имуществе и обязательствах имущественного характера своих:");
            tr = builder.Create("tr", table);
            builder.Create("td", tr).InnerText(GetMembers().ToHTML()).Class("BorderBottom");
            tr = builder.Create("tr", table);
            builder.Create("td", tr).InnerText("(Ф.И.О. супруги, супруга и (или) несовершеннолетних детей)").Class("Hint");
            return table;
        }

        /// <summary>
        /// A 125px label column is reserved, and the reason text is split to fit the remaining
        /// width. With a PageWidth of 700 the first piece is limited to 575. arr[0] needs Trim to
        /// return at least one piece, including for an empty reason.
        /// </summary>
        HtmlTag Reasons(TagBuilder builder)
        {
            var current = Settings.CurrentPageDiv;
            var table = builder.Create("table", current);
            var tr = builder.Create("tr", table);
            var width = 125.0;
            string[] arr = Trimmer.Trim(Model.FailData.GetReason(), Settings.PageWidth - width);
            builder.Create("td", tr).InnerText("в связи с тем, что").Style("width", width + "px");
            builder.Create("td", tr).InnerText(arr[0].ToHTML()).Class("BorderBottom");
            tr = builder.Create("tr", table);
            builder.Create("td", tr).Style("width", width + "px");
            // The hint sentence is split across two hint rows; it continues in the row built a few
            // lines below, after the overflow text.
            builder.Create("td", tr).Class("Hint").InnerText("(указываются все причины и обстоятельства, необходимые для того, чтобы Комиссия");
            tr = builder.Create("tr", table);
            // Every piece after the first is rejoined with spaces into one full-width underlined
            // row. If Trim returned a single piece, this row is empty.
            builder.Create("td", tr).Attribute("colspan", "2").InnerText(string.Join(" ", arr.Skip(1)).ToHTML()).Class("BorderBottom");
            tr = builder.Create("tr", table);
            builder.Create("td", tr).Attribute("colspan", "2").Class("Hint").InnerText("могла сделать вывод о том, что непредставление сведений носит объективный характер)");
            return table;
        }
        
        /// <summary>
        /// Writes one underlined row per attached material as "Num Document". The hint row appears
        /// only after the first item, so the hint sits under the first line as on the paper form.
        /// </summary>
        HtmlTag AdditionalMaterials(TagBuilder builder)
        {
            var current = Settings.CurrentPageDiv;
            var table = builder.Create("table", current);
            var tr = builder.Create("tr", table);
            builder.Create("td", tr).Attribute("colspan", "2").InnerText("К заявлению прилагаю следующие дополнительные материалы (в случае наличия):");
            if (Model.FailData.AdditionalMaterialsList.Count > 0)
            {
                for (int i = 0; i < Model.FailData.AdditionalMaterialsList.Count; i++)
                {
                    var text = Model.FailData.AdditionalMaterialsList[i].Num + " " + Model.FailData.AdditionalMaterialsList[i].Document;
                    tr = builder.Create("tr", table);
                    builder.Create("td", tr).Attribute("colspan", "2").InnerText(text.ToHTML()).Class("BorderBottom");
                    if (i == 0)
                    {
                        tr = builder.Create("tr", table);
                        builder.Create("td", tr).InnerText("(указываются дополнительные материалы)").Class("Hint");
                    }
                }
            }
            else
            {
                tr = builder.Create("tr", table);
                builder.Create("td", tr).Attribute("colspan", "2").InnerText(String.Empty.ToHTML()).Class("BorderBottom");
                tr = builder.Create("tr", table);
                builder.Create("td", tr).InnerText("(указываются дополнительные материалы)").Class("Hint");
            }
            return table;
        }

        HtmlTag ActionsWith(TagBuilder builder)
        {
            var current = Settings.CurrentPageDiv;
            var table = builder.Create("table", current);
            var tr = builder.Create("tr", table);
            var width = 360.0;
            // Line breaks become spaces before trimming, so a "\r\n" pair turns into two spaces.
            // The text is then split against PageWidth minus the 360px label column.
            string[] arr = Trimmer.Trim(Model.FailData.SpecifiedInformation.Replace("\n", " ").Replace("\r", " "), Settings.PageWidth - width);
            builder.Create("td", tr).Style("width", width + "px").InnerText("Меры, принятые по представлению указанных сведений:");
                builder.Create("td", tr).InnerText(arr[0].ToHTML()).Class("BorderBottom");
            tr = builder.Create("tr", table);
            builder.Create("td", tr).InnerText(string.Join(" ", arr.Skip(1)).ToHTML()).Attribute("colspan", "2").Class("BorderBottom");
            return table;
        }

        /// <summary>
        /// Signature table: the current date in the ru-RU culture, with the month name and a
        /// trailing "г.", an empty spacer cell, and a 400x60 box bordered on all four sides for the
        /// signature. Hint captions go in the row below.
        /// </summary>
        HtmlTag Signature(TagBuilder builder)
        {
            var current = Settings.CurrentPageDiv;
            var table = builder.Create("table", current).Style("margin-top", "20px");
            DateTime now = DateTime.Now;
            var dateFormat = "dd MMMM yyyy г.";
            var dtfi = new System.Globalization.CultureInfo("ru-ru");
            var tr = builder.Create("tr", table);
            builder.Create("td", tr).Class("Center").Class("BorderBottom").Style("width", "175px").InnerText(now.ToString(dateFormat, dtfi));
            builder.Create("td", tr);
            builder.Create("td", tr).Style("width", "400px").Style("height", "60px").Class("BorderBottom").Class("BorderTop").Class("BorderLeft").Class("BorderRight");
            tr = builder.Create("tr", table);
            builder.Create("td", tr).Class("Hint").InnerText("(Дата)");
            builder.Create("td", tr);
            builder.Create("td", tr).Class("Hint").InnerText("(подпись, фамилия и инициалы)");
            return table;
        }   
        
        /// <summary>
        /// Concatenates, for each person in FailData.Persons, whose_data and then surname, name and
        /// patronymic through AppendWith. ", " is passed as the separator for whose_data and " "
        /// for the name parts.
        /// </summary>
        string GetMembers()
        {
            var sb = new System.Text.StringBuilder();
            foreach (var p in Model.FailData.Persons)
            {
                sb.AppendWith(p.whose_data, ", ");
                sb.AppendWith(p.surname, " ");                
                sb.AppendWith(p.name, " ");
                sb.AppendWith(p.patronymic, " ");
            }
            return sb.ToString();
        }

        string GetDocs()
        {
            var sb = new System.Text.StringBuilder();
            foreach (var p in Model.FailData.AdditionalMaterialsList)
            {
                sb.AppendWith(p.Document, ", ");    
            }
            return sb.ToString();
        }

        /// <summary>
        /// Overridden with an empty body so this statement page gets no footer.
        /// </summary>
        protected override void AppendFooter(TagBuilder builder) { }
    }
}
