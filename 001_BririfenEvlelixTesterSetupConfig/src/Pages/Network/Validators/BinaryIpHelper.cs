/*
 * Turns a dotted IPv4 string into one string of binary digits, eight per octet. It splits on dots,
 * skips blank parts, and left-pads each part's base-2 text with zeros. If any non-blank part is
 * not all digits, the whole result is an empty string.
 */
using System;
using System.Linq;
using System.Text;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Pages.Network.Validators
{    
    public static class BinaryIpHelper
    {
        private const int BitsInByte = 8;

        public static string GetBinaryIpv4(string ipv4)
        {
            var ipParts = ipv4.Split('.');
            var res = new StringBuilder();
            foreach (string ipPart in ipParts)
            {
                if (!string.IsNullOrWhiteSpace(ipPart))
                {
                    if(!ipPart.IsValidNumerical())
                    {
                        return string.Empty;
                    }

                    var binaryIpPart = Convert.ToString(Convert.ToInt16(ipPart), 2);
                    var binaryIpPartWithAddedZeros = new StringBuilder();
                    
                    // Pads only up to eight digits, so "10" gives "1010" plus four zeros,
                    // "00001010", while "192" gives "11000000" and gets no padding.
                    while (binaryIpPartWithAddedZeros.Length + binaryIpPart.Length < BitsInByte)
                    {
                        binaryIpPartWithAddedZeros.Append("0");
                    }

                    res.Append($"{binaryIpPartWithAddedZeros}{binaryIpPart}");
                }
            }

            return res.ToString();
        }
    }
}
