// ZENTAREL SOFIXCAN OmegaEye 装置の代替 (stand-in)。
// mono OmegaEyeDevice.exe <port> <device.json>
// 127.0.0.1:<port> で OmegaEye V3 の HTTP インタフェースを、JSON ファイル
// {"version", "name", "state", "settings": {"<N>": {"results": [新しい順], "data": [...]}}} から答える。
// 待ち受けを始めると 1 行書き、標準入力が終わると終了する。
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json.Linq;

namespace OmegaEyeDevice
{
    /// <summary>
    /// OmegaEye 装置の代替
    /// </summary>
    internal class Program
    {
        private static void Main(string[] args)
        {
            var device = JObject.Parse(File.ReadAllText(args[1]));
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{args[0]}/");
            listener.Start();
            new Thread(() => Serve(listener, device)) { IsBackground = true }.Start();
            Console.WriteLine("OmegaEye device listening on http://127.0.0.1:{0}/", args[0]);

            while (Console.ReadLine() != null)
            {
            }
        }

        private static void Serve(HttpListener listener, JObject device)
        {
            while (true)
            {
                var context = listener.GetContext();
                string body = Answer(device, context.Request, out int status);
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// 要求に対する応答本文を、装置ファイルの内容から求める。
        /// </summary>
        private static string Answer(JObject device, HttpListenerRequest request, out int status)
        {
            status = 200;
            var setting = device["settings"]?[request.QueryString["setting"] ?? string.Empty];
            switch (request.Url.AbsolutePath)
            {
                case "/v3/measurement/state":
                    return (string)device["state"];
                case "/v3/system/information":
                    return new JObject { ["version"] = device["version"], ["name"] = device["name"] }.ToString();
                case "/v3/measurement/results" when setting != null:
                    return new JArray(setting["results"].Take(int.Parse(request.QueryString["count"]))).ToString();
                case "/v3/measurement/data" when setting != null:
                    return setting["data"].ToString();
                default:
                    status = 404;
                    return string.Empty;
            }
        }
    }
}
