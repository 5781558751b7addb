using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using BbsServer;
using NicoHeehaw.Framework.Manager;
using NicoHeehaw.Framework.Manager.Setting;
using Xunit;

// The managers are static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NicoHeehaw.Tests
{
	/// <summary>
	/// A temporary working folder with fresh settings, as SettingManager.Start leaves them when no
	/// file is there (Start itself shows a WPF message box, which cannot load under Mono), and
	/// stubs/BbsServer serving the boards written under it on a free loopback port.
	/// </summary>
	public class Boards : IDisposable
	{
		public static readonly Encoding Sjis = Encoding.GetEncoding("shift_jis");
		public string Dir { get; }
		public string Root { get; }
		readonly BoardServer server;

		public Boards()
		{
			Dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(Path.Combine(Dir, "boards"));
			Directory.SetCurrentDirectory(Dir);
			SettingManager.NicoHeehaw = new Framework.Manager.Setting.NicoHeehaw() { XmlReseted = true };
			SettingManager.History = new History();
			SettingManager.Cookies = new Cookies();

			var listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			var port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			Root = "http://127.0.0.1:" + port;
			server = new BoardServer(Path.Combine(Dir, "boards"), port);
			server.Start();
		}

		public static long Now { get { return DateTimeOffset.UtcNow.ToUnixTimeSeconds(); } }

		/// <summary>Writes a 2ch-style thread (its key is its creation time) and returns its address.</summary>
		public string WriteThread(string board, long key, string title, params string[] bodies)
		{
			var dir = Path.Combine(Dir, "boards", board);
			Directory.CreateDirectory(Path.Combine(dir, "dat"));
			File.WriteAllText(Path.Combine(dir, "SETTING.TXT"), "BBS_TITLE=" + board + "\n", Sjis);
			File.WriteAllLines(DatFile(board, key), bodies.Select((body, i) => "名無し<>sage<>2026/12/14 ID:test<>" + body + "<>" + (i == 0 ? title : "")), Sjis);
			// Older than any read, so a post appended later always changes the file's Last-Modified second.
			File.SetLastWriteTimeUtc(DatFile(board, key), DateTime.UtcNow.AddMinutes(-1));
			return Root + "/test/read.cgi/" + board + "/" + key + "/";
		}

		public string DatFile(string board, long key)
		{
			return Path.Combine(Dir, "boards", board, "dat", key + ".dat");
		}

		/// <summary>Reads a settings file back as SettingManager does.</summary>
		public static T Read<T>(string path)
		{
			using (var reader = XmlReader.Create(path))
				return (T)new DataContractSerializer(typeof(T)).ReadObject(reader);
		}

		public static void Until(Func<bool> condition)
		{
			for (int i = 0; i < 300 && !condition(); i++)
				System.Threading.Thread.Sleep(100);
			Assert.True(condition());
		}

		public void Dispose()
		{
			server.Dispose();
			Directory.SetCurrentDirectory(Path.GetTempPath());
			Directory.Delete(Dir, true);
		}
	}
}
