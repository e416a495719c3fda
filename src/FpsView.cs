/*
 * Shows frame time and frame rate on its own UILabel, but Start hides the object until something
 * reactivates it. The static INFOVIEW flag decides whether DungeonInfo shows itself.
 */
using UnityEngine;
public class FpsView : MonoBehaviour {
    public static bool INFOVIEW = false;
    double updateInterval = 1.0;
    double lastInterval;
    int frames = 0;
    UILabel FPSLabel;
	// Use this for initialization
	void Start()
    {
        this.gameObject.SetActive(false);
        FPSLabel = this.gameObject.GetComponent<UILabel>();
        lastInterval = Time.realtimeSinceStartup;

        frames = 0;
	}
	
	// Update is called once per frame
	void Update ()
    {

        ++frames;
        
        float timeNow = Time.realtimeSinceStartup;
        if (timeNow > lastInterval + updateInterval)
        {
            // Averages over at least one real second, unaffected by the time scale; 45 frames in
            // 1.02 s shows 22.7ms 44.12FPS.
            float fps = (float)(frames / (timeNow - lastInterval));
            float ms = 1000.0f / Mathf.Max(fps, 0.00001f);
            FPSLabel.text = ms.ToString("f1") + "ms " + fps.ToString("f2") + "FPS";
            frames = 0;
            lastInterval = timeNow;
        }
    }
}
