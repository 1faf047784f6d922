/*
 * Holds operating-system helpers: saving a rectangle of the screen as a PNG file, building a file
 * path while creating its folder, and starting an external process. Each method logs the errors it
 * catches instead of throwing them. A failed path is returned as an empty string, which callers
 * such as SupportToolHandling.CreateScreenshot check before going on.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using Common.Logging;
using SystemInterface.IO;

namespace Bririfen.Evlelix.TesterSetup.ConfigAssist.Core.OperatingSystem
{
    /// <summary>
    /// Helper for OperatingSystem stuff. Started for SupportToolHandling.
    /// </summary>
    internal class OsHelper : IOsHelper
    {
        #region attributes

        private static readonly ILog Logger = LogManager.GetLogger<OsHelper>();

        /// <summary>
        /// Frees the GDI bitmap handle created by Bitmap.GetHbitmap, which the caller owns and the
        /// garbage collector does not release.
        /// </summary>
        [DllImport("gdi32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool DeleteObject(IntPtr hObject);

        #endregion

        #region members

        private readonly IDirectory directory;
        private readonly IPath path;

        #endregion

        #region constructor

        public OsHelper(IPath path, IDirectory directory)
        {
            this.path = path ?? throw new ArgumentNullException(nameof(path));
            this.directory = directory ?? throw new ArgumentNullException(nameof(directory));
        }
        #endregion

        /// <inheritdoc />
        public void CreateScreenshotFileFromSelection(string screenshotFile, int left, int top, int width, int height)
        {
            try
            {
                // A zero or negative width or height makes this constructor throw
                // ArgumentException, which the general catch below logs.
                using (var area = new System.Drawing.Bitmap(width, height, System.Drawing.Imaging.PixelFormat.Format32bppArgb))
                {
                    using (var graph = System.Drawing.Graphics.FromImage(area))
                    {
                        // Copies the screen area that starts at (left, top) into the bitmap,
                        // beginning at its top-left corner.
                        graph.CopyFromScreen(left, top, 0, 0, new System.Drawing.Size(width, height), System.Drawing.CopyPixelOperation.SourceCopy);
                        var hBitmap = area.GetHbitmap();
                        BitmapSource bitmapSource;
                        // The finally block frees the handle whether or not the conversion
                        // succeeds, so a failed conversion does not leave a GDI handle behind.
                        try
                        {
                            bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
                        }
                        finally
                        {
                            DeleteObject(hBitmap);
                        }

                        // FileMode.Create replaces any file already at this path.
                        using (var stream = new FileStream(screenshotFile, FileMode.Create))
                        {
                            PngBitmapEncoder encoder = new PngBitmapEncoder();
                            encoder.Frames.Add(BitmapFrame.Create(bitmapSource));
                            encoder.Save(stream);
                        }
                    }
                }

                Logger.Info("Image file '" + screenshotFile + "' creation completed.");
            }
            catch (Exception e)
            {
                // Every failure ends here as a warning, so the caller cannot tell whether the file
                // was written.
                Logger.Warn("Error occured while taking screenshot an storing into '" + screenshotFile + "'.", e);
            }
        }

        /// <summary>
        /// Assembles the file path and creates all aquivalent directories if not exists.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="fileName">Name of the file.</param>
        /// <returns></returns>
        public string GetFilePath(string path, string fileName)
        {
            try
            {
                // Blank input returns the same empty string used for failures.
                if (string.IsNullOrWhiteSpace(path) || string.IsNullOrWhiteSpace(fileName))
                {
                    Logger.Error("The path or fileName is null or empty.");
                    return string.Empty;
                }

                // Creates the whole folder chain, so the returned path can be written straight
                // away.
                if (!this.directory.Exists(path))
                {
                    directory.CreateDirectory(path);
                }

                return this.path.Combine(path, fileName);
            }
            catch (Exception e) when (e is IOException || e is ArgumentException || e is UnauthorizedAccessException ||
                                      e is NotSupportedException)
            {
                Logger.Error("Error occured while creating directory '" + path + "'.", e);
                return string.Empty;
            }
        }

        /// <summary>
        /// Runs the process.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="arguments">The arguments.</param>
        public void RunProcess(string fileName, string arguments)
        {
            Logger.Debug($"Running process '{fileName}' with arguments '{arguments}'.");
            var startInfo = new ProcessStartInfo(fileName, arguments);

            try
            {
                // Inside the try so that an invalid path is logged instead of thrown. The process
                // runs in the folder that holds the executable, so relative paths in its arguments
                // resolve from there.
                startInfo.WorkingDirectory = path.GetDirectoryName(fileName);
                // Disposing only releases the Process handle. The started program keeps running,
                // and this method does not wait for it.
                using (Process.Start(startInfo))
                {
                }
            }
            catch (Exception e) when (e is ArgumentException || e is InvalidOperationException || e is IOException ||
                                      e is ObjectDisposedException || e is Win32Exception)
            {
                Logger.Error("Error starting '" + fileName + "' with parameter '" + arguments + "'", e);
            }
        }
    }
}
