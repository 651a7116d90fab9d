/// <summary>
/// The camera views that csGranRun keeps.
/// </summary>
public enum CutsceneCameraTransform
{
	AGR2_OPTIONS
}
