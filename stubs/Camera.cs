// Stand-in for the device's camera: the picture is the file that CAMERA_PICTURE names.
using System;

namespace FSM
{
    public class Camera
    {
        public void Open()
        {
        }

        public string TakePicture()
        {
            return Environment.GetEnvironmentVariable("CAMERA_PICTURE");
        }

        public void Close()
        {
        }
    }
}
