/*
 * Builds an HTML statement form from Model.FailData, one section per registered action, each a div
 * or table of captions, underlined data cells and hint rows. The base HTMLGenerator calls the
 * sections in list order and measures the page after each one. On overflow it drops that section's
 * subtree and calls the same method again on a new page div. Each section reads
 * Settings.CurrentPageDiv when it runs, so it lands on whatever page is open. Long free texts are
 * split with the base Trimmer: the first piece sits beside a caption and the rest fills a
 * full-width row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using SPO.UI;

namespace SPO.HTML
{
    /// <summary>
    /// Supplies the sections for the base page loop and an empty footer; all data comes from the
    /// Model property set on the base class.
    /// </summary>
    public class OnFailHtmlGenerator : UI.HTMLGenerator
    {
        /// <summary>
        /// The base constructor stores the settings and creates the Trimmer and the empty Actions
        /// list that RegisterActions fills.
        /// </summary>
        public OnFailHtmlGenerator(UI.HTMLSettings settings)
            : base(settings)
        {
        }

        /// <summary>
        /// Base Generate clears Actions before calling this, so repeated generations do not stack
        /// duplicate sections.
        /// </summary>
        protected override void RegisterActions()
        {
            // List order is page order. Each function's returned tag is what the base removes and
            // rebuilds when that section overflows a page.
            Actions.AddRange(new Func<UI.TagBuilder, UI.HtmlTag>[]{
                Header,
                Title,
                Members,
                Reasons,
                AdditionalMaterials,
                ActionsWith,
                Signature});
        }

        /// <summary>
        /// Шапка
        /// </summary>
        /// <param name="builder"></param>
        /// <returns></returns>
        private UI.HtmlTag Header(UI.TagBuilder builder)
        {
            // Read at call time, because the base replaces CurrentPageDiv each time it opens a new
            // page.
            var divPageElement = Settings.CurrentPageDiv;
            var divHeader = builder.Create("div", divPageElement).Class("Header");
            var tableHeader = builder.Create("table", divHeader);// создаем строчку таблицы
            var tableHeaderTr1 = builder.Create("tr", tableHeader);// создаем строчку таблицы
            builder.Create("td", tableHeaderTr1).InnerText("В").Style("width", "1%").Style("vertical-align", "top");//ячейка
            // The statement is split at half the page width, then the pieces are joined back with
            // spaces into this one underlined cell. With PageWidth 800 the split width is 400.
            builder.Create("td", tableHeaderTr1).InnerText(string.Join(" ", Trimmer.Trim(Model.FailData.Statement.ToHTML(), Settings.PageWidth / 2)))
                .Class("BorderBottom");//ячейка
            var tableHeaderTr2 = builder.Create("tr", tableHeader);// создаем строчку таблицы
            builder.Create("td", tableHeaderTr2).Attribute("colspan", "2")
                .InnerText("(куда направляется заявление)").Class("Hint");//ячейка

            var tableHeaderTr3 = builder.Create("tr", tableHeader);// создаем строчку таблицы
            builder.Create("td", tableHeaderTr3).InnerText("от").Style("vertical-align", "top").Style("width", "20px");//ячейка
            builder.Create("td", tableHeaderTr3).InnerText(Model.FailData.GetFIO().ToHTML())
                .Class("BorderBottom");//ячейка
            var tableHeaderTr4 = builder.Create("tr", tableHeader);// создаем строчку таблицы
            builder.Create("td", tableHeaderTr4).Attribute("colspan", "2")
                .Class("Hint").InnerText("(Ф.И.О.)");//ячейка

            var tableHeaderTr5 = builder.Create("tr", tableHeader);// создаем строчку таблицы
            // The spanning cell runs under both the "от" label and the name column, giving the
            // job/phone line the full table width.
            builder.Create("td", tableHeaderTr5).Attribute("colspan", "2").
                InnerText(Model.FailData.GetJobPhone().ToHTML()).
                Class("BorderBottom");//ячейка
            var tableHeaderTr6 = builder.Create("tr", tableHeader);// создаем строчку таблицы
            builder.Create("td", tableHeaderTr6).Attribute("colspan", "2").
                InnerText("(должность, структурное подразделение, телефоны)")
                .Class("Hint");//ячейка

            // Only the outer div is returned, so an overflow removes the whole header table along
            // with it.
            return divHeader;
        }
        /// <summary>
        /// Заголовок документа
        /// </summary>
        /// <param name="builder"></param>
        /// <returns></returns>
        private UI.HtmlTag Title(UI.TagBuilder builder)
        {
            var divTitle = builder.Create("div", Settings.CurrentPageDiv).Class("Center");
            builder.Create("h3", divTitle).InnerText("Заявление");
            return divTitle;
        }
        /// <summary>
        /// Данные о членах семьи
        /// </summary>
        /// <param name="builder"></param>
        /// <returns></returns>
        private UI.HtmlTag Members(UI.TagBuilder builder)
        {
            var tableMember = builder.Create("table", Settings.CurrentPageDiv);
            var tableMemberTr1 = builder.Create("tr", tableMember);// создаем строчку таблицы
            builder.Create("td", tableMemberTr1).InnerText("Сообщаю, что я не имею возможности представить сведения о доходах, об имуществе и обязательствах имущественного характера своих:");
            var tableMemberTr2 = builder.Create("tr", tableMember);// создаем строчку таблицы
            builder.Create("td", tableMemberTr2)
                .InnerText(GetMembers().ToHTML()).Class("BorderBottom");//ячейка
            var tableMemberTr3 = builder.Create("tr", tableMember);// создаем строчку таблицы
            builder.Create("td", tableMemberTr3)
                .InnerText("(Ф.И.О. супруги, супруга и (или) несовершеннолетних детей)").Class("Hint");//ячейка
            return tableMember;
        }
        /// <summary>
        /// Раздел о причинах
        /// </summary>
        /// <param name="builder"></param>
        /// <returns></returns>
        private UI.HtmlTag Reasons(UI.TagBuilder builder)
        {
            // Matches the 125px width of the caption cell below. The first trimmed piece is sized
            // to the rest of the page: with PageWidth 800 it gets 675.
            var textWidth = 125;
            var trimmedText = Trimmer.Trim(Model.FailData.GetReason(),
                this.Settings.PageWidth - textWidth);
            var tableReason = builder.Create("table", Settings.CurrentPageDiv);
            var tableReasonTr1 = builder.Create("tr", tableReason);// создаем строчку таблицы
            builder.Create("td", tableReasonTr1).InnerText("в связи с тем, что").Style("width", "125px");
            // The first piece goes beside the caption. Index 0 assumes Trim yields at least one
            // piece.
            builder.Create("td", tableReasonTr1).InnerText(trimmedText[0].ToHTML())
                .Class("BorderBottom");//ячейка
            var tableReasonTr2 = builder.Create("tr", tableReason);// создаем строчку таблицы
            // An empty cell of the same width keeps the first hint line aligned under the reason
            // text rather than under the caption.
            builder.Create("td", tableReasonTr2).Style("width", string.Format("{0}px", textWidth));
            builder.Create("td", tableReasonTr2).Class("Hint")
                .InnerText("(указываются все причины и обстоятельства, необходимые для того, чтобы Комиссия");
            var tableReasonTr3 = builder.Create("tr", tableReason);// создаем строчку таблицы
            // Every piece after the first is rejoined into one row spanning both columns. If there
            // is only one piece, this row is underlined but empty.
            builder.Create("td", tableReasonTr3).Attribute("colspan", "2")
                .InnerText(string.Join(" ", trimmedText.Skip(1)).ToHTML())
                .Class("BorderBottom");//ячейка
            var tableReasonTr4 = builder.Create("tr", tableReason);// создаем строчку таблицы
            builder.Create("td", tableReasonTr4).Attribute("colspan", "2")
                .Class("Hint").InnerText("могла сделать вывод о том, что непредставление сведений носит объективный характер)");
            return tableReason;
        }
        /// <summary>
        /// Раздел о доп. материалах
        /// </summary>
        /// <param name="builder"></param>
        /// <returns></returns>
        private UI.HtmlTag AdditionalMaterials(UI.TagBuilder builder)
        {
            var tableAddDoc = builder.Create("table", Settings.CurrentPageDiv);
            var tableAddDocTr1 = builder.Create("tr", tableAddDoc);// создаем строчку таблицы
            builder.Create("td", tableAddDocTr1).Attribute("colspan", "2")
                .InnerText("К заявлению прилагаю следующие дополнительные материалы (в случае наличия):");
            // With materials, each gets its own underlined row "Num Document", and the hint row
            // appears only once, after the first. Three materials give: caption, material 1, hint,
            // material 2, material 3.
            if (Model.FailData.AdditionalMaterialsList.Count > 0)
            {
                for (int i = 0; i < Model.FailData.AdditionalMaterialsList.Count; i++)
                {
                    var allMatirals =
                        string.Concat(Model.FailData.AdditionalMaterialsList[i].Num, " ",
                        Model.FailData.AdditionalMaterialsList[i].Document);
                    tableAddDocTr1 = builder.Create("tr", tableAddDoc);// создаем строчку таблицы
                    builder.Create("td", tableAddDocTr1).Attribute("colspan", "2")
                        .InnerText(allMatirals.ToHTML())
                    .Class("BorderBottom");//ячейка
                    if (i == 0)
                    {
                        var tableAddDocTr2 = builder.Create("tr", tableAddDoc);// создаем строчку таблицы
                        builder.Create("td", tableAddDocTr2)
                        .InnerText("(указываются дополнительные материалы)").Class("Hint");//ячейка
                    }
                }
            }
            else
            {
                // With an empty list, a blank underlined line plus the hint is still printed, so
                // the form keeps a place to write materials by hand.
                tableAddDocTr1 = builder.Create("tr", tableAddDoc);// создаем строчку таблицы
                builder.Create("td", tableAddDocTr1).Attribute("colspan", "2")
                .InnerText(string.Empty.ToHTML())
                .Class("BorderBottom");//ячейка
                var tableAddDocTr2 = builder.Create("tr", tableAddDoc);// создаем строчку таблицы
                builder.Create("td", tableAddDocTr2)
                .InnerText("(указываются дополнительные материалы)").Class("Hint");//ячейка
            }
            return tableAddDoc;
        }
        /// <summary>
        /// Раздел о мерам
        /// </summary>
        /// <param name="builder"></param>
        /// <returns></returns>
        private UI.HtmlTag ActionsWith(UI.TagBuilder builder)
        {
            // The caption cell below is fixed at this width, so the first trimmed piece is sized
            // to PageWidth minus 360.
            var textWidth = 360;
            // Line breaks become spaces so the measures text reaches the Trimmer as a single line.
            var trimmedText = Trimmer.Trim(Model.FailData.SpecifiedInformation.Replace("\n", " ").Replace("\r", " "),
                this.Settings.PageWidth - textWidth);
            var tableActions = builder.Create("table", Settings.CurrentPageDiv);
            var tableActionsTr0 = builder.Create("tr", tableActions);// создаем строчку таблицы

            builder.Create("td", tableActionsTr0).Style("width", string.Format("{0}px", textWidth))
                .InnerText("Меры, принятые по представлению указанных сведений:");
            builder.Create("td", tableActionsTr0).InnerText(trimmedText[0].ToHTML())
                .Class("BorderBottom");//ячейка
            var tableActionsTr1 = builder.Create("tr", tableActions);// создаем строчку таблицы
            builder.Create("td", tableActionsTr1).InnerText(string.Join(" ", trimmedText.Skip(1)).ToHTML()).Attribute("colspan", "2")
                .Class("BorderBottom");//ячейка

            return tableActions;
        }
        /// <summary>
        /// Раздел о подписи и дате
        /// </summary>
        /// <param name="builder"></param>
        /// <returns></returns>
        private UI.HtmlTag Signature(UI.TagBuilder builder)
        {
            var tableSign = builder.Create("table", Settings.CurrentPageDiv)
                .Style("margin-top", "20px");
            var tableSignTr0 = builder.Create("tr", tableSign);// создаем строчку таблицы

            // The date is taken when the page is generated and formatted with the Russian culture,
            // giving a genitive month name followed by "г.".
            builder.Create("td", tableSignTr0).Class("Center").Class("BorderBottom").Style("width", "175px")
                .InnerText(DateTime.Now.ToString("dd MMMM yyyy г.", new System.Globalization.CultureInfo("ru-ru")));
            builder.Create("td", tableSignTr0);
            // The signature box is framed on all four sides through the border classes. The empty
            // cell between it and the date acts as a gap.
            builder.Create("td", tableSignTr0).Style("width", "400px").Style("height", "60px")
                .Class("BorderBottom").Class("BorderTop").Class("BorderLeft").Class("BorderRight");
            var tableSignTr1 = builder.Create("tr", tableSign);// создаем строчку таблицы

            builder.Create("td", tableSignTr1).Class("Hint")
                .InnerText("(Дата)");
            builder.Create("td", tableSignTr1);
            builder.Create("td", tableSignTr1).Class("Hint")
                    .InnerText("(подпись, фамилия и инициалы)");
            return tableSign;
        }

        /// <summary>
        /// For each person it appends whose_data, surname, name and patronymic in that order,
        /// passing ", " or " " as the separator. The result fills the single underlined members
        /// cell.
        /// </summary>
        private string GetMembers()
        {

            var membersStr = new StringBuilder();
            foreach (var person in Model.FailData.Persons)
            {
                membersStr.AppendWith(person.whose_data, ", ");
                membersStr.AppendWith(person.surname, " ");
                membersStr.AppendWith(person.name, " ");
                membersStr.AppendWith(person.patronymic, " ");
            }
            return membersStr.ToString();
        }

        private string GetDocs()
        {

            var docStr = new StringBuilder();
            foreach (var person in Model.FailData.AdditionalMaterialsList)
            {
                docStr.AppendWith(person.Document, ", ");
            }
            return docStr.ToString();
        }

        /// <summary>
        /// It adds nothing, but the base AppendFooterInternal still advances Settings.CurrentPage
        /// after calling it, so page ids keep counting.
        /// </summary>
        protected override void AppendFooter(UI.TagBuilder builder)
        {
        }

    }

}
