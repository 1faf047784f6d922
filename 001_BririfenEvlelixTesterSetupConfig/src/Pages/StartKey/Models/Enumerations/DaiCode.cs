namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.StartKey.Models.Enumerations
{
    public enum DaiCode
    {
        NotFound = -1,
        /// <summary>
        /// Germany
        /// </summary>
        DE = 200,
        /// <summary>
        /// Albania
        /// </summary>
        AL = 511,
        /// <summary>
        /// Azerbaijan
        /// </summary>
        AZ = 512,
        /// <summary>
        /// Belgium
        /// </summary>
        BE = 513,                
        /// <summary>
        /// Bulgaria
        /// </summary>
        BG = 515,
        /// <summary>
        /// Armenia
        /// </summary>
        AM = 516,                
        /// <summary>
        /// Denmark
        /// </summary>
        DK = 517,                
        /// <summary>
        /// Faroe Islands
        /// </summary>
        FO = 518,                
        /// <summary>
        /// Greenland
        /// </summary>
        GL = 519,                
        /// <summary>
        /// Moldova
        /// </summary>
        MD = 520,                
        /// <summary>
        /// Georgia
        /// </summary>
        GE = 521,                
        /// <summary>
        /// Estonia
        /// </summary>
        EE = 523,
        /// <summary>
        /// Russia
        /// </summary>
        RU = 524,                
        /// <summary>
        /// Latvia
        /// </summary>
        LV = 525,                
        /// <summary>
        /// Ukraine
        /// </summary>
        UA = 526,                
        /// <summary>
        /// Lithuania
        /// </summary>
        LT = 527,                
        /// <summary>
        /// Belarus
        /// </summary>
        BY = 528,
        /// <summary>
        /// Finland
        /// </summary>
        FI = 529,                
        /// <summary>
        /// France
        /// </summary>
        FR = 531,
        AD = 533,
        /// <summary>
        /// Greek
        /// </summary>
        GR = 535,
        /// <summary>
        /// Great Britain
        /// </summary>
        GB = 537,                
        /// <summary>
        /// Saint Helena
        /// </summary>
        SH = 538,                
        /// <summary>
        /// Ireland
        /// </summary>
        IE = 539,                
        /// <summary>
        /// IO
        /// </summary>
        IO = 540,                
        /// <summary>
        /// Iceland
        /// </summary>
        IS = 541,
        /// <summary>
        /// Croatia
        /// </summary>
        HR = 542,
        /// <summary>
        /// Italy
        /// </summary>
        IT = 543,
        /// <summary>
        /// Vatican City
        /// </summary>
        VA = 544,                
        /// <summary>
        /// Slovenia
        /// </summary>
        SI = 546,
        /// <summary>
        /// Luxembourg
        /// </summary>
        LU = 547,
        /// <summary>
        /// Malta
        /// </summary>
        MT = 549,                
        /// <summary>
        /// Macedonia
        /// </summary>
        MK = 550,
        /// <summary>
        /// Gibraltar
        /// </summary>
        GI = 551,
        /// <summary>
        /// Montenegro
        /// </summary>
        ME = 552,
        /// <summary>
        /// Netherlands
        /// </summary>
        NL = 553,                
        /// <summary>
        /// Serbia
        /// </summary>
        RS = 554,
        /// <summary>
        /// Norway
        /// </summary>
        NO = 555,
        /// <summary>
        /// Austria
        /// </summary>
        AT = 557,
        /// <summary>
        /// Bosnia
        /// </summary>
        BA = 558,
        /// <summary>
        /// Poland
        /// </summary>
        PL = 559,                
        /// <summary>
        /// Portugal
        /// </summary>
        PT = 561,
        /// <summary>
        /// Romania
        /// </summary>
        RO = 567,
        /// <summary>
        /// Sweden
        /// </summary>
        SE = 569,
        /// <summary>
        /// Switzerland
        /// </summary>
        CH = 571,
        /// <summary>
        /// Czech
        /// </summary>
        CZ = 576,
        /// <summary>
        /// Spain
        /// </summary>
        ES = 577,
        /// <summary>
        /// Slovakia
        /// </summary>
        SK = 580,                
        /// <summary>
        /// Turkey
        /// </summary>
        TR = 581,                
        /// <summary>
        /// Hungary
        /// </summary>
        HU = 583,
        /// <summary>
        /// Egypt
        /// </summary>
        EG = 601,
        /// <summary>
        /// Gabon
        /// </summary>
        GA = 603,                
        /// <summary>
        /// Central African Republic
        /// </summary>
        CF = 604,
        /// <summary>
        /// Ethiopia
        /// </summary>
        ET = 605,
        /// <summary>
        /// Eritrea
        /// </summary>
        ER = 606,
        /// <summary>
        /// Algeria
        /// </summary>
        DZ = 607,
        /// <summary>
        /// Angola
        /// </summary>
        AO = 609,
        /// <summary>
        /// Gambia
        /// </summary>
        GM = 611,
        /// <summary>
        /// Ghana
        /// </summary>
        GH = 613,
        /// <summary>Burkina Faso</summary>
        BF = 614,
        /// <summary>
        /// Guinea-Bissau
        /// </summary>
        GW = 615,
        /// <summary>
        /// Guinea
        /// </summary>
        GN = 616,                
        /// <summary>
        /// Sao Tome and Principe
        /// </summary>
        ST = 617,                
        /// <summary>
        /// Equatorial Guinea
        /// </summary>
        GQ = 619,                
        /// <summary>
        /// Cabo Verde
        /// </summary>
        CV = 620,                
        /// <summary>
        /// Chad
        /// </summary>
        TD = 622,
        /// <summary>
        /// Cameroon
        /// </summary>
        CM = 623,
        /// <summary>
        /// United Nations - Western Sahara
        /// </summary>
        EH = 626,
        /// <summary>
        /// Kenya
        /// </summary>
        KE = 627,
        /// <summary>
        /// Uganda
        /// </summary>
        UG = 629,                
        /// <summary>
        /// Congo, Democratic Republic of the
        /// </summary>
        CD = 631,
        /// <summary>
        /// Congo, Republic of the
        /// </summary>
        CG = 632,                
        /// <summary>
        /// Liberia
        /// </summary>
        LR = 633,
        /// <summary>
        /// CI Ivory Coast
        /// </summary>
        CI = 634,
        /// <summary>
        /// Libya
        /// </summary>
        LY = 635,
        /// <summary>
        /// Madagascar
        /// </summary>
        MG = 637,                
        /// <summary>
        /// Comoros
        /// </summary>
        KM = 638,                
        /// <summary>
        /// Réunion
        /// </summary>
        RE = 639,                
        /// <summary>
        /// Morocco
        /// </summary>
        MA = 641,
        /// <summary>
        /// Eswatini
        /// </summary>
        SZ = 642,
        /// <summary>
        /// Nigeria
        /// </summary>
        NG = 643,
        /// <summary>
        /// Niger
        /// </summary>
        NE = 644,                
        /// <summary>
        /// Mayotte
        /// </summary>
        YT = 646,                
        /// <summary>
        /// Mozambique
        /// </summary>
        MZ = 647,                
        /// <summary>
        /// Zimbabwe
        /// </summary>
        ZW = 649,                
        /// <summary>
        /// Zambia
        /// </summary>
        ZM = 650,                
        /// <summary>
        /// Malawi
        /// </summary>
        MW = 651,                
        /// <summary>
        /// Rwanda
        /// </summary>
        RW = 653,
        /// <summary>
        /// Burundi
        /// </summary>
        BI = 654,
        /// <summary>
        /// Mauritius
        /// </summary>
        MU = 661,                
        /// <summary>
        /// Seychelles
        /// </summary>
        SC = 662,                
        /// <summary>
        /// Sierra Leone
        /// </summary>
        SL = 663,
        /// <summary>
        /// Djibouti
        /// </summary>
        DJ = 667,
        /// <summary>
        /// Somalia
        /// </summary>
        SO = 669,                
        /// <summary>
        /// Sudan
        /// </summary>
        SD = 673,
        /// <summary>
        /// South Africa
        /// </summary>
        ZA = 675,                
        /// <summary>
        /// Botswana
        /// </summary>
        BW = 676,                
        /// <summary>
        /// Namibia
        /// </summary>
        NA = 677,                
        /// <summary>
        /// Lesotho
        /// </summary>
        LS = 678,
        /// <summary>
        /// Tanzania
        /// </summary>
        TZ = 679,
        /// <summary>
        /// Togo
        /// </summary>
        TG = 681,
        /// <summary>
        /// Benin
        /// </summary>
        BJ = 682,                
        /// <summary>
        /// Tunisia
        /// </summary>
        TN = 683,
        /// <summary>
        /// South Sudan
        /// </summary>
        SS = 684,
        /// <summary>
        /// Mauritania
        /// </summary>
        MR = 685,                
        /// <summary>
        /// Senegal
        /// </summary>
        SN = 686,                
        /// <summary>
        /// Mali
        /// </summary>
        ML = 687,                
        /// <summary>
        /// Canada
        /// </summary>
        CA = 701,                
        /// <summary>
        /// the Virgin Islands
        /// </summary>
        VI = 703,
        /// <summary>
        /// USA
        /// </summary>
        US = 705,
        /// <summary>
        /// Virgin Islands, US Puerto Rico
        /// </summary>
        PR = 706,
        /// <summary>
        /// Saint Pierre and Miquelon
        /// </summary>
        PM = 719,                
        /// <summary>
        /// Sint Maarten
        /// </summary>
        SX = 720,
        /// <summary>
        /// Curaçao
        /// </summary>
        CW = 721,                
        /// <summary>
        /// Aruba
        /// </summary>
        AW = 722,
        /// <summary>
        /// Costa Rica
        /// </summary>
        CR = 723,
        /// <summary>
        /// the Virgin Islands, British
        /// </summary>
        VG = 724,                
        /// <summary>
        /// Dominican Republic
        /// </summary>
        DO = 725,                
        /// <summary>
        /// Guatemala
        /// </summary>
        GT = 727,
        /// <summary>Haiti</summary>
        HT = 729,
        /// <summary>
        /// Belize
        /// </summary>
        BZ = 731,                
        /// <summary>
        /// Honduras
        /// </summary>
        HN = 733,
        /// <summary>
        /// Cuba
        /// </summary>
        CU = 735,
        /// <summary>
        /// Mexico
        /// </summary>
        MX = 737,
        /// <summary>
        /// Nicaragua
        /// </summary>
        NI = 739,
        /// <summary>
        /// Panama
        /// </summary>
        PA = 741,
        /// <summary>Bonaire, Sint Eustatius and Saba</summary>
        BQ = 744,
        /// <summary>
        /// Saint Barthelemy
        /// </summary>
        BL = 745,                
        /// <summary>
        /// Saint Martin (French part)
        /// </summary>
        MF = 746,                
        /// <summary>
        /// El Salvador
        /// </summary>
        SV = 747,                
        /// <summary>
        /// Bahamas
        /// </summary>
        BS = 749,
        /// <summary>
        /// Barbados
        /// </summary>
        BB = 751,
        /// <summary>
        /// Jamaica
        /// </summary>
        JM = 753,
        /// <summary>
        /// the Cayman Islands
        /// </summary>
        KY = 754,
        /// <summary>
        /// the Turks and Caicos Islands
        /// </summary>
        TC = 755,
        /// <summary>
        /// Trinidad and Tobago
        /// </summary>
        TT = 757,                
        /// <summary>
        /// Grenada
        /// </summary>
        GD = 761,
        /// <summary>
        /// Bermuda
        /// </summary>
        BM = 763,
        /// <summary>
        /// Guadeloupe
        /// </summary>
        GP = 765,
        /// <summary>
        /// Dominica
        /// </summary>
        DM = 766,
        /// <summary>
        /// Martinique
        /// </summary>
        MQ = 767,
        /// <summary>
        /// Saint Lucia
        /// </summary>
        LC = 768,
        /// <summary>
        /// Saint Vincent and the Grenadines
        /// </summary>
        VC = 769,
        /// <summary>
        /// Antigua and Barbuda
        /// </summary>
        AG = 770,
        /// <summary>
        /// Argentina
        /// </summary>
        AR = 771,
        /// <summary>
        /// Falkland Islands
        /// </summary>
        FK = 772,
        /// <summary>
        /// Bolivia
        /// </summary>
        BO = 773,
        /// <summary>
        /// Brazil
        /// </summary>
        BR = 775,
        /// <summary>
        /// Chile
        /// </summary>
        CL = 777,
        /// <summary>
        /// Ecuador
        /// </summary>
        EC = 779,
        /// <summary>
        /// Guyana
        /// </summary>
        GY = 781,
        /// <summary>
        /// French Guiana
        /// </summary>
        GF = 783,
        /// <summary>
        /// Colombia
        /// </summary>
        CO = 785,
        /// <summary>
        /// Paraguay
        /// </summary>
        PY = 787,
        /// <summary>
        /// Peru
        /// </summary>
        PE = 789,
        /// <summary>
        /// Suriname
        /// </summary>
        SR = 791,
        /// <summary>
        /// Uruguay
        /// </summary>
        UY = 793,
        /// <summary>
        /// Venezuela
        /// </summary>
        VE = 795,
        /// <summary>
        /// Afghanistan
        /// </summary>
        AF = 803,
        /// <summary>
        /// Bahrain
        /// </summary>
        BH = 805,
        /// <summary>
        /// Palestine
        /// </summary>
        PS = 806,
        /// <summary>
        /// Qatar
        /// </summary>
        QA = 807,
        /// <summary>Bhutan</summary>
        BT = 809,
        /// <summary>
        /// Khazakstan
        /// </summary>
        KZ = 810,
        /// <summary>
        /// Myanmar
        /// </summary>
        MM = 811,
        /// <summary>
        /// Kyrgyzstan
        /// </summary>
        KG = 812,
        /// <summary>
        /// Brunei Darussalam
        /// </summary>
        BN = 813,
        /// <summary>
        /// Tajikistan
        /// </summary>
        TJ = 814,
        /// <summary>
        /// Sri Lanka
        /// </summary>
        LK = 815,
        /// <summary>
        /// Turkmenistan
        /// </summary>
        TM = 816,
        /// <summary>
        /// China, Republic
        /// </summary>
        TW = 817,
        /// <summary>
        /// Uzbekistan
        /// </summary>
        UZ = 818,
        /// <summary>
        /// China, People's Republic China
        /// </summary>
        CN = 819,
        /// <summary>
        /// Cyprus
        /// </summary>
        CY = 821,
        /// <summary>
        /// Hong Kong
        /// </summary>
        HK = 823,
        /// <summary>
        /// Macau
        /// </summary>
        MO = 824,
        /// <summary>
        /// India
        /// </summary>
        IN = 825,
        /// <summary>
        /// Indonesia
        /// </summary>
        ID = 831,
        /// <summary>
        /// Iraq
        /// </summary>
        IQ = 833,
        /// <summary>
        /// Iran
        /// </summary>
        IR = 835,
        /// <summary>
        /// Israel
        /// </summary>
        IL = 837,
        /// <summary>
        /// Japan
        /// </summary>
        JP = 839,
        /// <summary>
        /// Yemen
        /// </summary>
        YE = 841,
        /// <summary>
        /// Jordan
        /// </summary>
        JO = 843,
        /// <summary>
        /// Cambodia
        /// </summary>
        KH = 845,
        /// <summary>
        /// Korea, Republic of Korea (South Korea)
        /// </summary>
        KR = 847,
        /// <summary>
        /// Korea, Democratic Peopls's Republic of Korea (North Korea)
        /// </summary>
        KP = 848,
        /// <summary>
        /// Kuwait
        /// </summary>
        KW = 849,
        /// <summary>Lao People's Democratic Republic</summary>
        LA = 851,
        /// <summary>
        /// Lebanon
        /// </summary>
        LB = 853,
        /// <summary>
        /// Malaysia
        /// </summary>
        MY = 855,
        /// <summary>
        /// Maldives
        /// </summary>
        MV = 857,
        /// <summary>
        /// Oman
        /// </summary>
        OM = 861,
        /// <summary>
        /// Timor-Leste
        /// </summary>
        TL = 862,
        /// <summary>
        /// Mongolia
        /// </summary>
        MN = 863,
        /// <summary>
        /// Nepal
        /// </summary>
        NP = 865,
        /// <summary>
        /// Pakistan
        /// </summary>
        PK = 867,
        /// <summary>
        /// Bangladesh
        /// </summary>
        BD = 868,
        /// <summary>
        /// Philippines
        /// </summary>
        PH = 869,
        /// <summary>
        /// Saudi Arabis
        /// </summary>
        SA = 873,
        /// <summary>
        /// Singapore
        /// </summary>
        SG = 875,
        /// <summary>Syrian Arab Republic</summary>
        SY = 877,
        /// <summary>
        /// Thailand
        /// </summary>
        TH = 879,
        /// <summary>
        /// Viet Nam
        /// </summary>
        VN = 882,
        /// <summary>
        /// United Arab Emirates
        /// </summary>
        AE = 883,
        /// <summary>
        /// Australia
        /// </summary>
        AU = 901,
        /// <summary>
        /// Papua New Guinea
        /// </summary>
        PG = 915,
        /// <summary>
        /// Tuvalu
        /// </summary>
        TV = 917,
        /// <summary>
        /// Solomon Islands
        /// </summary>
        SB = 918,
        /// <summary>
        /// New Zealand
        /// </summary>
        NZ = 919,
        /// <summary>
        /// Nauru
        /// </summary>
        NR = 920,
        /// <summary>
        /// Kiribati
        /// </summary>
        KI = 921,
        /// <summary>
        /// American Samoa
        /// </summary>
        AS = 922,
        /// <summary>
        /// French Polynesia
        /// </summary>
        PF = 923,
        /// <summary>
        /// New Caledonia
        /// </summary>
        NC = 924,
        /// <summary>
        /// Fiji
        /// </summary>
        FJ = 925,
        /// <summary>
        /// Tonga
        /// </summary>
        TO = 926,
        /// <summary>
        /// Samoa
        /// </summary>
        WS = 927,
        /// <summary>
        /// Vanuatu
        /// </summary>
        VU = 928,
        /// <summary>
        /// Wallis and Futuna
        /// </summary>
        WF = 931,
        /// <summary>
        /// Pitcairn
        /// </summary>
        PN = 932,
        /// <summary>
        /// Marshall Islands
        /// </summary>
        MH = 933,
        /// <summary>
        /// Micronesia, Federated States of
        /// </summary>
        FM = 934,
    }
}
