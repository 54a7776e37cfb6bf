// Stand-in for the Vuforia AR plug-in's camera device (not the real plug-in): the phone's camera keeps the focus mode
// it was set to and prints it as "[phone] camera focus MODE".
using System;

namespace Vuforia
{
    public class CameraDevice
    {
        public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO }

        public static CameraDevice Instance { get; } = new CameraDevice();

        public FocusMode Focus { get; private set; } = FocusMode.FOCUS_MODE_NORMAL;

        public bool SetFocusMode(FocusMode mode)
        {
            Focus = mode;
            Console.Out.WriteLine("[phone] camera focus " + mode);
            return true;
        }
    }
}
