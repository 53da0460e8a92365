/*
 * Defines the handler signature behind VelneTecDiagnostic and RaiseOnVelneTecDiagnostic.
 */
namespace AxOC_PREFERLib
{
    public delegate void _DOCPreferEvents_VelneTecDiagnosticEventHandler(object sender, _DOCPreferEvents_VelneTecDiagnosticEvent e);
}
