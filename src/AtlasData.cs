/*
 * Holds the UI atlases used to draw item icons and picks one for a given item. GetAtlasByIndex
 * looks the item up in the XMLSingleton item list and passes its kind to GetAtlasByKind.
 * GetAtlasByKind reads the atlases from the AtlasData instance held by the WorldData singleton,
 * not from this object's own fields.
 */
using UnityEngine;

public class AtlasData
{
    UIAtlas m_atlas_weapon;      // 회색 무기 아틀라스 리스트
    UIAtlas m_atlas_dress;       // 회색 방어구 아틀라스 리스트
    UIAtlas m_atlas_ability;     // 회색 악세사리 아틀라스 리스트
    UIAtlas m_atlas_etc;         // 회색 기타 아틀라스 리스트
    UIAtlas m_atlas_creature;    // 진행인물 캐릭터 아틀라스 리스트

    public UIAtlas ATLAS_WEAPON
    {
        set
        {
            m_atlas_weapon = value;
        }

        get
        {
            return m_atlas_weapon;
        }
    }

    public UIAtlas ATLAS_DRESS
    {
        set
        {
            m_atlas_dress = value;
        }

        get
        {
            return m_atlas_dress;
        }
    }

    public UIAtlas ATLAS_ABILITY
    {
        set
        {
            m_atlas_ability = value;
        }

        get
        {
            return m_atlas_ability;
        }
    }

    public UIAtlas ATLAS_ETC
    {
        set
        {
            m_atlas_etc = value;
        }

        get
        {
            return m_atlas_etc;
        }
    }

    public UIAtlas ATLAS_CREATURE
    {
        set
        {
            m_atlas_creature = value;
        }

        get
        {
            return m_atlas_creature;
        }
    }

    public void Init()
    {
    }

    public UIAtlas GetAtlasByIndex(int itemIndex)
    {
        ItemData item = Singleton<XMLSingleton>.Instance.FindItemList(itemIndex);

        // Returns null when the index matches no item.
        if (item == null)
        {
            return null;
        }

        return GetAtlasByKind(item.kind);
    }

    public UIAtlas GetAtlasByKind(int itemKind)
    {
        UIAtlas output = null;

        // Weapon, Armor and Gem kinds map to their own atlases, and any other kind falls back to
        // the etc atlas. The matching WorldData field must be assigned, since GetComponent is
        // called on it directly.
        switch (itemKind)
        {
            case (int)Define.ItemKindIndex.Weapon:
                // GetComponent returns the UIAtlas component attached to the stored atlas's
                // GameObject.
                output = Singleton<WorldData>.Instance.m_atlasData.ATLAS_WEAPON.GetComponent<UIAtlas>();
                break;
            case (int)Define.ItemKindIndex.Armor:
                output = Singleton<WorldData>.Instance.m_atlasData.ATLAS_DRESS.GetComponent<UIAtlas>();
                break;
            case (int)Define.ItemKindIndex.Gem:
                output = Singleton<WorldData>.Instance.m_atlasData.ATLAS_ABILITY.GetComponent<UIAtlas>();
                break;
            default:
                output = Singleton<WorldData>.Instance.m_atlasData.ATLAS_ETC.GetComponent<UIAtlas>();
                break;
        }

        return output;
    }
}
