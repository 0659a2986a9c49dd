// Stand-in for Easy Save 3 (ES3): where a value is saved.
using System.IO;

/// <summary>
/// A save file name, relative to Application.persistentDataPath, and the location to work in.
/// </summary>
public class ES3Settings
{
    public string path = "SaveFile.es3";
    public ES3.Location location = ES3.Location.File;

    public ES3Settings()
    {
    }

    public ES3Settings(ES3.Location location)
    {
        this.location = location;
    }

    public string FullPath
    {
        get { return Path.Combine(UnityEngine.Application.persistentDataPath, path); }
    }
}
