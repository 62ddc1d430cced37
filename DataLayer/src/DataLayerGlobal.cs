using System.Reflection;
using Newtonsoft.Json;

namespace DataLayer
{
    public static class DataLayerGlobal
    {
        private static readonly JsonSerializerSettings _copySettings = new JsonSerializerSettings
        {
            // Objects met twice, or containing themselves, stay one object in the copy.
            PreserveReferencesHandling = PreserveReferencesHandling.Objects,
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };

        /// <summary>
        /// A copy of source that no other thread holds: deep copies every object it reaches
        /// (through their public properties); otherwise only source itself is copied.
        /// </summary>
        public static object ThreadSafeCopy(object source, bool deep)
        {
            if (source == null)
                return null;
            if (deep)
                return JsonConvert.DeserializeObject(JsonConvert.SerializeObject(source, _copySettings), source.GetType(), _copySettings);
            return typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(source, null);
        }
    }
}
