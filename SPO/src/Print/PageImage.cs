namespace SPO.Print
{
    // информация о графическом изображении страницы печати
    public class PageImage
    {
        // порядковый номер страницы
        public int page_num { get; set; }
        // количество qr-кодов на изображении
        public int qr_code_count { get; set; }
        // путь до каталога с изображениями печати
        public string dir_path { get; set; }
    }
}
