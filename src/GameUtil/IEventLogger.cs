/// <summary>
/// One analytics back end that EventLogger forwards to.
/// </summary>
public interface IEventLogger
{
    void LogEvent(string category, string action, string label, string value);

    void OnGameBuy(string item, int number, int price);
}
