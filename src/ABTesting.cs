/*
 * Assigns the player once to a random test group, weighted by repartitions, and keeps it in
 * PlayerPrefs. Awake reports that group and the version to the plugin tracker.
 */
using UnityEngine;

public class ABTesting : MonoBehaviour {

    public int ngroups;
    public int[] repartitions;
    private int group_;
    public int group {
        get {
            if (group_ == 0)
            {
                group_ = PlayerPrefs.GetInt("abtesting_group");
                // Group 0 is both the empty cache value and a real group, so HasKey tells a saved
                // 0 apart from a missing key (GetInt returns 0 for a missing key).
                if (group_ == 0 && !PlayerPrefs.HasKey("abtesting_group"))
                {
                    int total = 0;
                    foreach (int i in repartitions)
                    {
                        total += i;
                    }
                    int val = UnityEngine.Random.Range(0, total);
                    for (int i = 0; i < ngroups; i++)
                    {
                        // Walks the cumulative ranges: with repartitions 70,30, val 0–69 picks
                        // group 0 and val 70–99 picks group 1.
                        if (val < repartitions[i]) { group_ = i; break; }
                        val -= repartitions[i];
                    }
                    PlayerPrefs.SetInt("abtesting_group", group_);
                    PlayerPrefs.Save();
                }
            }
            return group_;
        }
    }
    
    public string version;

	// Use this for initialization
	void Awake () {
        PluginScript.Instance.track("ABTesting/group"+group+"/version"+version);
	}
}
