/*
 * Reads ambient light from a camera frame and steps the display backlight to match. setBrightness
 * calls getBrightness for a 0–255 luma value, maps it to a level from 1 to 4, and passes that
 * level to updateDisplay. updateDisplay reads the stored backlight level for AC or battery from
 * the registry and runs an external command once per step.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;

using FSM;

namespace ContextSensitiveProject
{
    public class AmbientLight
    {
        /// <summary>
        /// One camera instance is shared; it is opened and closed on each reading and also closed
        /// on the error paths.
        /// </summary>
        private Camera cam = new Camera();
        
        [DllImport("CS_lib.dll")]
        static extern void dim(bool ac);

        [DllImport("CS_lib.dll")]
        static extern void bright(bool ac2);

        [DllImport("coredll")]
        static extern uint GetSystemPowerStatusEx(SYSTEM_POWER_STATUS_EX lpSystemPowerStatus, bool fUpdate);

        [DllImport("CS_lib.dll")]
        static extern void setBKL();

        public int getBrightness()
        {
            int br2 = 0;

            cam.Open();
            Bitmap frame = new Bitmap(cam.TakePicture());
            cam.Close();

            // The loops cover y 75..85 and x 55..65, an 11×11 patch of 121 pixels, which is why
            // the sum is divided by 121.
            for (int y = 75; y < 76+10; y++)
            {
                for (int x = 55; x < 56+10; x++)
                {
                        byte pr = frame.GetPixel(x, y).R;
                        byte pg = frame.GetPixel(x, y).G;
                        byte pb = frame.GetPixel(x, y).B;
                        // Integer luma with weights 299/587/114 per thousand, so a white pixel
                        // (255,255,255) adds 255.
                        br2 += (299 * pr + 587 * pg + 114 * pb) / 1000;
                }
            }
            frame.Dispose();

            return br2 / 121;
        }

        public bool setBrightness() {

            SYSTEM_POWER_STATUS_EX sps = new SYSTEM_POWER_STATUS_EX();
            int br = 0;
            bool pictureRead = false;

            try
            {
                br = getBrightness();
                pictureRead = true;
            }
            catch {
                cam.Close();
                // A failed capture falls back to 149, which lands in level 3.
                br = 149;
            }

            // The display changes only when the call returns 1; otherwise only the capture result
            // is returned.
            if (GetSystemPowerStatusEx(sps, false) == 1)
            {
                int status = sps.ACLineStatus;
                bool ac = false;
                // Any nonzero line status counts as AC power.
                if (status > 0)
                    ac = true;

                // The bands are disjoint, so exactly one level is chosen; for example, br 30 gives
                // level 2.
                if (br < 5)
                    updateDisplay(1, ac);
                if (br >= 5 && br < 50)
                    updateDisplay(2, ac);
                if (br >= 50 && br < 150)
                    updateDisplay(3, ac);
                if (br >= 150)
                    updateDisplay(4, ac);
            }

            return pictureRead;
        }

        private void updateDisplay(int value, bool ACpower)
        {
            try
            {
                Process proc = new Process();
                proc.StartInfo.FileName = @"\Programfiler\MalVal\MVBklight\Cmd.exe";

                RegistryKey regKey = Registry.CurrentUser;
                regKey = regKey.OpenSubKey(@"ControlPanel\Backlight", true);
                object storedLevel;

                if (ACpower)
                    storedLevel = regKey.GetValue("ACBrightness");
                else
                    storedLevel = regKey.GetValue("Brightness");
                regKey.Close();

                string args;
                // The stored value is cast to int; if that fails, the exception is caught below.
                if (value != (int)storedLevel)
                {
                    // Each step is one process run, waited on before the next; for example, stored
                    // 2 and target 4 give two "Bklight+" runs.
                    for (int count = 0; count < Math.Abs(value - (int)storedLevel); count++)
                    {
                        if (value > (int)storedLevel)
                            args = "Bklight+";
                        else
                            args = "Bklight-";

                        proc.StartInfo.Arguments = args;
                        proc.Start();
                        proc.WaitForExit();

                    }   
                }
                proc.Dispose();
            }
            catch
            {
                cam.Close();
            }
        }
    }
}
