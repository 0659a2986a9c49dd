namespace GameUtil
{
    /// <summary>
    /// Easy Save calls with one fixed set of settings (file and location).
    /// </summary>
    public class ES3Helper
    {
        private readonly ES3Settings mSettings;

        public ES3Helper(ES3Settings settings)
        {
            mSettings = settings;
        }

        public void Save<T>(string key, T value)
        {
            ES3.Save(key, value, mSettings);
        }

        /// <summary>
        /// The saved value, or defaultValue when the key is not saved.
        /// </summary>
        public T Load<T>(string key, T defaultValue)
        {
            return ES3.Load(key, defaultValue, mSettings);
        }

        public void DeleteKey(string key)
        {
            ES3.DeleteKey(key, mSettings);
        }

        public void CacheFile()
        {
            ES3.CacheFile(mSettings);
        }

        public void StoreCachedFile()
        {
            ES3.StoreCachedFile(mSettings);
        }
    }
}
