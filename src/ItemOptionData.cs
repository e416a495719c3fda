/// <summary>
/// Plain data holder for one item option: float stat values, a riseValue and an optionText string,
/// with no behavior.
/// </summary>
public class ItemOptionData
{
    public float MinAtk;
    public float MaxAtk;
    public float Def;
    public float Acc;
    public float Cri;
    public float Agi;
    public float HP;
    public float MP;
    public float riseValue;
    public string optionText;
}
