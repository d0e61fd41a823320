/*
 * Holds a public key as an XML string constant, with hexadecimal Modulus and Exponent elements
 * inside a root element.
 */
namespace DbModels.NetWorks
{
    public static class StaticInfos
    {
        public const string publicKey = "<root>\r\n" +
                                           "<Modulus>B61AD55C01873BE7ABDF2825D962B4C670D2244AD57D14C8048CEF4B0FF91F191182ED2D3F37D2891B10E21B075535AD8B71BD90020057B73A17478397F3EDF72B1F338979F05596E0993189E65F79A63BE7A477AA50E3141C580A5C582C47008E564394B41E50BB1D7A3AA267F9E75646782B63971AD4DE8CD02D4466DD49E7</Modulus>\r\n"
                                      + "<Exponent>010001</Exponent>\r\n" 
                                      + "</root>";
    }
}
