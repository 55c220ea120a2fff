/// <summary>
/// Static hook for CollapseAdControl; raising it with no subscribers does nothing.
/// </summary>
public static class Interop
{
	public static event System.EventHandler CollapseAdControl;

	public static void RaiseCollapsedAdControl()
	{
		if (CollapseAdControl != null)
		{
			CollapseAdControl(null,null);
		}
	}
}
