/*
 * Holds the GeoIP service address with default location values, plus string constants for
 * continent codes and for the field names in a GeoIP response.
 */
namespace GeoIP
{
    public class GeoIPData
    {
        public static readonly string url = "http://203.0.113.10/geoip";
        /// <summary>
        /// Static and writable, so these defaults can be replaced at run time; readers see these
        /// values until then.
        /// </summary>
        public static string country_code = "PC";
        public static string continent_code = "AS";
        public static string timezone = "Asia/Seoul";
    }

    // GeoIP WebReseponse에 있는 Data에서 이 클래스의 Constants를 Key값으로하여
    // detail data를 가져올 수 있다.
    
    public class CONTINENT_CODES{
        /// <summary>
        /// Two-letter continent codes, in the same form as the continent_code default above.
        /// </summary>
        public const string Africa = "AF";
        public const string Antarctica = "AN";
        public const string Asia = "AS";
        public const string Europe = "EU";
        public const string NorthAmerica = "NA";
        public const string Oceania = "OC";
        public const string SouthAmerica = "SA";
    }
    
    public class GEO_IP_KEY
    {
        public const string ip = "ip";
        public const string country_code = "country_code";
        public const string country_code3 = "country_code3";
        public const string country = "country";
        public const string region_code = "region_code";
        public const string region = "region";
        public const string city = "city";
        public const string postal_code = "postal_code";
        public const string continent_code = "continent_code";
        public const string latitude = "latitude";
        public const string longitude = "longitude";
        public const string dma_code = "dma_code";
        public const string area_code = "area_code";
        public const string asn = "asn";
        public const string isp = "isp";
        public const string timezone = "timezone";
    }
}
