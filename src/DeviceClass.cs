/// <summary>
/// Four device classes; CONST.DEVICE_CLASS starts as MediumDevice.
/// </summary>
public enum DeviceClass
{
	SlowDevice,
	MediumDevice,
	FastDevice,
	UltarDevice
}
