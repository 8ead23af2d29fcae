/// <summary>
/// Keeps one launcher, built when the class is loaded. It adds UI event listeners to the
/// controller's shared set and launches a UI address by its object number.
/// </summary>
public class HSPUiLauncher
{
	public interface HSPUiEventListener
	{
		void OnShow();
		void OnHide();
		void OnClose();
	}

	private static HSPUiLauncher sInstance = new HSPUiLauncher();

	public static HSPUiLauncher GetInstance()
	{
		return sInstance;
	}

	public void addUiEventListener(HSPUiEventListener listener)
	{
		HSPUnityPluginController.sUiEventListnerSet.Add(listener);
	}

	public bool Launch(HSPUiUri uri)
	{
		HSPUnityPlugin.Log ("[HSPUiLauncher] Launch");
		// uri must not be null, and Launch does not dispose it.
		return HSPUnityPluginController.hsp_uiLauncher_launch(uri.uiUriNum);
	}
}
