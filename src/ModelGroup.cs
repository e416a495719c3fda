/*
 * Builds a display copy of a character or monster model under the singleton's Model_Deck object
 * for UI scenes. MakeUIModel first clears whatever Model_Deck already holds. It then loads the
 * model from CDNLoadManager or from Resources, strips gameplay components through RemoveComponent,
 * and places the model and an effect chosen by m_capa at the deck's origin on the given layer.
 * Both static methods work through Singleton<ModelGroup>.Instance, so Model_Deck must be assigned
 * on that instance before any call.
 */
using UnityEngine;
using System;
using Define;
public class ModelGroup : Singleton<ModelGroup>
{
    /// <summary>
    /// Parent for the model and effect that MakeUIModel creates; its old children are destroyed at
    /// the start of each call, so one model set replaces the previous one.
    /// </summary>
    public GameObject Model_Deck;

    void OnDestroy()
    {
        ReleaseInstance();
    }

    /// <summary>
    /// UI에서 모델을 만들때 사용할 함수
    /// </summary>
    /// <param name="modelName"></param>
    public static void MakeUIModel( string modelName, int m_capa, bool b_char, string layerName, bool b_character = false )
    {
        // Destroy only marks objects for removal at the end of the frame, so childCount stays the
        // same while this loop runs and each old child is queued once; the old children can still
        // exist for the rest of this call.
        if ( Singleton<ModelGroup>.Instance.Model_Deck.transform.childCount != 0 )
        {
            for ( int i = 0; i < Singleton<ModelGroup>.Instance.Model_Deck.transform.childCount; i++ )
            {
				GameObject.Destroy(Singleton<ModelGroup>.Instance.Model_Deck.transform.GetChild(i).gameObject);
            }
        }

        GameObject obj_char = null;
        // With the CDN flag set the model comes from CDNLoadManager whatever b_char is; otherwise
        // b_char picks the Character or Monster folder under Resources.
        if (DunCallSample._VerCDN)
        {
            obj_char = CDNLoadManager.CreateModel( modelName, Vector3.zero, Quaternion.Euler(Vector3.zero));
        }
        else
        {
            if (b_char)
                obj_char = GameObject.Instantiate( Resources.Load("Character/" + modelName ) ) as GameObject;
            else
                obj_char = GameObject.Instantiate( Resources.Load("Monster/" + modelName ) ) as GameObject;
        }

        // Only models that carry a WeaponEffManager get VillageEffSize applied.
        if ( obj_char.GetComponent<WeaponEffManager>() != null )
        {
            obj_char.GetComponent<WeaponEffManager>().VillageEffSize();
        }

        // b_char also selects which set of components and child objects RemoveComponent strips.
        RemoveComponent(obj_char, b_char);

        // The scale is read before reparenting because setting transform.parent keeps world scale
        // and rewrites localScale. Reapplying the value afterward restores the prefab's own scale,
        // or a uniform LOBBY_CHARACTER_SIZE when b_character is true. b_character affects only
        // scale, while b_char picks the folder and the components.
        Vector3 pos = b_character ? Vector3.one * Define.Define.LOBBY_CHARACTER_SIZE : obj_char.transform.localScale; ;
        obj_char.transform.parent = Singleton<ModelGroup>.Instance.Model_Deck.transform;
        obj_char.transform.localPosition = Vector3.zero;
        obj_char.transform.localRotation = Quaternion.Euler(Vector3.zero);
        obj_char.transform.localScale = pos;
        LayerManager.ChangeLayers(obj_char, layerName);


        GameObject eff_ojb = null;
        // m_capa picks one of five effects (1 Job_OFF, 2 Job_DEF, 3 Job_Tighten, 4 Job_REC, 5
        // Job_Weaken); the cases are not in numeric order. On the CDN path the object from
        // CreateEffect is instantiated again, while the Resources path instantiates the loaded
        // asset directly.
        switch ( m_capa )
        {
            case 1:
                if (DunCallSample._VerCDN)
                {
                    GameObject temp = CDNLoadManager.CreateEffect("Job_OFF");
                    eff_ojb = GameObject.Instantiate(temp) as GameObject;
                }
                else
                {
                    eff_ojb = GameObject.Instantiate(Resources.Load("Effects/Creature/Job_OFF")) as GameObject;
                }
                break;
            case 2:
                if (DunCallSample._VerCDN)
                {
                    GameObject temp = CDNLoadManager.CreateEffect("Job_DEF");
                    eff_ojb = GameObject.Instantiate(temp) as GameObject;
                }
                else
                {
                    eff_ojb = GameObject.Instantiate(Resources.Load("Effects/Creature/Job_DEF")) as GameObject;
                }
                break;
            case 4:
                if (DunCallSample._VerCDN)
                {
                    GameObject temp = CDNLoadManager.CreateEffect("Job_REC");
                    eff_ojb = GameObject.Instantiate(temp) as GameObject;
                }
                else
                {
                    eff_ojb = GameObject.Instantiate(Resources.Load("Effects/Creature/Job_REC")) as GameObject;
                }
                break;
            case 3:
                if (DunCallSample._VerCDN)
                {
                    GameObject temp = CDNLoadManager.CreateEffect("Job_Tighten");
                    eff_ojb = GameObject.Instantiate(temp) as GameObject;
                }
                else
                {
                    eff_ojb = GameObject.Instantiate(Resources.Load("Effects/Creature/Job_Tighten")) as GameObject;
                }
                break;
            case 5:
                if (DunCallSample._VerCDN)
                {
                    GameObject temp = CDNLoadManager.CreateEffect("Job_Weaken");
                    eff_ojb = GameObject.Instantiate(temp) as GameObject;
                }
                else
                {
                    eff_ojb = GameObject.Instantiate(Resources.Load("Effects/Creature/Job_Weaken")) as GameObject;
                }
                break;
        }

        // The effect sits at the same local origin as the model but with unit scale, so it does
        // not take on the model's scale.
        eff_ojb.transform.parent = Singleton<ModelGroup>.Instance.Model_Deck.transform;
        eff_ojb.transform.localPosition = Vector3.zero;
        eff_ojb.transform.localRotation = Quaternion.Euler(Vector3.zero);
        eff_ojb.transform.localScale = Vector3.one;
        LayerManager.ChangeLayers(eff_ojb, layerName);
        eff_ojb.SetActive(true);

        // The deck is switched on only after both objects are parented and layered.
        Singleton<ModelGroup>.Instance.Model_Deck.SetActive(true);
        // UI 씬 모델링이 생성되었으니 튜토리얼을 설정한다
        NewTutorialManger.instance.checkTalkMode();
    }

    /// <summary>
    /// 마을에서 사용하기 위해 안필요한 스크립트를 제거
    /// </summary>
    /// <param name="obj"></param>
    public static void RemoveComponent( GameObject obj, bool type )
    {
        // type true strips the character scripts Player and PVPPlayer and five named child
        // objects; false strips MonScript, PETCTR and PVPControl and two named child objects.
        // Rigidbody is removed on both paths. Each lookup is null-checked, so a model lacking any
        // of these parts is left as it is.
        if ( type )
        {
            Player player_remove_com = obj.GetComponent<Player>();
            if ( null != player_remove_com )
                GameObject.Destroy( player_remove_com );

            PVPPlayer pvpplayer_remove_com = obj.GetComponent<PVPPlayer>();
            if ( null != pvpplayer_remove_com )
                GameObject.Destroy( pvpplayer_remove_com );

            Rigidbody rigid_remove_com = obj.GetComponent<Rigidbody>();
            if ( null != rigid_remove_com )
                GameObject.Destroy( rigid_remove_com );

            // FindChild looks among the transform's children by name, so only objects with exactly
            // these names are destroyed; the one variable is reused for each name.
            Transform Shadow_remove_com = obj.transform.FindChild( "EFF_Shadow01" );
            if ( null != Shadow_remove_com )
                GameObject.Destroy( Shadow_remove_com.gameObject );

            Shadow_remove_com = obj.transform.FindChild( "Range" );
            if ( null != Shadow_remove_com )
                GameObject.Destroy( Shadow_remove_com.gameObject );

            Shadow_remove_com = obj.transform.FindChild( "Invisible" );
            if ( null != Shadow_remove_com )
                GameObject.Destroy( Shadow_remove_com.gameObject );

            Shadow_remove_com = obj.transform.FindChild( "Eff@RunSmoke" );
            if ( null != Shadow_remove_com )
                GameObject.Destroy( Shadow_remove_com.gameObject );

            Shadow_remove_com = obj.transform.FindChild( "EFF_Choice01" );
            if ( null != Shadow_remove_com )
                GameObject.Destroy( Shadow_remove_com.gameObject );
        }
        else
        {
            MonScript mon_remove_com = obj.GetComponent<MonScript>();
            if ( null != mon_remove_com )
                GameObject.Destroy( mon_remove_com );

            PETCTR pet_remove_com = obj.GetComponent<PETCTR>();
            if ( null != pet_remove_com )
                GameObject.Destroy( pet_remove_com );

            PVPControl pvpcontrol_remove_com = obj.GetComponent<PVPControl>();
            if ( null != pvpcontrol_remove_com )
                GameObject.Destroy( pvpcontrol_remove_com );

            Rigidbody rigid_remove_com = obj.GetComponent<Rigidbody>();
            if ( null != rigid_remove_com )
                GameObject.Destroy( rigid_remove_com );

            Transform Shadow_remove_com = obj.transform.FindChild( "EFF_Choice02" );
            if ( null != Shadow_remove_com )
                GameObject.Destroy( Shadow_remove_com.gameObject );

            Shadow_remove_com = obj.transform.FindChild( "EFF_Shadow01" );
            if ( null != Shadow_remove_com )
                GameObject.Destroy( Shadow_remove_com.gameObject );
        }
    }
}
