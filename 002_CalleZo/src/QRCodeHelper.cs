using System;
using System.Text;

namespace CalleZo
{
    /// <summary>
    /// Reads a meeting's QR code: the code carries "meeting id-..." as Base64 text.
    /// </summary>
    public static class QRCodeHelper
    {
        public static string Decrypt(string code)
        {
            return Encoding.UTF8.GetString(Convert.FromBase64String(code));
        }
    }
}
