/*
 * Appends debug text to error.txt in the working directory, with a timestamp line before each
 * entry. The Exception overload writes one entry per level of the inner-exception chain.
 */
namespace NicoHeehaw.Framework {
	using System;
	using System.IO;
	
	public static class Log {
		public static void Debug(string str) {
			Output(str);
		}
		
		public static void Debug(Bbs.BbsResItem res) {
			var msg = "Url:{0}\nNo:{1}\nText:{2}\n"
				.Fmt(res.Url, res.No, res.Text);
			Output(msg);
		}
		
		public static void Debug(Exception ex) {
			var exTmp = ex;
			for (int lay = 0; exTmp != null; lay++) {
				var msg = "【メッセージ】\n{0}\n【スタック】\n{1}\n";
				msg = string.Format(msg, exTmp.Message, exTmp.StackTrace);
				// Inner levels are prefixed with their depth on every line, e.g. "1> ".
				if(lay != 0) {
					msg = msg.Replace("\n", "\n{0}> ".Fmt(lay));
					msg = "{0}> ".Fmt(lay) + msg;
				}
				Output(msg);
				exTmp = exTmp.InnerException;
			}
		}

		private static void Output(string str)
		{
			using(var sw = new StreamWriter("error.txt", true))
			{
				sw.WriteLine(DateTime.Now.ToString());
				sw.Write(str);
			}
		}
	}
}
