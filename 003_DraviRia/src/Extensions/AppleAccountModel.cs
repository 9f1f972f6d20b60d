using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Newtonsoft.Json.Linq;

namespace Extensions
{
    /// <summary>
    /// The account Apple's web sign-in hands back to the app's callback address (sign-in with Apple is switched off in this app).
    /// </summary>
    public class AppleAccountModel
    {
        public string Token { get; set; }
        public AppleIdToken IdToken { get; set; }

        /// <summary>Reads the callback address's id_token, whose payload carries the nonce the sign-in was started with.</summary>
        public static AppleAccountModel FromUrl(string url)
        {
            var query = new Uri(url).Query.TrimStart('?').Split('&')
                .Select(p => p.Split(new[] { '=' }, 2))
                .ToDictionary(p => p[0], p => p.Length > 1 ? Uri.UnescapeDataString(p[1]) : "");
            query.TryGetValue("id_token", out var token);
            var payload = token.Split('.')[1].Replace('-', '+').Replace('_', '/');
            payload = payload.PadRight(payload.Length + (4 - payload.Length % 4) % 4, '=');
            var claims = JObject.Parse(Encoding.UTF8.GetString(Convert.FromBase64String(payload)));
            return new AppleAccountModel { Token = token, IdToken = new AppleIdToken { Nonce = (string)claims["nonce"], Email = (string)claims["email"] } };
        }
    }

    public class AppleIdToken
    {
        public string Nonce { get; set; }
        public string Email { get; set; }
    }

    public static class Util
    {
        public static string GenerateState() => Random(16);
        public static string GenerateNonce() => Random(32);

        static string Random(int bytes)
        {
            var data = new byte[bytes];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(data);
            }
            return string.Concat(data.Select(b => b.ToString("x2")));
        }
    }
}
