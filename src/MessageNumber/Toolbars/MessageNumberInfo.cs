/*
 * Lets a contributor report one count under a key and a display name.
 */
namespace Zalvotia.Ics.MessageNumber.Toolbars;

public interface IMessageNumberAppServiceContributor
{
    Task<MessageNumberInfo> GetInfoAsync();
}

public class MessageNumberInfo
{
    public string Key { get; set; }
    public string Name { get; set; }
    public int Count { get; set; }
}
