namespace RenteRo
{
    /// <summary>
    /// The platform's Bluetooth name of this device, offered as the default device name.
    /// </summary>
    public interface IBluetoothInfo
    {
        string GetDeviceName();
    }
}
