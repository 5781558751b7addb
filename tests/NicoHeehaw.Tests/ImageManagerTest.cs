/*
 * Fetches images through ImageManager from files that a fresh Boards fixture serves, and each test
 * creates and disposes its own fixture.
 */
using System;
using System.IO;
using NicoHeehaw.Framework.Manager;
using Xunit;

namespace NicoHeehaw.Tests
{
	public class ImageManagerTest : IDisposable
	{
		readonly Boards boards = new Boards();

		public void Dispose() { boards.Dispose(); }

		[Fact]
		public void ImageIsDownloadedOnceAndAMissingOneGivesNull()
		{
			var bytes = new byte[] { 0x89, 0x50, 0x4e, 0x47, 1, 2, 3 };
			File.WriteAllBytes(Path.Combine(boards.Dir, "boards", "pic.png"), bytes);
			var url = boards.Root + "/pic.png";

			var path = ImageManager.Get(url);

			Assert.Equal(bytes, File.ReadAllBytes(path));
			Assert.EndsWith(".png", path);
			// A second Get of the same address is expected to return the same local path, and a
			// file the server lacks gives null.
			Assert.Equal(path, ImageManager.Get(url));
			Assert.Null(ImageManager.Get(boards.Root + "/missing.png"));
		}

		[Fact]
		public void QueryIsNotPartOfTheExtension()
		{
			File.WriteAllBytes(Path.Combine(boards.Dir, "boards", "q.png"), new byte[] { 1 });

			// The query string after the file name must not end up in the saved file's extension.
			Assert.EndsWith(".png", ImageManager.Get(boards.Root + "/q.png?size=large"));
		}
	}
}
