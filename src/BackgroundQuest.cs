/*
 * Lays out the quest objects in a row when any code sets the static b_update flag, which Update
 * checks and clears once per frame.
 */
using UnityEngine;

public class BackgroundQuest : Singleton<BackgroundQuest>
{
    static public bool b_update = false;
	public GameObject[] ShowQuestObj = new GameObject[2];
    void Start() 
	{

    }

    // Update is called once per frame
    void Update() 
	{
        if (b_update)
        {
            b_update = false;
            SetPosition();
        }
    }
    public void SetPosition()
    {
		float m_fstartPos = -550;
		for (int i = 0; i < ShowQuestObj.Length; ++i)
		{
			if (ShowQuestObj[i].activeSelf == true)
			{
				ShowQuestObj[i].transform.localPosition = new Vector3(m_fstartPos, 0, 0);
				// Inactive entries take no space, so if only the second object is active it sits
				// at x = -550.
				m_fstartPos += 100;
			}
		}
    }
}
