/*
 * Groups per-request values (user agent, URL, referer, content type, base code) with two flags
 * defaulting true and a language id.
 */
namespace ypbrowser
{
    public class accessSet
    {
        public string userAgent { get; set; }
        public string url { get; set; }
        public string referer { get; set; }
        public string contentType;
        public string baseCode;

        public bool priceList = true;
        public bool forcedLang = true;
        public string langId;
        public string modeYBR = "YBR125";
    }
}
