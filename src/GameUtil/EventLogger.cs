using System.Collections.Generic;

/// <summary>
/// The game's analytics entry: every event goes to each registered back end. Before any is
/// registered, events go nowhere.
/// </summary>
public class EventLogger : Singleton<EventLogger>
{
    private readonly List<IEventLogger> mLoggers = new List<IEventLogger>();

    /// <summary>
    /// Creates and registers a back end.
    /// </summary>
    public void AddEventLogger<T>() where T : IEventLogger, new()
    {
        mLoggers.Add(new T());
    }

    public void LogEvent(string category, string action, string label, string value = null)
    {
        foreach (var logger in mLoggers)
        {
            logger.LogEvent(category, action, label, value);
        }
    }

    /// <summary>
    /// A diamond purchase: the item, its kind (1 instant cash, 2 boost) and the diamonds paid.
    /// </summary>
    public void OnGameBuy(string item, int number, int price)
    {
        foreach (var logger in mLoggers)
        {
            logger.OnGameBuy(item, number, price);
        }
    }
}
