namespace GameUtil
{
    /// <summary>
    /// The game's save store over Easy Save: models save and load through GetES3Helper() in the
    /// cache, and SaveAllToFile writes everything to the save file in one step. A new instance
    /// reads the save file again.
    /// </summary>
    public class EasyDataHelper : Singleton<EasyDataHelper>
    {
        private readonly ES3Helper mES3Helper = new ES3Helper(new ES3Settings(ES3.Location.Cache));

        public EasyDataHelper()
        {
            mES3Helper.CacheFile();
        }

        public ES3Helper GetES3Helper()
        {
            return mES3Helper;
        }

        public void SaveAllToFile()
        {
            mES3Helper.StoreCachedFile();
        }
    }
}
