using System;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;

public static class DranetixHttpUtils
{
    static readonly HttpClient s_client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    /// <summary>
    /// DES-CBC with PKCS7, key and IV both the first 8 UTF-8 bytes of <paramref name="key"/>; the result is
    /// Base64, escaped to travel in a query string.
    /// </summary>
    public static string EncryptDES(string text, string key)
    {
        byte[] k = Encoding.UTF8.GetBytes(key);
        Array.Resize(ref k, 8);
        using (DES des = DES.Create())
        {
            des.Key = k;
            byte[] data = des.EncryptCbc(Encoding.UTF8.GetBytes(text), k, PaddingMode.PKCS7);
            return Uri.EscapeDataString(Convert.ToBase64String(data));
        }
    }

    /// <summary>
    /// POSTs an empty body to <paramref name="url"/>; the callback runs on the main loop with the response
    /// body, or "" on a non-2xx status, an error or a timeout.
    /// </summary>
    public static void PostHttp(string url, Action<string> callback)
    {
        Task.Run(async () =>
        {
            string body = "";
            try
            {
                using (HttpResponseMessage resp = await s_client.PostAsync(url, new ByteArrayContent(new byte[0])))
                {
                    if (resp.IsSuccessStatusCode)
                        body = await resp.Content.ReadAsStringAsync();
                }
            }
            catch (Exception)
            {
            }
            MainLogic.Instance.Post(() => callback(body));
        });
    }
}
