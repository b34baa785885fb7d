/*
 * Holds the ISO 3166-1 country table as one packed string and turns it, on first use, into a
 * shared list of descriptors by cutting each entry at fixed positions. Countries hands out that
 * list and FindByAlpha2 searches it. SearchAnalyticsCriteria carries a descriptor as its country,
 * and WebmasterToolsService sends that country's three-letter code in lower case as a filter. The
 * descriptors' values are set only while the list is built; outside code can only read them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrameVel.BL.GWT
{
    /// <summary>
    /// A country of ISO 3166-1: its two- and three-letter codes, its numeric code and English name.
    /// Countries lists them all, by two-letter code.
    /// </summary>
    public class ISO3166CountryDescriptor
    {
        // Each entry: alpha-2, alpha-3, the three-digit numeric code, then the name.
        private const string Data =
              "ADAND020Andorra;AEARE784United Arab Emirates;AFAFG004Afghanistan;AGATG028Antigua and Barbuda;"
            + "AIAIA660Anguilla;ALALB008Albania;AMARM051Armenia;AOAGO024Angola;AQATA010Antarctica;"
            + "ARARG032Argentina;ASASM016American Samoa;ATAUT040Austria;AUAUS036Australia;AWABW533Aruba;"
            + "AXALA248Åland Islands;AZAZE031Azerbaijan;BABIH070Bosnia and Herzegovina;BBBRB052Barbados;"
            + "BDBGD050Bangladesh;BEBEL056Belgium;BFBFA854Burkina Faso;BGBGR100Bulgaria;BHBHR048Bahrain;"
            + "BIBDI108Burundi;BJBEN204Benin;BLBLM652Saint Barthélemy;BMBMU060Bermuda;BNBRN096Brunei Darussalam;"
            + "BOBOL068Bolivia, Plurinational State of;BQBES535Bonaire, Sint Eustatius and Saba;BRBRA076Brazil;"
            + "BSBHS044Bahamas;BTBTN064Bhutan;BVBVT074Bouvet Island;BWBWA072Botswana;BYBLR112Belarus;"
            + "BZBLZ084Belize;CACAN124Canada;CCCCK166Cocos (Keeling) Islands;"
            + "CDCOD180Congo, The Democratic Republic of the;CFCAF140Central African Republic;CGCOG178Congo;"
            + "CHCHE756Switzerland;CICIV384Côte d'Ivoire;CKCOK184Cook Islands;CLCHL152Chile;CMCMR120Cameroon;"
            + "CNCHN156China;COCOL170Colombia;CRCRI188Costa Rica;CUCUB192Cuba;CVCPV132Cabo Verde;CWCUW531Curaçao;"
            + "CXCXR162Christmas Island;CYCYP196Cyprus;CZCZE203Czechia;DEDEU276Germany;DJDJI262Djibouti;"
            + "DKDNK208Denmark;DMDMA212Dominica;DODOM214Dominican Republic;DZDZA012Algeria;ECECU218Ecuador;"
            + "EEEST233Estonia;EGEGY818Egypt;EHESH732Western Sahara;ERERI232Eritrea;ESESP724Spain;ETETH231Ethiopia;"
            + "FIFIN246Finland;FJFJI242Fiji;FKFLK238Falkland Islands (Malvinas);"
            + "FMFSM583Micronesia, Federated States of;FOFRO234Faroe Islands;FRFRA250France;GAGAB266Gabon;"
            + "GBGBR826United Kingdom;GDGRD308Grenada;GEGEO268Georgia;GFGUF254French Guiana;GGGGY831Guernsey;"
            + "GHGHA288Ghana;GIGIB292Gibraltar;GLGRL304Greenland;GMGMB270Gambia;GNGIN324Guinea;GPGLP312Guadeloupe;"
            + "GQGNQ226Equatorial Guinea;GRGRC300Greece;GSSGS239South Georgia and the South Sandwich Islands;"
            + "GTGTM320Guatemala;GUGUM316Guam;GWGNB624Guinea-Bissau;GYGUY328Guyana;HKHKG344Hong Kong;"
            + "HMHMD334Heard Island and McDonald Islands;HNHND340Honduras;HRHRV191Croatia;HTHTI332Haiti;"
            + "HUHUN348Hungary;IDIDN360Indonesia;IEIRL372Ireland;ILISR376Israel;IMIMN833Isle of Man;ININD356India;"
            + "IOIOT086British Indian Ocean Territory;IQIRQ368Iraq;IRIRN364Iran, Islamic Republic of;"
            + "ISISL352Iceland;ITITA380Italy;JEJEY832Jersey;JMJAM388Jamaica;JOJOR400Jordan;JPJPN392Japan;"
            + "KEKEN404Kenya;KGKGZ417Kyrgyzstan;KHKHM116Cambodia;KIKIR296Kiribati;KMCOM174Comoros;"
            + "KNKNA659Saint Kitts and Nevis;KPPRK408Korea, Democratic People's Republic of;"
            + "KRKOR410Korea, Republic of;KWKWT414Kuwait;KYCYM136Cayman Islands;KZKAZ398Kazakhstan;"
            + "LALAO418Lao People's Democratic Republic;LBLBN422Lebanon;LCLCA662Saint Lucia;LILIE438Liechtenstein;"
            + "LKLKA144Sri Lanka;LRLBR430Liberia;LSLSO426Lesotho;LTLTU440Lithuania;LULUX442Luxembourg;"
            + "LVLVA428Latvia;LYLBY434Libya;MAMAR504Morocco;MCMCO492Monaco;MDMDA498Moldova, Republic of;"
            + "MEMNE499Montenegro;MFMAF663Saint Martin (French part);MGMDG450Madagascar;MHMHL584Marshall Islands;"
            + "MKMKD807North Macedonia;MLMLI466Mali;MMMMR104Myanmar;MNMNG496Mongolia;MOMAC446Macao;"
            + "MPMNP580Northern Mariana Islands;MQMTQ474Martinique;MRMRT478Mauritania;MSMSR500Montserrat;"
            + "MTMLT470Malta;MUMUS480Mauritius;MVMDV462Maldives;MWMWI454Malawi;MXMEX484Mexico;MYMYS458Malaysia;"
            + "MZMOZ508Mozambique;NANAM516Namibia;NCNCL540New Caledonia;NENER562Niger;NFNFK574Norfolk Island;"
            + "NGNGA566Nigeria;NINIC558Nicaragua;NLNLD528Netherlands;NONOR578Norway;NPNPL524Nepal;NRNRU520Nauru;"
            + "NUNIU570Niue;NZNZL554New Zealand;OMOMN512Oman;PAPAN591Panama;PEPER604Peru;PFPYF258French Polynesia;"
            + "PGPNG598Papua New Guinea;PHPHL608Philippines;PKPAK586Pakistan;PLPOL616Poland;"
            + "PMSPM666Saint Pierre and Miquelon;PNPCN612Pitcairn;PRPRI630Puerto Rico;PSPSE275Palestine, State of;"
            + "PTPRT620Portugal;PWPLW585Palau;PYPRY600Paraguay;QAQAT634Qatar;REREU638Réunion;ROROU642Romania;"
            + "RSSRB688Serbia;RURUS643Russian Federation;RWRWA646Rwanda;SASAU682Saudi Arabia;"
            + "SBSLB090Solomon Islands;SCSYC690Seychelles;SDSDN729Sudan;SESWE752Sweden;SGSGP702Singapore;"
            + "SHSHN654Saint Helena, Ascension and Tristan da Cunha;SISVN705Slovenia;"
            + "SJSJM744Svalbard and Jan Mayen;SKSVK703Slovakia;SLSLE694Sierra Leone;SMSMR674San Marino;"
            + "SNSEN686Senegal;SOSOM706Somalia;SRSUR740Suriname;SSSSD728South Sudan;STSTP678Sao Tome and Principe;"
            + "SVSLV222El Salvador;SXSXM534Sint Maarten (Dutch part);SYSYR760Syrian Arab Republic;SZSWZ748Eswatini;"
            + "TCTCA796Turks and Caicos Islands;TDTCD148Chad;TFATF260French Southern Territories;TGTGO768Togo;"
            + "THTHA764Thailand;TJTJK762Tajikistan;TKTKL772Tokelau;TLTLS626Timor-Leste;TMTKM795Turkmenistan;"
            + "TNTUN788Tunisia;TOTON776Tonga;TRTUR792Türkiye;TTTTO780Trinidad and Tobago;TVTUV798Tuvalu;"
            + "TWTWN158Taiwan, Province of China;TZTZA834Tanzania, United Republic of;UAUKR804Ukraine;"
            + "UGUGA800Uganda;UMUMI581United States Minor Outlying Islands;USUSA840United States;UYURY858Uruguay;"
            + "UZUZB860Uzbekistan;VAVAT336Holy See (Vatican City State);VCVCT670Saint Vincent and the Grenadines;"
            + "VEVEN862Venezuela, Bolivarian Republic of;VGVGB092Virgin Islands, British;"
            + "VIVIR850Virgin Islands, U.S.;VNVNM704Viet Nam;VUVUT548Vanuatu;WFWLF876Wallis and Futuna;"
            + "WSWSM882Samoa;YEYEM887Yemen;YTMYT175Mayotte;ZAZAF710South Africa;ZMZMB894Zambia;ZWZWE716Zimbabwe";

        /// <summary>
        /// The list is parsed once, on the first read of Countries, and that same instance is
        /// returned after that; Lazy's default mode lets only one thread run the parse. Split(';')
        /// yields one entry per country, so no name may contain a semicolon, and the string must
        /// not end with one, since an empty entry would make Substring throw. Fields are cut by
        /// position, not by a separator: for "AFAFG004Afghanistan", 0-2 gives "AF", 2-5 gives
        /// "AFG", 5-8 gives "004" and the rest gives "Afghanistan", so names with commas or spaces
        /// need no quoting.
        /// </summary>
        private static readonly Lazy<List<ISO3166CountryDescriptor>> countries = new Lazy<List<ISO3166CountryDescriptor>>(
            () => Data.Split(';').Select(e => new ISO3166CountryDescriptor
            {
                Alpha2Code = e.Substring(0, 2),
                Alpha3Code = e.Substring(2, 3),
                NumericCode = e.Substring(5, 3),
                EnglishName = e.Substring(8)
            }).ToList());

        /// <summary>
        /// Every caller gets the same mutable list, in the order of the packed string, so adding,
        /// removing or reordering entries changes what every later caller and FindByAlpha2 see.
        /// </summary>
        public static List<ISO3166CountryDescriptor> Countries
        {
            // Lazy keeps a failure of its factory, so a malformed entry makes every read of
            // Countries throw the same exception rather than retrying the parse.
            get { return countries.Value; }
        }

        /// <summary>
        /// The two letters as written in the packed string; FindByAlpha2 matches on them.
        /// </summary>
        public string Alpha2Code { get; private set; }

        /// <summary>
        /// WebmasterToolsService lower-cases this code for its country filter, so Germany goes out
        /// as "deu".
        /// </summary>
        public string Alpha3Code { get; private set; }

        /// <summary>
        /// Kept as text so leading zeros survive: Afghanistan's is "004", where a number would give
        /// 4.
        /// </summary>
        public string NumericCode { get; private set; }

        /// <summary>
        /// Everything after the entry's first eight characters, commas included, as in "Korea,
        /// Republic of".
        /// </summary>
        public string EnglishName { get; private set; }

        /// <summary>
        /// The country with the two-letter code, in any case; null for none.
        /// </summary>
        public static ISO3166CountryDescriptor FindByAlpha2(string code)
        {
            // A linear scan in list order that returns the first match. The comparison ignores
            // case, so "de" finds Germany. A null or unknown code matches no entry and yields
            // null.
            return Countries.FirstOrDefault(c => string.Equals(c.Alpha2Code, code, StringComparison.OrdinalIgnoreCase));
        }
    }
}
