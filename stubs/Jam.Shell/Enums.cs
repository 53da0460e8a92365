// Stand-in for Jam.Shell's enums (the shell browser library's special folders and list view styles):
// only the members the file explorer view uses.
namespace Jam.Shell
{
	/// <summary>Special shell folders a shell control can be rooted at.</summary>
	public enum ShellFolder
	{
		Desktop = 0,
		MyComputer
	}

	/// <summary>Display styles of the shell list view.</summary>
	public enum ViewState
	{
		IconicView = 0,
		List,
		Details,
		Thumbnails
	}
}
