/*
 * Sorts each page into one status class by its code divided by 100 and increments Total along with
 * it, so the five counters always add up to Total.
 */
namespace BrameVel.Spider.DB.Entities
{
    /// <summary>
    /// A crawl's pages counted by the class of their status code; Other holds the pages without
    /// one (not fetched) and the 1xx and unknown codes.
    /// </summary>
    public class PageStatusCounters
    {
        public enum StatusCodeEnum
        {
            NotParsed,
            _2xx,
            _3xx,
            _4xx,
            _5xx,
            Others
        }

        public int Status2xx { get; private set; }

        public int Status3xx { get; private set; }

        public int Status4xx { get; private set; }

        public int Status5xx { get; private set; }

        public int Other { get; private set; }

        public int Total { get; private set; }

        public static StatusCodeEnum GetStatusCodeFamily(int? statusCode)
        {
            // Dividing a nullable int keeps null, so a page without a code reaches case null; 404
            // / 100 = 4 gives _4xx, while 103 or 600 fall to Others.
            switch (statusCode / 100)
            {
                case null: return StatusCodeEnum.NotParsed;
                case 2: return StatusCodeEnum._2xx;
                case 3: return StatusCodeEnum._3xx;
                case 4: return StatusCodeEnum._4xx;
                case 5: return StatusCodeEnum._5xx;
                default: return StatusCodeEnum.Others;
            }
        }

        public void AddToPageStatusCounter(CrawledPage page)
        {
            Total++;
            switch (GetStatusCodeFamily(page.StatusCodeInt))
            {
                case StatusCodeEnum._2xx: Status2xx++; break;
                case StatusCodeEnum._3xx: Status3xx++; break;
                case StatusCodeEnum._4xx: Status4xx++; break;
                case StatusCodeEnum._5xx: Status5xx++; break;
                // NotParsed has no counter of its own, so it lands here together with Others.
                default: Other++; break;
            }
        }
    }
}
