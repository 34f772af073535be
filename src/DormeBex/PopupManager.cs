using UnityEngine;
using System.Collections;
using System.Collections.Generic;
namespace DormeBex{
public class PopupManager : MonoBehaviour {
	
	// 내부 모듈
	public GameObject PopupParent;
	public UISprite Bakcground;

	// 상태
	public int PopupCreateTotalNumber = 0;

	// 팝업 배경에 붙어있는 TouchBlocking을 쉽게 컨트롤하기 위한 트리거 //
	public GameObject TouchBlockingObject;
	

	//싱글
	private static PopupManager _instance;

	//팝업 오브젝트 리스트
	private List<GameObject> PopupList;
	private List<GameObject> ToastPopupList;
	//팝업이 켜질 때 해당 변수를 true로 조절하여 팝업이 꺼진 상태에서 다른 터치를 차단하기 위한 변수 //
	public bool PopupUseTouchImpossible = false;

	// 각각의 팝업을 load 하기 위해 프리팹 경로만 가지고 있는 문자열 //
	string PopupPath;

	// 팝업의 패널 depth를 조절해야 하므로 선언 //
	public int PanelDepth = 3501;
	
	// 팝업이 생성된 총 갯수와 그 팝업의 panel depth를 조절하기 위해서 만든 변수인데 딱 맞아떨어지지는 않음 //
	public int PopupCreateTotalPanelDepthNumber = 15;

	// 토스트 팝업의 패널 depth를 조절해야 하므로 선언 //
	public int ToastPanelDepth = 4001;
	
	// 팝업이 생성된 총 갯수와 그 팝업의 panel depth를 조절하기 위해서 만든 변수인데 딱 맞아떨어지지는 않음 //
	public int ToastCreateTotalPanelDepthNumber = 55;

	public DefineEnum.EquipmentBuyPaymentType eEquipmentBuymethod = DefineEnum.EquipmentBuyPaymentType.None;
		
	public static PopupManager instance{
		get{
			
			if(_instance == null){
				_instance = FindObjectOfType(typeof(PopupManager)) as PopupManager;
				if(_instance == null){
					GameObject go = new GameObject("PopupManager");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<PopupManager>();
					
				}
			}
			return _instance;
		}
	}

	void Awake () {
		PopupList = new List<GameObject>();
		ToastPopupList = new List<GameObject>();
	    PopupReset();
	}
				
	void Start () {
	}

	public void PopupReset()
	{
		PopupCreateTotalNumber = 0;
		PopupCreateTotalPanelDepthNumber = 15;
		PanelDepth = 3501;
		eEquipmentBuymethod = DefineEnum.EquipmentBuyPaymentType.None;
        PopupList.Clear();   
	}

	public void PopupSetting()
	{
		if(PopupParent == null){
			PopupParent = GameObject.Find("PopupParent");
		}
		
		if(TouchBlockingObject == null){
			TouchBlockingObject = GameObject.Find("TouchBlocking");
		}		
		if(Bakcground == null){
			Bakcground = GameObject.Find("PopupBackground").GetComponent<UISprite>();
		}

		Bakcground.alpha = 0;
		TouchBlockingObject.SetActive(false);
	}

	// 팝업을 불러올 때 가장 처음에 불러오는 함수들 //
	// 팝업을 불러오면 상태를 true로 조절하여 다른 터치를 차단할 수 있도록 구성 //
	public GameObject CreatePopup(DefineEnum.PopupType type,DefineEnum.PopupAddType AddType =  DefineEnum.PopupAddType.Overlap){
		if(type != DefineEnum.PopupType.BuffAdPopup)
		{
			DataManager.instance.GM.AutoUnCheck();
		}

		if(PopupUseTouchImpossible)
		{
			return null;
		}
		
		PopupUseTouchImpossible = true;
		// 배경에 팝업이 없을 때는 배경을 키고 이미 팝업이 있다면 배경은 이미 활성화 상태이므로 그냥 넘어감 //
		if(PopupList.Count == 0 ){
			StartCoroutine(BackgroundAction(true));
		}
		
		switch(type){
			case DefineEnum.PopupType.ExitPopup:
				PopupPath = "Prefab/Popup/ExitPopup"; 
				break;
			
			case DefineEnum.PopupType.TreasurePopup:
				PopupPath = "Prefab/Popup/TreasurePopup";
				break;
			
			case DefineEnum.PopupType.PreferencesPopup:
				PopupPath = "Prefab/Popup/PreferencesPopup";
				break;
			
			case DefineEnum.PopupType.PreferencesPopup2:
				PopupPath = "Prefab/Popup/PreferencesPopup2";
				break;
			
			case DefineEnum.PopupType.BuffAdPopup:
				PopupPath = "Prefab/Popup/BuffAdPopup";
				break;

			case DefineEnum.PopupType.FairyChangePopup:
				PopupPath = "Prefab/Popup/FairyChangePopup";
				break;

			case DefineEnum.PopupType.StoryPopup:
				PopupPath = "Prefab/Popup/StoryPopup";
				break;

			case DefineEnum.PopupType.ReviewPopup:
				PopupPath = "Prefab/Popup/KindReviewPopup";
				break;

			case DefineEnum.PopupType.EmailSendPopup:
				PopupPath = "Prefab/Popup/EmailSendPopup";
				break;

			case DefineEnum.PopupType.PlayRewardPopup:
				PopupPath = "Prefab/Popup/PlayRewardPopup";
				break;

			case DefineEnum.PopupType.GotoStorePopup:
				PopupPath = "Prefab/Popup/GotoStorePopup";
				break;

			case DefineEnum.PopupType.EquipAdPopup:
				PopupPath = "Prefab/Popup/EquipAdPopup";
				break;

			case DefineEnum.PopupType.CouponPopup:
				PopupPath = "Prefab/Popup/CouponPopup";
				break;

			case DefineEnum.PopupType.CheetPopup:
				PopupPath = "Prefab/Popup/CheetPopup";
				break;

			case DefineEnum.PopupType.EquipmentMaterialPopup:
				PopupPath = "Prefab/Popup/EquipmentMaterialPopup";
				break;
				
			case DefineEnum.PopupType.HudleRewardPopup:
				PopupPath = "Prefab/Popup/HudleRewardPopup";
				break;

			case DefineEnum.PopupType.PackagePopup:
				PopupPath = "Prefab/Popup/PackagePopup";
				break;

			case DefineEnum.PopupType.GoldBuyPopup:
				PopupPath = "Prefab/Popup/GoldBuyPopup";
				break;

			case DefineEnum.PopupType.SaveDataPopup:
				PopupPath = "Prefab/Popup/SaveDataPopup";
				break;

			case DefineEnum.PopupType.AppUpdatePopup:
				PopupPath = "Prefab/Popup/AppUpdatePopup";
				break;

			case DefineEnum.PopupType.ContinuePopup:
				PopupPath = "Prefab/Popup/ContinuePopup";
				break;

			case DefineEnum.PopupType.CouponTextPopup:
				PopupPath = "Prefab/Popup/CouponTextPopup";
				break;

			case DefineEnum.PopupType.BackupLoadPopup:
				PopupPath = "Prefab/Popup/BackupLoadPopup";
				break;

			case DefineEnum.PopupType.LanguagePopup:
				PopupPath = "Prefab/Popup/LanguagePopup";
				break;

			case DefineEnum.PopupType.RunePopup:
				PopupPath = "Prefab/Popup/RunePopup";
				break;
			
			case DefineEnum.PopupType.RuneBuyPopup:
				PopupPath = "Prefab/Popup/RuneBuyPopup";
				break;
			
			case DefineEnum.PopupType.ComebackMoneyPopup:
				PopupPath = "Prefab/Popup/OfflineMoneyPopup";
				break;
			
			case DefineEnum.PopupType.FairyUpgradePopup:
				PopupPath = "Prefab/Popup/FairyUpgradePopup";
				break;

			case DefineEnum.PopupType.BossStagePopup:
				PopupPath = "Prefab/Popup/BossStagePopup";
				break;

			case DefineEnum.PopupType.BossResultPopup:
				PopupPath = "Prefab/Popup/BossResultPopup";
				break;

			case DefineEnum.PopupType.BannerPopup:
				PopupPath = "Prefab/Popup/BannerPopup";
				break;
			
			case DefineEnum.PopupType.StorePopup:
				PopupPath = "Prefab/Popup/StorePopup";
				break;

			case DefineEnum.PopupType.MissionPopup:
				PopupPath = "Prefab/Popup/MissionPopup";
				break;
			
			case DefineEnum.PopupType.VocPopup:
				PopupPath = "Prefab/Popup/VOCPopup";
				break;
		}
		GameObject popupObject =  Instantiate(Resources.Load(PopupPath),new Vector3(0f,0f,800),transform.rotation) as GameObject;
		popupObject.GetComponent<PopupBase>().ePopupType = type;

		switch(AddType){
			case DefineEnum.PopupAddType.Overlap:
				AddPopupObject(popupObject);
				break;
			
			case DefineEnum.PopupAddType.PrevDelete:
				if(PopupList.Count != 0){
					StartCoroutine(DeleteAfterCreatePopup(PopupList[PopupList.Count-1],popupObject));
				}else{
					AddPopupObject(popupObject);
				}
				break;
			
			case DefineEnum.PopupAddType.Push:
				if(PopupList.Count != 0){
					StartCoroutine(KeepAfterCreatePopup(PopupList[PopupList.Count-1],popupObject));
				}else{
					AddPopupObject(popupObject);
				}
				break;
		}
		TouchBlockingObject.SetActive(true);
		
		return popupObject;
	}
		
	IEnumerator BackgroundAction(bool isActive)
	{
		float time = Time.realtimeSinceStartup;
		Bakcground.gameObject.SetActive(true);
		
		while(Time.realtimeSinceStartup - time < 0.25f)
		{
			if(isActive) {
				Bakcground.alpha = 0.7f * ((Time.realtimeSinceStartup - time)/0.25f);
			}else{
				Bakcground.alpha = 0.7f - 0.7f * ((Time.realtimeSinceStartup - time)/0.25f);
			}
			yield return null;
		}
		
		if(isActive) {
			Bakcground.alpha = 0.7f;
		}else{
			Bakcground.alpha = 0;
		}
	}
	
	public void CreateTextPopup(string Text,DefineEnum.PopupAddType AddType =  DefineEnum.PopupAddType.Overlap){
		if(PopupUseTouchImpossible)
		{
			return;
		}
		
		PopupUseTouchImpossible = true;
		// 배경에 팝업이 없을 때는 배경을 키고 이미 팝업이 있다면 배경은 이미 활성화 상태이므로 그냥 넘어감 //
		if(PopupList.Count == 0 ){
			StartCoroutine(BackgroundAction(true));
		}
		
		GameObject popupObject =  Instantiate(Resources.Load("Prefab/Popup/TextPopup"),new Vector3(0f,0f,800),transform.rotation) as GameObject;
		popupObject.GetComponent<TextPopup>().TextLabel.text = Text;

		switch(AddType){
			case DefineEnum.PopupAddType.Overlap:
				AddPopupObject(popupObject);
				break;
			
			case DefineEnum.PopupAddType.PrevDelete:
				if(PopupList.Count != 0){
					StartCoroutine(DeleteAfterCreatePopup(PopupList[PopupList.Count-1],popupObject));
				}else{
					AddPopupObject(popupObject);
				}
				break;
			
			case DefineEnum.PopupAddType.Push:
				if(PopupList.Count != 0){
					StartCoroutine(KeepAfterCreatePopup(PopupList[PopupList.Count-1],popupObject));
				}else{
					AddPopupObject(popupObject);
				}
				break;
		}
		TouchBlockingObject.SetActive(true);
	}
	
	public void CreateToast(string msg){
		GameObject popupObject =  Instantiate(Resources.Load("Prefab/Popup/ToastPopup"),new Vector3(0f,0f,800),transform.rotation) as GameObject;
		popupObject.GetComponent<ToastPopup>().TextLabel.text = msg;
		AddToastObject(popupObject);
	}

	public void DeletePrevToast()
	{
		for(int i=0;i<ToastPopupList.Count;i++)
		{
			if(ToastPopupList[i] != null)
				Destroy(ToastPopupList[i].gameObject);
		}
		ToastPopupList.Clear();
	}
	
	public void CreateMissionRewardToast(DefineStruct.SpecialMissionInfo SMI){
		GameObject popupObject =  Instantiate(Resources.Load("Prefab/Popup/MissionRewardPopup"),new Vector3(0f,0f,800),transform.rotation) as GameObject;
		popupObject.GetComponent<MissionRewardPopup>().RewardSetting(SMI);
		AddMissionObject(popupObject);
	}
	
	public void CreateBossToast(string msg1, string msg2){
		GameObject popupObject =  Instantiate(Resources.Load("Prefab/Popup/BossToastPopup"),new Vector3(0f,0f,800),transform.rotation) as GameObject;
		popupObject.GetComponent<BossToastPopup>().TextLabel1.text = msg1;
		popupObject.GetComponent<BossToastPopup>().TextLabel2.text = msg2;
		AddBossToastObject(popupObject);
	}

	
	IEnumerator KeepAfterCreatePopup(GameObject PrevObject,GameObject createObject){
			
			PrevObject.GetComponent<PopupBase>().KeepAndDeletePopup(false);
			while(!PrevObject.GetComponent<PopupBase>().m_bKeepCompleteFlag)
			{
				yield return null;
			}
			// 팝업이 꺼진 후에 켜지므로 기존의 팝업을 지우고 팝업target 리스트에 뺴두 다시 넣어줄 필요는 없다 //
			AddPopupObject(createObject,true);
	}
	
	IEnumerator DeleteAfterCreatePopup(GameObject PrevObject,GameObject createObject){
			
			PrevObject.GetComponent<PopupBase>().KeepAndDeletePopup(true);
			while(!PrevObject.GetComponent<PopupBase>().m_bDeletePossibleFlag)
			{
				yield return null;
			}

			// 팝업이 꺼진 후에 켜지므로 기존의 팝업을 지우고 팝업target 리스트에 뺴두 다시 넣어줄 필요는 없다 //
			PopupList.Remove(PrevObject);
			Destroy (PrevObject);
			AddPopupObject(createObject,true); 
		}  
	
	// -------------------------------------------------------------- //
	
		public void CloseAllPopup(){
			for(int i=0;i<PopupList.Count;i++){
				PopupList[i].GetComponent<PopupBase>().ClosePopup();
			}		
			DeleteBackgroundAnimation();
			Bakcground.alpha = 0;
		}
		
		public void DeletePopup(GameObject gameObject){
			
			PopupList.Remove(gameObject);
			Destroy(gameObject);
			
			// 만약 팝업이 0개가 되었다면 터치 차단 오브젝트를 끔 //
			if(PopupList.Count == 0){
				TouchBlockingObject.SetActive(false);
			}else if(PopupList[PopupList.Count-1].GetComponent<PopupBase>().m_bKeepCompleteFlag){
				PopupList[PopupList.Count-1].GetComponent<PopupBase>().m_bShowInit = false;
			}

			if(PanelDepth <= 3501)
			{
				PanelDepth = 3501;
			}
			else
			{
				PanelDepth -= 50;
			}
			
			if(PopupCreateTotalPanelDepthNumber <= 15)
			{
				PopupCreateTotalPanelDepthNumber = 15;
			}
			else
			{
				PopupCreateTotalPanelDepthNumber -= 3;
			}
			PopupUseTouchImpossible = false;
		}
		
		
		public void DeleteSelectPopup(DefineEnum.PopupType ePopupType){
			for(int i=0;i<PopupList.Count;i++){
				if(PopupList[i].GetComponent<PopupBase>().ePopupType == ePopupType){
					PopupList[i].GetComponent<PopupBase>().ClosePopup();
				}
			}
		}

		public bool IsActivePopup(DefineEnum.PopupType ePopupType){
			for(int i=0;i<PopupList.Count;i++){
				if(PopupList[i].GetComponent<PopupBase>().ePopupType == ePopupType){
					return true;
				}
			}
			return false;
		}
		
		public void DeleteBackgroundAnimation(){
			if(PopupList.Count == 1){
				StartCoroutine(BackgroundAction(false));
			}
		}
		
		private void AddPopupObject(GameObject popupObject,bool deleteORkeep = false)
		{
			popupObject.SetActive(true);
			PopupBase PB = popupObject.GetComponent<PopupBase>();
			popupObject.transform.parent = PopupParent.transform;
			popupObject.transform.localScale = Vector3.one;
			PB.PopupAnimationTypeSetting();
			
			PB.PopupCreateNumber = PopupCreateTotalNumber;
			// 팝업의 panel depth 2가지 설정 //
			popupObject.GetComponent<UIPanel>().startingRenderQueue = PanelDepth;
			popupObject.GetComponent<UIPanel>().depth = PopupCreateTotalPanelDepthNumber;
			PopupCreateTotalNumber ++;

			if(deleteORkeep){
				// 팝업의 panel depth 2가지 설정 //
				PanelDepth += 100;
				PopupCreateTotalPanelDepthNumber += 6;
			}
			else
			{
				// 팝업의 panel depth 2가지 설정 //
				PanelDepth += 50;
				PopupCreateTotalPanelDepthNumber += 3;
			}
			PopupList.Add(popupObject);
			
			PB.m_bSettingComplete = true;
			PopupUseTouchImpossible = false;
			PB.CreateInitialize();
			PB.BackgroundObject.SetActive(true);
		}
		
		private void AddToastObject(GameObject toastObject)
		{
			toastObject.SetActive(true);
			PopupBase PB = toastObject.GetComponent<PopupBase>();
			toastObject.transform.parent = PopupParent.transform;
			toastObject.transform.localScale = Vector3.one;
			PB.PopupAnimationTypeSetting();
			
			PB.PopupCreateNumber = PopupCreateTotalNumber;

			
			// 토스트 팝업의 경우에는 갯수가 width 312짜리 1식만 들어갈 수 있으므로 최대 4개만 들어가게 한다. 나머지는 내부에서 지워주도록 설계 //
			// 따라서 너무 많은 팝업이 쌓이는 것을 막기 위해 토스트 팝업 depth 컨트롤러는 무한 반복을 하도록 설정 //
			if(ToastPanelDepth >= 4050)
			{
				ToastPanelDepth = 4001;
				ToastCreateTotalPanelDepthNumber = 55;
			}
			
			toastObject.GetComponent<UIPanel>().startingRenderQueue = ToastPanelDepth;
			toastObject.GetComponent<UIPanel>().depth = ToastCreateTotalPanelDepthNumber;
			ToastCreateTotalPanelDepthNumber ++;
			
			ToastPopupList.Add(toastObject);

			// 팝업의 panel depth 2가지 설정 //
			ToastPanelDepth += 2;
			PB.CreateInitialize();
			PB.m_bSettingComplete = true;
		}
		
		private void AddMissionObject(GameObject toastObject)
		{
			toastObject.SetActive(true);
			PopupBase PB = toastObject.GetComponent<PopupBase>();
			toastObject.transform.parent = PopupParent.transform;
			toastObject.transform.localScale = Vector3.one;
			PB.PopupAnimationTypeSetting();
			
			PB.PopupCreateNumber = PopupCreateTotalNumber;
			
			// 토스트 팝업의 경우에는 갯수가 width 312짜리 1식만 들어갈 수 있으므로 최대 4개만 들어가게 한다. 나머지는 내부에서 지워주도록 설계 //
			// 따라서 너무 많은 팝업이 쌓이는 것을 막기 위해 토스트 팝업 depth 컨트롤러는 무한 반복을 하도록 설정 //
			if(ToastPanelDepth >= 4050)
			{
				ToastPanelDepth = 4001;
				ToastCreateTotalPanelDepthNumber = 55;
			}
			
			toastObject.GetComponent<UIPanel>().startingRenderQueue = ToastPanelDepth;
			toastObject.GetComponent<UIPanel>().depth = ToastCreateTotalPanelDepthNumber;
			ToastCreateTotalPanelDepthNumber ++;
			
			// 팝업의 panel depth 2가지 설정 //
			ToastPanelDepth += 2;
			PB.CreateInitialize();
			PB.m_bSettingComplete = true;
		}
		
		private void AddBossToastObject(GameObject toastObject)
		{
			toastObject.SetActive(true);
			PopupBase PB = toastObject.GetComponent<PopupBase>();
			toastObject.transform.parent = PopupParent.transform;
			toastObject.transform.localScale = Vector3.one;
			PB.PopupAnimationTypeSetting();
			
			PB.PopupCreateNumber = PopupCreateTotalNumber;
			
			// 토스트 팝업의 경우에는 갯수가 width 312짜리 1식만 들어갈 수 있으므로 최대 4개만 들어가게 한다. 나머지는 내부에서 지워주도록 설계 //
			// 따라서 너무 많은 팝업이 쌓이는 것을 막기 위해 토스트 팝업 depth 컨트롤러는 무한 반복을 하도록 설정 //
			if(ToastPanelDepth >= 4050)
			{
				ToastPanelDepth = 4001;
				ToastCreateTotalPanelDepthNumber = 55;
			}
			
			toastObject.GetComponent<UIPanel>().startingRenderQueue = ToastPanelDepth;
			toastObject.GetComponent<UIPanel>().depth = ToastCreateTotalPanelDepthNumber;
			ToastCreateTotalPanelDepthNumber ++;
			
			// 팝업의 panel depth 2가지 설정 //
			ToastPanelDepth += 2;
			PB.CreateInitialize();
			PB.m_bSettingComplete = true;
		}

		public bool AndroidBackKeyPopupCheck()
		{
			if(PopupList.Count != 0)
			{
				PopupList[PopupList.Count-1].GetComponent<PopupBase>().AndroidBackKeyPopup();
				return true;
			}
			return false;
		}

		public int PopupOpenCount(){
			return PopupList.Count;
		}
	
}

}
