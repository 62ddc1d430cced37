// Replacement for the Android host (no Android SDK here): android.bluetooth.BluetoothAdapter; the phone's Bluetooth name is the host machine's name.
namespace Android.Bluetooth
{
    public sealed class BluetoothAdapter : Java.Lang.Object
    {
        private static readonly BluetoothAdapter s_adapter = new BluetoothAdapter();

        private BluetoothAdapter()
        {
        }

        public static BluetoothAdapter DefaultAdapter => s_adapter;

        public string Name => System.Environment.MachineName;
    }
}
