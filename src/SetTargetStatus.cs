/*
 * Fills a detail panel with a GameAbility's item and total stats and shows or hides it. SetAbility
 * stores the ability that OnClick later reads, so it must be called first. OnClick writes eight
 * stat labels through Formula.MakeUpStatFormat and then activates DetailView, and OnExit
 * deactivates it.
 */
using UnityEngine;

public class SetTargetStatus : Singleton<SetTargetStatus>
{
    public GameAbility m_ability;

    public GameObject DetailView;

    public void SetAbility( GameAbility ability )
    {
        m_ability = ability;
    }

    void OnClick()
    {
        // Each label is found by a fixed child path under DetailView, so these paths must match
        // the panel's hierarchy; every line pairs the item bonus with the total for one stat.
        DetailView.transform.FindChild( "hp_title/hpValue" ).GetComponent<UILabel>().text = Formula.MakeUpStatFormat( m_ability.Item_HP, m_ability.Total_HP );
        DetailView.transform.FindChild( "mp_title/mpValue" ).GetComponent<UILabel>().text = Formula.MakeUpStatFormat( m_ability.Item_MP, m_ability.Total_MP );

        DetailView.transform.FindChild( "minAtk_title/minAtkValue" ).GetComponent<UILabel>().text = Formula.MakeUpStatFormat( m_ability.Item_minAtk, m_ability.Total_minAtk );
        DetailView.transform.FindChild( "maxAtk_title/maxAtkValue" ).GetComponent<UILabel>().text = Formula.MakeUpStatFormat( m_ability.Item_maxAtk, m_ability.Total_maxAtk );
        DetailView.transform.FindChild( "def_title/defValue" ).GetComponent<UILabel>().text = Formula.MakeUpStatFormat( m_ability.Item_Def, m_ability.Total_Def );

        DetailView.transform.FindChild( "acc_title/accValue" ).GetComponent<UILabel>().text = Formula.MakeUpStatFormat( m_ability.Item_Acc, m_ability.Total_Acc );
        DetailView.transform.FindChild( "agi_title/agiValue" ).GetComponent<UILabel>().text = Formula.MakeUpStatFormat( m_ability.Item_Agi, m_ability.Total_Agi );
        DetailView.transform.FindChild( "cri_title/criValue" ).GetComponent<UILabel>().text = Formula.MakeUpStatFormat( m_ability.Item_Cri, m_ability.Total_Cri );

        DetailView.SetActive( true );
    }

    private void OnDestroy()
    {
        ReleaseInstance();
    }

    private void OnExit()
    {
        DetailView.SetActive( false );
    }
}
