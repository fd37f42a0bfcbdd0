using System.IO;

/// <summary>Path helpers on strings: the file name of a path ("a/b/c.ab" gives "c.ab").</summary>
public static class PathExtensions
{
	public static string Filename(this string path)
	{
		return Path.GetFileName(path);
	}
}
