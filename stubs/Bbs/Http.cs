// Stand-in for the outside board library: HTTP reads and posts with the kept cookies.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Bbs
{
	internal static class Http
	{
		/// <summary>
		/// Reads url as text. With a modified time from an earlier read it asks If-Modified-Since
		/// and updates the time: 304 throws BbsNotModifiedException, 404 BbsAboneException.
		/// </summary>
		public static string Get(string url, Encoding enc, ref DateTime modified)
		{
			var req = Request(url);
			if (modified != DateTime.MinValue)
				req.IfModifiedSince = modified;
			try
			{
				using (var res = (HttpWebResponse)req.GetResponse())
				{
					if (res.StatusCode == HttpStatusCode.NotModified)
						throw new BbsNotModifiedException();
					modified = res.LastModified;
					return Read(req, res, enc);
				}
			}
			catch (WebException ex)
			{
				throw Error(ex);
			}
		}

		public static string Get(string url, Encoding enc)
		{
			var none = DateTime.MinValue;
			return Get(url, enc, ref none);
		}

		/// <summary>Posts the form (name, value, name, value...) encoded in enc.</summary>
		public static string Post(string url, Encoding enc, string referer, params string[] form)
		{
			var pairs = new List<string>();
			for (int i = 0; i + 1 < form.Length; i += 2)
			{
				var bytes = enc.GetBytes(form[i + 1] ?? "");
				pairs.Add(form[i] + "=" + Encoding.ASCII.GetString(WebUtility.UrlEncodeToBytes(bytes, 0, bytes.Length)));
			}
			var body = Encoding.ASCII.GetBytes(string.Join("&", pairs));

			var req = Request(url);
			req.Method = "POST";
			req.Referer = referer;
			req.ContentType = "application/x-www-form-urlencoded";
			req.ContentLength = body.Length;
			try
			{
				using (var s = req.GetRequestStream())
					s.Write(body, 0, body.Length);
				using (var res = (HttpWebResponse)req.GetResponse())
					return Read(req, res, enc);
			}
			catch (WebException ex)
			{
				throw Error(ex);
			}
		}

		/// <summary>Post body to plain text: &lt;br&gt; to a line break, tags dropped, entities decoded.</summary>
		public static string ToText(string html)
		{
			var text = Regex.Replace(html, "<br>", "\r\n", RegexOptions.IgnoreCase);
			text = Regex.Replace(text, "<[^>]*>", "");
			return text.Replace("&gt;", ">").Replace("&lt;", "<").Replace("&quot;", "\"").Replace("&amp;", "&");
		}

		static HttpWebRequest Request(string url)
		{
			var req = (HttpWebRequest)WebRequest.Create(url);
			req.CookieContainer = new CookieContainer();
			List<Cookie> cookies;
			if (Cookies.Items != null && Cookies.Items.TryGetValue(req.RequestUri.Host, out cookies))
			{
				foreach (var c in cookies)
					req.CookieContainer.Add(req.RequestUri, c);
			}
			return req;
		}

		static string Read(HttpWebRequest req, HttpWebResponse res, Encoding enc)
		{
			var got = req.CookieContainer.GetCookies(req.RequestUri).Cast<Cookie>().ToList();
			if (0 < got.Count)
			{
				if (Cookies.Items == null)
					Cookies.Items = new Dictionary<string, List<Cookie>>();
				Cookies.Items[req.RequestUri.Host] = got;
			}
			using (var sr = new StreamReader(res.GetResponseStream(), enc))
				return sr.ReadToEnd();
		}

		static BbsException Error(WebException ex)
		{
			var res = ex.Response as HttpWebResponse;
			if (res != null && res.StatusCode == HttpStatusCode.NotModified)
				return new BbsNotModifiedException();
			if (res != null && res.StatusCode == HttpStatusCode.NotFound)
				return new BbsAboneException();
			return new BbsException(ex.Message);
		}
	}
}
