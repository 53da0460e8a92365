/*
 * The program's own virtual-key type (Interop.Win32.OCVKeys), which COCBaseTreeNode names as Keys.
 * No part reads a member of it.
 */
namespace Interop.Win32
{
	public enum OCVKeys
	{
	}
}
