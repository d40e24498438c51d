// Stand-in of the NativeShare plug-in: the share sheet, recording the files shared.
using System.Collections.Generic;

public class NativeShare
{
	// Every file path shared, in order (tests clear it).
	public static readonly List<string> shared = new List<string>();
	private readonly List<string> _files = new List<string>();

	public NativeShare AddFile(string path)
	{
		_files.Add(path);
		return this;
	}

	public void Share()
	{
		shared.AddRange(_files);
	}
}
