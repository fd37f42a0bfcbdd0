/*
 * Keeps a lookup from asset path to bundle name, read from comma-separated lines and written back
 * in the same form. Parse fills the table through AddEntry, and TryParse answers queries. Both
 * sides apply the same trimming and lowercasing, so keys match regardless of case or surrounding
 * spaces and slashes.
 */
using System;
using System.Collections.Generic;
using System.IO;

public class AssetBundleInfo : IAssetBundlePathParser
{
    private readonly Dictionary<string, string> _entries;

    public AssetBundleInfo()
    {
        _entries = new Dictionary<string, string>();
    }
    
    public void Parse(string content)
    {
        // Parsing replaces the table rather than merging into it.
        _entries.Clear();

        using (var reader = new StringReader(content))
        {
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                // Only the first two fields are used. An empty line, or a line without a comma,
                // makes fields[1] throw.
                var fields = line.Split(',');
                AddEntry(fields[0], fields[1]);
            }   
        }
    }

    public void Serialize(string fileName)
    {
        using (var outFile = new StreamWriter(fileName))
        {
            foreach(var pair in _entries)
            {
                outFile.WriteLine("{0},{1}", pair.Key, pair.Value);
            }
        }
    } 

    public void AddEntry(string assetPath, string bundleName)
    {
        // Dictionary.Add throws when two paths normalize to the same key, such as
        // "Assets/A.prefab" and "assets/a.prefab/".
        _entries.Add(NormalizeAssetPath(assetPath), NormalizeAssetBundleName(bundleName));
    }
    
	public bool TryParse(string path, out string assetBundleName, out string assetName)
    {
        // assetName is set to the normalized path even when the lookup misses.
        assetName = NormalizeAssetPath(path);
		return _entries.TryGetValue(assetName, out assetBundleName);
    }

    static string NormalizeAssetPath(string assetPath)
    {
        return assetPath.Trim(' ', '/').ToLowerInvariant();
    }

    static string NormalizeAssetBundleName(string assetBundleName)
    {
        return assetBundleName.Trim(' ', '/').ToLowerInvariant();
    }

    public List<string> GetAllAssetPaths()
    {
        return new List<string>(_entries.Keys);
    }
}
