/*
 * Publishes the most recent Awake instance through the static instance field and clears it in
 * OnDestroy. Awake also shows btn only when IS_TEST_MODE is set. TEMP_PET_FOLLOW_DIST is only
 * stored here.
 */
using UnityEngine;

//------------------------------------------------------------------------------
// TestAssign 클래스 : Test
//------------------------------------------------------------------------------
public class TestAssign : MonoBehaviour 
{
    public bool IS_TEST_MODE = false;
    public static TestAssign instance = null;

    public GameObject btn;

    public float TEMP_PET_FOLLOW_DIST = 10.0f;
    void Awake()
    {
        instance = this;
        if (btn != null)
            btn.SetActive(IS_TEST_MODE);
    }

    void OnDestroy()
    { 
        instance = null;
    }
}
