/*
 * Downloads images by URL into a local folder and returns the file path, with the work wrapped in
 * Cache.AutoCache under the "ImageManager" key and the URL. File names are derived from the URL,
 * so a URL maps to one file. The folder lies beside the executing assembly under the configured
 * ImageFolderPath and is created on demand. Quit removes files older than the configured
 * ImageCacheTime in days.
 */
using System;
using System.IO;
using System.Reflection;
using System.Net;

namespace NicoHeehaw.Framework.Manager
{
    public class ImageManager
    {
        public static void Start()
        {
        }
        public static void Quit()
        {
            cleanImageFolder();
        }

        public static string Get(string url)
        {
            // Any failure ends here and returns null, from a URL that Uri rejects as not absolute
            // to a failed download.
            try
            {
                return Cache.AutoCache<string>("ImageManager", url, () =>
                {
                    string imgPath = createLocalPath(url);
                    if (imgPath == null)
                    {
                        return null;
                    }
                    using (WebClient wc = new WebClient())
                    {
                        wc.DownloadFile(url, imgPath);
                    }
                    return imgPath;
                });
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// The file name is the MD5 of the URL, and the extension of the URL's path, without its
        /// query, is kept when it has one, so the same URL always maps to the same file.
        /// </summary>
        private static string createLocalPath(string url)
        {
            string ext = Path.GetExtension(new Uri(url).AbsolutePath);
            string fileName = url.MD5();
            string path = getImageFolder();

            if (ext.HasValue())
            {
                return "{0}\\{1}{2}".Fmt(path, fileName, ext);
            }
            return "{0}\\{1}".Fmt(path, fileName);
        }
        private static void cleanImageFolder()
        {
            // A setting of zero or less turns cleanup off entirely.
            if (0 < SettingManager.NicoHeehaw.ImageCacheTime)
            {
                string path = getImageFolder();

                foreach (string file in Directory.GetFiles(path))
                {
                    // The cutoff is now minus the setting in days. With 7, a file last written
                    // eight days ago is deleted and one written yesterday stays.
                    DateTime comp = DateTime.Now.AddDays(-SettingManager.NicoHeehaw.ImageCacheTime);
                    DateTime upd = File.GetLastWriteTime(file);

                    if (upd < comp)
                    {
                        try
                        {
                            // A file that cannot be deleted, for example while it is in use, is
                            // skipped so the rest still get cleaned.
                            File.Delete(file);
                        }
                        catch { }
                    }
                }
            }
        }

        private static string getImageFolder()
        {
            // Resolved against the assembly location, not the current directory, and created if
            // absent so DownloadFile always has a target folder.
            string execDir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            string imgFolder = Path.Combine(execDir, SettingManager.NicoHeehaw.ImageFolderPath);

            if (!Directory.Exists(imgFolder))
            {
                Directory.CreateDirectory(imgFolder);
            }

            return imgFolder;
        }
    }
}
