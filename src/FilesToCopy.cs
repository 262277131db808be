/// <summary>
/// One data file copied from StreamingAssets to persistent storage: its folder and its name.
/// </summary>
public class FilesToCopy
{
	public string Directory;
	public string File;
}
