/*
 * Tests AmbientLight after preparing the outside inputs that these tests set for it: a picture
 * file named by CAMERA_PICTURE, which the Camera stub returns; the AC_LINE_STATUS variable; two
 * registry levels; and a log file. All of these are process-wide, so they are shared across tests,
 * and each test sets them before constructing AmbientLight.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace ContextSensitiveProject
{
    public class Tests
    {
        const string Log = "/Programfiler/MalVal/MVBklight/Cmd.exe.log";

        /// <summary>
        /// Draws a 100x100 image in the given colour, with black from row blackFromRow to the
        /// bottom; the default of 100 leaves no black rows.
        /// </summary>
        static void TakePicture(Color colour, int blackFromRow = 100)
        {
            string path = Path.GetTempPath() + "picture.png";
            using (Bitmap picture = new Bitmap(100, 100))
            {
                using (Graphics graphics = Graphics.FromImage(picture))
                {
                    graphics.Clear(colour);
                    graphics.FillRectangle(Brushes.Black, 0, blackFromRow, 100, 100);
                }
                picture.Save(path, ImageFormat.Png);
            }
            Environment.SetEnvironmentVariable("CAMERA_PICTURE", path);
        }

        [Theory]
        [InlineData(100, 124)]
        [InlineData(80, 56)]
        public void BrightnessIsTheAverageLumaOfThePatch(int blackFromRow, int brightness)
        {
            TakePicture(Color.FromArgb(200, 100, 50), blackFromRow);
            // 124 matches the Rec. 601 luma of (200,100,50): 0.299*200 + 0.587*100 + 0.114*50 =
            // 124.2.
            Assert.Equal(brightness, new AmbientLight().getBrightness());
        }

        [Theory]
        [InlineData(255, "1", 2, 1, true, "Bklight+ Bklight+")]
        [InlineData(0, "0", 4, 2, true, "Bklight-")]
        [InlineData(30, "1", 2, 4, true, "")]
        [InlineData(-1, "0", 1, 2, false, "Bklight+")]
        public void BacklightStepsFromTheStoredLevel(int grey, string acLineStatus, int acLevel, int batteryLevel, bool pictureRead, string steps)
        {
            // A negative grey points the camera at a missing file; that case expects false, yet
            // still one Bklight+ step.
            if (grey < 0)
                Environment.SetEnvironmentVariable("CAMERA_PICTURE", "missing.png");
            else
                TakePicture(Color.FromArgb(grey, grey, grey));
            Environment.SetEnvironmentVariable("AC_LINE_STATUS", acLineStatus);
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"ControlPanel\Backlight"))
            {
                key.SetValue("ACBrightness", acLevel);
                key.SetValue("Brightness", batteryLevel);
            }
            // Deleting the log first means only this run's steps are compared.
            File.Delete(Log);

            Assert.Equal(pictureRead, new AmbientLight().setBrightness());
            // Newlines become spaces, so several logged steps compare as one string; no log file
            // means no steps.
            string logged = File.Exists(Log) ? File.ReadAllText(Log).Replace('\n', ' ').Trim() : "";
            Assert.Equal(steps, logged);
        }
    }
}
