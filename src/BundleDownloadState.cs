/// <summary>
/// Status of a bundle download: in progress, succeeded or failed.
/// </summary>
public enum BundleDownloadState
{
	Downloading,
	Success,
	Failure
}
