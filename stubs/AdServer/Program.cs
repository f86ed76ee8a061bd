// Stand-in for the promo server that LoadImage asks: serves on 127.0.0.1 the three requests it
// makes, answering with what it was started with.
// Usage: AdServer PORT STATUS LINK PNG-FILE
using System;
using System.IO;
using System.Net;
using System.Text;

namespace AdServer
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			int port = int.Parse(args[0]);
			byte[] status = Encoding.UTF8.GetBytes(args[1]), link = Encoding.UTF8.GetBytes(args[2]), image = File.ReadAllBytes(args[3]);
			var listener = new HttpListener();
			listener.Prefixes.Add($"http://127.0.0.1:{port}/");
			listener.Start();
			Console.WriteLine($"Promo server on http://127.0.0.1:{port}/");
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				string path = context.Request.Url.AbsolutePath;
				byte[] body = path.EndsWith("/getAdStatus") ? status : path.EndsWith("/getAdPs") ? link : path.EndsWith("/getAdImg") ? image : null;
				context.Response.StatusCode = body == null ? 404 : 200;
				if (body != null) context.Response.OutputStream.Write(body, 0, body.Length);
				context.Response.Close();
			}
		}
	}
}
