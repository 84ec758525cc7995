/*
 * PrintResult pairs generated HTML with its Model and a closing tag that defaults to "</div>".
 * PageImage records a page number, that page's QR code count and the folder its image is written
 * to.
 */
using RALVOTRO.DataClass;

namespace RALVOTRO.UI
{
    public class PrintResult
    {
        public PrintResult()
        {
            ClosingTag = "</div>";
        }

        public string Html { get; set; }

        public Model PrintModel { get; set; }

        public string ClosingTag { get; set; }

    }

    /// <summary>
    /// 印出之圖檔類別，存放圖檔路徑
    /// </summary>
    public class PageImage
    {

        /// <summary>
        /// 第幾頁
        /// </summary>
        public int page_num { get; set; }


        /// <summary>
        /// 該頁QR CODE數量
        /// </summary>
        public int qr_code_count { get; set; }

        /// <summary>
        /// 輸出Image的資料夾
        /// </summary>
        public string dir_path { get; set; }
    }
}
