using UnityEngine;

public class ArrowAniController : MonoBehaviour {

	public float add = 0.007f;
	public string aniName = "Icon";
	// Update is called once per frame
	void Update () {
		// Steps the animation by hand while timeScale is 0, since a paused game does not advance
		// it; add is seconds per frame.
		if(active && Time.timeScale == 0)
		{						
			animation[aniName].time += add;
			animation.Sample();
		}
	}
}
