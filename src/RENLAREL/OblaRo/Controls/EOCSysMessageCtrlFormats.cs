/*
 * Lists the message formats a system message control can display, from message categories to
 * import, export and plain text.
 */
namespace RENLAREL.OblaRo.Controls
{
    public enum EOCSysMessageCtrlFormats
    {
        User,
        Error,
        Diagnostic,
        Version,
        Record,

        ImportXml,
        ImportAscii,
        Export,

        PlainText
    }
}
