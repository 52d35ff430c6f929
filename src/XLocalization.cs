using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's text table, Resources/Localization.txt with one key=text a line, read on first use.
/// </summary>
public static class XLocalization
{
    private static Dictionary<string, string> _texts;

    /// <summary>
    /// A key with no entry comes back unchanged.
    /// </summary>
    public static string Get(string key)
    {
        if (_texts == null)
        {
            _texts = new Dictionary<string, string>();

            foreach (string line in Resources.Load<TextAsset>("Localization").text.Split('\n'))
            {
                int split = line.IndexOf('=');

                if (split > 0)
                {
                    _texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
                }
            }
        }

        string text;
        return _texts.TryGetValue(key, out text) ? text : key;
    }
}
