using System.Linq;

namespace GeneralPurpose.DeviceFunctions
{
    public static class DeviceFunctions
    {
        /// <summary>
        /// Gives a device its allocation-number form: the device letters, then the number in at
        /// least four digits, for example "D100" becomes "D0100".
        /// </summary>
        public static string ConvertStringIntoAllocationNumberFormat(string device)
        {
            int letters = device.TakeWhile(char.IsLetter).Count();
            return device.Substring(0, letters) + int.Parse(device.Substring(letters)).ToString("0000");
        }
    }
}
