/*
 * Declares the callback signature for drive detector events: a sender plus DriveDetectorEventArgs.
 */
namespace Dolinay
{
    public delegate void DriveDetectorEventHandler( object sender, DriveDetectorEventArgs e );
}
