/*
 * Defines the handler signature behind VelneTecError and RaiseOnVelneTecError.
 */
namespace AxOC_PREFERLib
{
    public delegate void _DOCPreferEvents_VelneTecErrorEventHandler(object sender, _DOCPreferEvents_VelneTecErrorEvent e);
}
