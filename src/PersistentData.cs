using UnityEngine;

/// <summary>
/// Simple wrapper for PlayerPrefs to make it easier to be consistent in a large project.
/// </summary>
public class PersistentData : Singleton<PersistentData> {

	/// <summary>
	/// Writes pending PlayerPrefs changes to disk; the Set calls alone do not save.
	/// </summary>
	public void Save() {
        PlayerPrefs.Save();
    }

    public void Set(string key, string value) {
        PlayerPrefs.SetString(key, value);
    }

    public void Set(string key, int value) {
        PlayerPrefs.SetInt(key, value);
    }

    public void Set(string key, float value) {
        PlayerPrefs.SetFloat(key, value);
    }

    /// <summary>
    /// A missing key returns PlayerPrefs' empty-string default rather than a caller-supplied one.
    /// </summary>
    public string GetString(string key) {
        return PlayerPrefs.GetString(key);
    }

    /// <summary>
    /// HasKey does not check the stored type, so a key saved with a different type returns
    /// PlayerPrefs' own default, not defaultValue.
    /// </summary>
    public int GetInt(string key, int defaultValue) {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) : defaultValue;
    }

    public float GetFloat(string key, float defaultValue) {
        return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetFloat(key) : defaultValue;
    }

}
