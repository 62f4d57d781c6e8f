// Stand-in for Dolinay.DriveDetectorEventArgs of the third-party USB DriveDetector library, which is not
// served by any package: the smallest EventArgs that lets DriveDetectorEventHandler compile.
namespace Dolinay
{
    public class DriveDetectorEventArgs : System.EventArgs
    {
    }
}
