/*
 * Coroutine-driven popup that shows a creature won from gacha. ShowPetGacha must be started with
 * StartCoroutine. It hides competing UI, opens the window, replaces any earlier 3D model with one
 * loaded for the creature, and starts a shared effect and a rank badge. It then plays one
 * animation and, once that ends, cross-fades to an idle one. CloseWindow deactivates the model and
 * effect, and OnClickOk closes and then runs the stored callback.
 */
using UnityEngine;
using System.Collections;

public class GachaInfoView_Pet : WindowBase 
{
		public delegate void DelegateFunc_OnClickOk ();

		/// <summary>
		/// Destroyed and recreated on each ShowPetGacha call; CloseWindow only deactivates it.
		/// </summary>
		private GameObject m_petModel;
		private GameObject m_effect;
		private UIButtonMessage m_okButton;
		private UILabel m_name;
		private DelegateFunc_OnClickOk m_onClickOk;

		public override void Init (string layerName = "Window", string titleName = "", bool showBackground = false, bool showModel = false, bool beforeUI = true)
		{
				base.Init (layerName, titleName, showBackground, showModel, beforeUI);

				this.m_okButton = m_transform.FindChild ("Btn_Ok").GetComponent<UIButtonMessage> ();
				this.m_okButton.target = m_transform.gameObject;
				this.m_okButton.functionName = "OnClickOk";

				this.m_name = m_transform.FindChild ("Name").GetComponent<UILabel> ();

				this.m_effect = null;
		}

		public override void CloseWindow ()
		{
				base.CloseWindow ();

				if(null != this.m_effect)
						this.m_effect.SetActive (false);

				if(null != this.m_petModel)
						this.m_petModel.SetActive(false);
		}

		
		public IEnumerator ShowPetGacha(int CreIndex,  DelegateFunc_OnClickOk okFunc = null)
		{
			NewTutorialManger.instance.SetActiveWindow(false);
			if(Singleton<ModelGroup>.Instance.Model_Deck != null)
				Singleton<ModelGroup>.Instance.Model_Deck.SetActive(false);
			// Turns Camera_1 on only while an EventQuest instance exists and the camera is
			// inactive.
			if(EventQuest.instance != null && !BackgroundManager.Camera_1.activeSelf)
			{
				BackgroundManager.Camera_1.SetActive(true);
			}
			
			GameUtils.GameDebug.Log("Get Creature Index :"+ CreIndex);
			this.m_onClickOk = okFunc;
			
			PetData petdata = Singleton<XMLSingleton>.Instance.FindPetList(CreIndex);
			
			// An unknown creature index shows an error box and ends the coroutine before the
			// window opens.
			if(petdata == null)
			{
				MsgBox.show("SetRewardCreature error : "+ CreIndex +" is null" , "null");
								yield break;
			}

			OpenWindow();

			this.m_name.text = petdata.Cre_Name.ToString();

			if(null != this.m_petModel)
					Destroy(this.m_petModel);
						
			if(DunCallSample._VerCDN)
				this.m_petModel = CDNLoadManager.CreateModel(petdata.Cre_Model, Vector3.zero, Quaternion.Euler(Vector3.zero));
			else
				this.m_petModel = Instantiate(Resources.Load("Monster/" + petdata.Cre_Model)) as GameObject;
		
			ModelGroup.RemoveComponent(this.m_petModel, false);		
			
			UIManager.EFFENABLE(this.m_petModel);
					
			// Setting parent keeps the world transform, so the prefab's own local scale is saved
			// here and restored after reparenting.
			Vector3 scale = this.m_petModel.transform.localScale;
			
			this.m_petModel.transform.parent = UIManager.UI.Obj_Gacha_ResultModel.transform;
			this.m_petModel.transform.localPosition = Vector3.zero;
			this.m_petModel.transform.localRotation = Quaternion.Euler(Vector3.zero);
			this.m_petModel.transform.localScale = scale;
			
			// Moves the model onto the MODEL_2 layer so the camera for that layer renders it.
			LayerManager.ChangeLayers(this.m_petModel, Define.Define.layer_MODEL_2);
								
			// The effect is built once and then only reactivated on later pulls.
			if(m_effect == null)
			{
				if(DunCallSample._VerCDN)
					this.m_effect = CDNLoadManager.CreateModel("EV_Gacha", Vector3.zero, Quaternion.Euler(Vector3.zero));
				else			
					this.m_effect = Instantiate(Resources.Load("Effects/Robby/EV_Gacha")) as GameObject;	

				LayerManager.ChangeLayers(this.m_effect, "BackEffect");
				
				
				this.m_effect.transform.name = "EFF_Gacha";
				this.m_effect.transform.parent = UIManager.UI.Effect_Position.transform;
				this.m_effect.transform.localPosition = Vector3.zero;
				this.m_effect.transform.localScale = Vector3.one;
			}
			else
			{
				this.m_effect.SetActive(true);
			}
			
			// Removes any rank badge left from an earlier pull before SetRewardCreatureRank adds a
			// new one.
			if(this.m_transform.FindChild("Ani_Rank") != null)
			{
				Destroy(this.m_transform.FindChild("Ani_Rank").gameObject);
			}
			
			// Badge name is built from Cre_Value + 1, so a Cre_Value of 2 gives "Rank03".
			UIManager.SetRewardCreatureRank("Rank0" + (petdata.Cre_Value + 1), Define.SetRankPosType.GetGacha);

			this.m_petModel.animation.Play("11");

			// Waits the full length of clip "11" before switching clips.
			yield return new WaitForSeconds(this.m_petModel.animation["11"].length);
			
			// The window may have been closed during the wait, which deactivates the model, so the
			// cross-fade is skipped in that case.
			if(this.m_petModel != null && this.m_petModel.activeInHierarchy)
				this.m_petModel.animation.CrossFade("01");
				
		}



		public void OnClickOk ()
		{
				this.CloseWindow ();

				if (null != this.m_onClickOk)
						this.m_onClickOk ();
		}
}
