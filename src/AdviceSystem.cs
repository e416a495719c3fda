/*
 * Switches a help screen between eight pages. OnClickHelpIndex takes the clicked object and reads
 * its AdviceIndex number. It hides the Model_Deck object from the ModelGroup singleton and all
 * eight page objects. It then calls InItHelpButton to highlight the matching tab and InItHelpView
 * to set the localized title and show one page, and finally activates HELPSYSYTEM. Page numbers
 * run from 1 to 8 while Btn_Group children are counted from 0, so the tab for page n must be child
 * n-1.
 */
using UnityEngine;
using SmartLocalization;

public class AdviceSystem : MonoBehaviour {

    public GameObject HELPSYSYTEM;
    /// <summary>
    /// Each child is a tab with a UISprite and a child named "Label" holding a UILabel, and the
    /// children must be in page order 1 to 8.
    /// </summary>
    public GameObject Btn_Group;
    
    public GameObject Help_CreStrengthen;
    public GameObject Help_Evolution;
    public GameObject Help_CreDisassemble;
    public GameObject Help_Over;

    public GameObject Help_ItemStrengthen;
    public GameObject Help_ItemMake;
    public GameObject Help_ItemDisassemble;

    public GameObject Help_SkillStrengthen;

    public UILabel TilteText;


     /// <summary>
     /// Last page number read from a clicked AdviceIndex; it is only used inside OnClickHelpIndex.
     /// </summary>
     int HelpIndex;

    // Use this for initialization
    void Start () {

    }

    // Update is called once per frame
    void Update()
    {


    }


    void OnClickHelpIndex(GameObject obj)
    {
        
        Singleton<ModelGroup>.Instance.Model_Deck.SetActive(false);

        // All eight pages are hidden first so that at most one is active after InItHelpView runs.
        Help_CreStrengthen.SetActive(false);
        Help_Evolution.SetActive(false);
        Help_Over.SetActive(false);
        Help_CreDisassemble.SetActive(false);
        
        Help_ItemStrengthen.SetActive(false);
        Help_ItemMake.SetActive(false);
        Help_ItemDisassemble.SetActive(false);

        Help_SkillStrengthen.SetActive(false);


        // The clicked object must carry an AdviceIndex; for example a tab with HelpIndex 3 leads
        // to Btn_Group child 2 being highlighted and Help_Over being shown.
        HelpIndex = obj.GetComponent<AdviceIndex>().HelpIndex;
        




        // Each case from 1 to 8 makes the same two calls. Any other number matches no case, so no
        // tab changes colour, no page is shown and the title keeps its old text, but HELPSYSYTEM
        // is still activated below.
        switch (HelpIndex)
        {
            case 1:

                InItHelpButton(HelpIndex - 1);
                InItHelpView(HelpIndex);

                break;

            case 2:

                InItHelpButton(HelpIndex - 1);
                InItHelpView(HelpIndex);


                break;

            case 3:

                InItHelpButton(HelpIndex - 1);
                InItHelpView(HelpIndex);

                break;

            case 4:

                InItHelpButton(HelpIndex - 1);
                InItHelpView(HelpIndex);

                break;

            case 5:

                InItHelpButton(HelpIndex - 1);
                InItHelpView(HelpIndex);
                

                break;

            case 6:


                InItHelpButton(HelpIndex - 1);
                InItHelpView(HelpIndex);

                break;

            case 7:

                InItHelpButton(HelpIndex - 1);
                InItHelpView(HelpIndex);

                break;

            case 8:
                InItHelpButton(HelpIndex - 1);
                InItHelpView(HelpIndex);

                break;
        }

        HELPSYSYTEM.SetActive(true);

    }



    /// <summary>
    /// Gives every Btn_Group child the highlighted style when its zero-based position equals
    /// getindex and the normal style otherwise, so one call also clears the previous selection; if
    /// getindex is not below childCount, every tab ends up in the normal style.
    /// </summary>
    void InItHelpButton(int getindex)
    {
        for (int i = 0; i < Btn_Group.transform.childCount; i++)
        {
            if (i == getindex)
            {
                UIManager.ChangeBtnColor(Btn_Group.transform.GetChild(i).GetComponent<UISprite>(),

                 Btn_Group.transform.GetChild(i).transform.FindChild("Label").GetComponent<UILabel>(), true);

            }
            else
            {
                UIManager.ChangeBtnColor(Btn_Group.transform.GetChild(i).GetComponent<UISprite>(),

                    Btn_Group.transform.GetChild(i).transform.FindChild("Label").GetComponent<UILabel>(), false);
            }


        }
    }

    /// <summary>
    /// Maps a page number to a localization key for TilteText and to one page object; numbers
    /// outside 1 to 8 change nothing.
    /// </summary>
    void InItHelpView( int HelpCount )
    {
        switch ( HelpCount)
        {
            case 1:

                TilteText.text = LanguageManager.Instance.GetTextValue("Txt_Cre_Enhance");
                
                Help_CreStrengthen.SetActive(true);


             break;

            case 2:
                TilteText.text = LanguageManager.Instance.GetTextValue("code.481");

                Help_Evolution.SetActive(true);

                break;

            // Case order differs from field order: 3 shows Help_Over and 4 shows
            // Help_CreDisassemble.
            case 3:

                TilteText.text = LanguageManager.Instance.GetTextValue("Txt_Cre_Transcend");

                Help_Over.SetActive(true);

                break;

            case 4:
                TilteText.text = LanguageManager.Instance.GetTextValue("Txt_Cre_Dismantle");

                Help_CreDisassemble.SetActive(true);

                break;

            case 5:

                TilteText.text = LanguageManager.Instance.GetTextValue("code.482");

                Help_ItemStrengthen.SetActive(true);

                break;

            case 6:

                TilteText.text = LanguageManager.Instance.GetTextValue("code.483");

                Help_ItemMake.SetActive(true);

                break;

            case 7:

                TilteText.text = LanguageManager.Instance.GetTextValue("code.484");

                Help_ItemDisassemble.SetActive(true);

                break;

            case 8:


                TilteText.text = LanguageManager.Instance.GetTextValue("code.485");

                Help_SkillStrengthen.SetActive(true);

                break;
        }
    }
}
