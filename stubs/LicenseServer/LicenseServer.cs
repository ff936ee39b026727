// 许可证服务器的替身(stand-in)：厂商的注册服务器在此不可得，本程序在本机代替它，供示例和测试使用。
// 它读取提交的表单(code, cpuid, did 或 code, type)，总是拒绝注册：Respcode 不为 "0"，
// Respdesc 指出提交的注册码。它从不应答成功，没有任何注册码、设置或路径能让注册通过。
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;

namespace Ralvator.Reg.Stubs
{
    /// <summary>
    /// 许可证服务器替身，总是拒绝
    /// </summary>
    public static class LicenseServer
    {
        /// <summary>
        /// 在 http://*:port/ 上开始应答
        /// </summary>
        /// <param name="port">端口</param>
        /// <returns>监听器，Stop 即停止</returns>
        public static HttpListener Start(int port)
        {
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add("http://*:" + port + "/");
            listener.Start();
            Thread thread = new Thread(() => Serve(listener));
            thread.IsBackground = true;
            thread.Start();
            return listener;
        }

        private static void Serve(HttpListener listener)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }

                string body;
                using (StreamReader reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                Console.WriteLine(context.Request.Url + " " + body);

                string code = "";
                foreach (string pair in body.Split('&'))
                {
                    if (pair.StartsWith("code="))
                    {
                        code = Uri.UnescapeDataString(pair.Substring(5));
                    }
                }

                string json = JsonConvert.SerializeObject(new { Respcode = "1", Result = "", Respdesc = "注册码" + code + "无效" });
                byte[] answer = Encoding.UTF8.GetBytes(json);
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(answer, 0, answer.Length);
                context.Response.Close();
            }
        }

        private static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            Start(port);
            Console.WriteLine("许可证服务器替身：http://*:" + port + "/，总是拒绝");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}
