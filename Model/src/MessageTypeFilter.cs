/*
 * Message direction for History.Filter, mapped there to the stored Type strings.
 */
namespace Model
{
    public enum MessageTypeFilter
    {
        Outcoming,
        Incoming
    }
}
