using Xamarin.Forms;

[assembly: Dependency(typeof(RenteRo.Droid.BluetoothInfo))]

namespace RenteRo.Droid
{
    public class BluetoothInfo : IBluetoothInfo
    {
        public string GetDeviceName()
        {
            // DefaultAdapter is null on devices without Bluetooth, and Name is read without a
            // check.
            var mBluetoothAdapter = Android.Bluetooth.BluetoothAdapter.DefaultAdapter;   
            return mBluetoothAdapter.Name;
        }
    }
}
