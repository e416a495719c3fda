/*
 * Fills day labels 1 to 28 with reward text each time the object is enabled. Values come from XML
 * data, with localized text substituted on days 7, 14, 21 and 28.
 */
using UnityEngine;

public class EventRollBook : MonoBehaviour {

    public GameObject RewardCount;

    void OnEnable()
    {
        // Covers days 1 to 28. Each label is the child named by the day number.
        for (int i = 1; i < 29; i++)
        {
            AttenCheckData data = Singleton<XMLSingleton>.Instance.FindAttenList(i);
            string rewardCount = string.Empty;

            // A value of 1 on days 7, 14, 21 or 28 shows localized text instead of the number, and
            // on any other day leaves the label empty. Other values are shown as numbers, for
            // example 500 shows "500".
            if (data.Value == 1)
            {
                if (i == 7)
                {
                    rewardCount = SmartLocalization.LanguageManager.Instance.GetTextValue("code.496");
                }
                else if (i == 14)
                {
                    rewardCount = SmartLocalization.LanguageManager.Instance.GetTextValue("code.497");
                }
                else if (i == 21)
                {
                    rewardCount = SmartLocalization.LanguageManager.Instance.GetTextValue("code.498");
                }
                else if (i == 28)
                {
                    rewardCount = SmartLocalization.LanguageManager.Instance.GetTextValue("code.499");
                }
            }
            else
            {
                rewardCount = data.Value.ToString();
            }

            string day = i.ToString();
            RewardCount.transform.FindChild(day).GetComponent<UILabel>().text = rewardCount;
        }
    }

    void Start() {
    
    }
    
    void Update() {
    
    }
}
