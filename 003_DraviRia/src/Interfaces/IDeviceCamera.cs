/*
 * Device queries that report through events rather than return values. A caller subscribes to the
 * event, then calls the Obtain method. Subscribing first means no result is missed. The result
 * arrives as event arguments: camera and flash flags, or a latitude and longitude pair.
 */
using System;

namespace Interfaces
{
    public interface IDeviceCamera
    {
        event EventHandler<IDeviceCameraEventArgs> cameraSettingsObtained;
        void ObtainCameraSettings();
    }

    public interface IDeviceCameraEventArgs
    {
        bool isCameraAvailable { get; }
        bool isFlashAvailable { get; }
        bool isRearCameraAvailable { get; }
        bool isFrontCameraAvailable { get; }
    }

    public interface IMyLocation
    {
        event EventHandler<ILocationEventArgs> locationObtained;
        void ObtainMyLocation();
    }

    public interface ILocationEventArgs
    {
        double lat { get; }
        double lng { get; }
    }
}
