/*
 * Defines the handler signature that AxVersion stores and RaiseOnAxVersion calls.
 */
namespace AxOC_PREFERLib
{
    public delegate void _DOCPreferEvents_AxVersionEventHandler(object sender, _DOCPreferEvents_AxVersionEvent e);
}
