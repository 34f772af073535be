/*
 * Builds and drives one row of the drone upgrade list, showing its name, level, attack values,
 * price and lock state, and buying the unlock or upgrade when its button is pressed. Types 0 to 9
 * are base drones paid in gold, and each one after the first stays locked until the drone before
 * it reaches the level in CommonHeader.MiniDroneUnlockNeedLevel. Types 10 and up are plus entries
 * paid in magic stone, each tied to base drone type minus 10. SetSkillCellInfo stores the data and
 * paints the row, and it ends in GoldCheckUpdate, which colours the button. DroneUpgrade spends
 * the currency through DataManager, then repaints through UnlockCheck.
 */
using UnityEngine;
using HDSound;



public class DroneCellObject : CellBase {

	/// <summary>
	/// 현재 정보가 있는 스킬 수치
	/// </summary>
	public DefineStruct.DronelInfo mDroneInfo;
	
	public UILabel LevelLabel;
	public UILabel TextLabel;
	public UIButton UpgradeButton;
	public UISprite UpgradeButtonSprite;
    public UILabel UpgradeButtonLabel;
    public UILabel AbilityNowLabel;
	public UILabel AbilityPlusLabel;

	public UILabel LockLabel;

	/// <summary>
	/// 필요 아이템 출력 라벨
	/// 아이템 1 이름
	/// </summary>
	public string m_strItem1;
	
	/// <summary>
	/// 필요 아이템 출력 라벨
	/// 아이템 2 이름
	/// </summary>
	public string m_strItem2;
	
	
	/// <summary>
	/// 몇번째 스킬인지 확인용
	/// </summary>
	int index;

	DataManager DM;


	private bool m_bUpgradeComplete = false;
	private bool m_bUnlockFlag = false;
	

	public UILabel SkillNameLabel;
	public UISprite SkillSprite;

	public GameObject LevelUpCompleteSprite;
	public UILabel LevelUpCompleteLabel;

	public UILabel GoldLabel;

	public GameObject GoldSpriteObject;
	public GameObject CashSpriteObject;
	public GameObject PlusSpriteObject;

    /// <summary>
    /// False while the row is locked, so GoldCheckUpdate keeps the inactive button sprite even when
    /// the player could afford the price.
    /// </summary>
    bool GoldCheckFlag = true;

    private string attackStringFormat;

	/// <summary>
	/// Caches DataManager and sets fonts and fixed texts once. GoldLabel starts as "Gold", and
	/// SetSkillCellInfo may replace it later.
	/// </summary>
	void Awake()
	{
		
		DM = DataManager.instance;



		HDTextLanguage.TextManager.instance.SetFont(LevelLabel);
		HDTextLanguage.TextManager.instance.SetFont(TextLabel);
		
		HDTextLanguage.TextManager.instance.SetFont(UpgradeButtonLabel);
		
		HDTextLanguage.TextManager.instance.SetFont(AbilityNowLabel);
		HDTextLanguage.TextManager.instance.SetFont(AbilityPlusLabel);
		HDTextLanguage.TextManager.instance.SetFont(SkillNameLabel);
		HDTextLanguage.TextManager.instance.SetFont(GoldLabel);
		HDTextLanguage.TextManager.instance.SetFont(LevelUpCompleteLabel);
		
		LevelUpCompleteLabel.text = HDTextLanguage.TextManager.instance.GetText("SkillUpgradeMaxText");
        GoldLabel.text = HDTextLanguage.TextManager.instance.GetText("Gold");

        attackStringFormat = HDTextLanguage.TextManager.instance.GetText("Common_CharacterStat_Att") + " {0}";
    }


	
	/// <summary>
	/// Refresh entry from the list: 0 only recolours the button for the current currency, 1
	/// rebuilds the whole row. Any other value does nothing.
	/// </summary>
	public override void UpdateData(int refreshType)
	{
        switch (refreshType)
        {
            case 0:
                GoldCheckUpdate();
                break;
            case 1:
                UnlockCheck();
                break;
        }
        
    }

    /// <summary>
    /// Chooses the green "ui_6" sprite only when the row is unlocked (GoldCheckFlag) and the wallet
    /// covers GetMiniDroneLevelUpCost(type, 0). Otherwise it chooses "ui_skillupgrade_1". Both the
    /// sprite and the button's normalSprite are set so the choice holds after hover or press
    /// states.
    /// </summary>
    public void GoldCheckUpdate()
	{


        // Plus entries (type above 9) are priced in magic stone and base drones in gold, so the
        // balance compared depends on the type.
        long playerGold = ((int)mDroneInfo.eDroneType > 9) ? DM.m_nMagicStone : DM.m_nGold;


        if (playerGold >= DM.GetMiniDroneLevelUpCost(mDroneInfo.eDroneType, 0) && GoldCheckFlag == true)
		{
			UpgradeButtonSprite.spriteName = "ui_6";
			UpgradeButton.normalSprite = "ui_6";
		}
		else
		{
			UpgradeButtonSprite.spriteName = "ui_skillupgrade_1";
			UpgradeButton.normalSprite = "ui_skillupgrade_1";
		}
	}

    /// <summary>
    /// Rebuilds the row from mDroneInfo as it is stored in the cell. DroneUpgrade calls this after
    /// a purchase.
    /// </summary>
    public void UnlockCheck()
    {
        SetSkillCellInfo(mDroneInfo);
    }
	

	/// <summary>
	/// Paints the row for one drone and sets GoldCheckFlag on every path, then ends with
	/// GoldCheckUpdate, which reads that flag. For this reason the button sprite set inside the
	/// branches can be replaced at the end.
	/// </summary>
	public void SetSkillCellInfo(DefineStruct.DronelInfo droneInfo)
	{
		this.mDroneInfo = droneInfo;
		
        if ((int)mDroneInfo.eDroneType <= 9)
        {
            // Type 0 has no earlier drone to wait for, so it is never locked here.
            if ((int)mDroneInfo.eDroneType <= 0)
            {
                GoldSpriteObject.SetActive(true);
                CashSpriteObject.SetActive(false);
                GoldLabel.gameObject.SetActive(true);
                UpgradeButtonLabel.gameObject.SetActive(true);
                LockLabel.gameObject.SetActive(false);
                GoldCheckFlag = true;
            }
            else
            {

                // Locked while the previous drone is below the needed level. For example, type 3
                // needs GetMiniDroneInfo(type 2).nDroneLevel >= MiniDroneUnlockNeedLevel[3].
                if (DataManager.instance.GetMiniDroneInfo(mDroneInfo.eDroneType - 1).nDroneLevel < CommonHeader.MiniDroneUnlockNeedLevel[(int)mDroneInfo.eDroneType])
                {
                    GoldSpriteObject.SetActive(false);
                    CashSpriteObject.SetActive(false);
                    GoldLabel.gameObject.SetActive(false);
                    UpgradeButtonLabel.gameObject.SetActive(false);
                    LockLabel.gameObject.SetActive(true);
                    // "MiniDroneTitle" + type is the title key that DrondInfoRefresh uses for the
                    // previous drone, because titles there are keyed type + 1. For type 3 this
                    // gives "MiniDroneTitle3", the name of drone 2.
                    LockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("MiniDroneUnlockText"), HDTextLanguage.TextManager.instance.GetText("MiniDroneTitle" + (int)mDroneInfo.eDroneType), CommonHeader.MiniDroneUnlockNeedLevel[(int)mDroneInfo.eDroneType]);

                    GoldCheckFlag = false;
                }
                else
                {
                    GoldSpriteObject.SetActive(true);
                    CashSpriteObject.SetActive(false);
                    GoldLabel.gameObject.SetActive(true);
                    UpgradeButtonLabel.gameObject.SetActive(true);
                    LockLabel.gameObject.SetActive(false);
                    UpgradeButtonSprite.spriteName = "ui_6";
                    UpgradeButton.normalSprite = "ui_6";

                    GoldCheckFlag = true;
                }
            }

            // Name, text, level, stats and price for base drones are filled in by DrondInfoRefresh
            // in every lock state.
            DrondInfoRefresh();
        }
        else
        {
            PlusSpriteObject.SetActive(true);
            // Plus icons run on from 35. For example, type 12 gives index 2 and "ui_upgrade_37".
            SkillSprite.spriteName = "ui_upgrade_" + (35 + ((int)mDroneInfo.eDroneType - 10));
            GoldLabel.text = HDTextLanguage.TextManager.instance.GetText("Common_MagicStone");
            // Whether the plus entry can be bought depends on the unlock flag of its base drone
            // (type - 10), not on the plus entry's own flag.
            bool tempUnlockFlag = DataManager.instance.GetMiniDroneUnlockFlag(mDroneInfo.eDroneType - 10);

            if (tempUnlockFlag == false)
            {
                GoldSpriteObject.SetActive(false);
                CashSpriteObject.SetActive(false);
                GoldLabel.gameObject.SetActive(false);
                LockLabel.gameObject.SetActive(true);
                UpgradeButtonLabel.gameObject.SetActive(false);
                UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, DM.GetMiniDroneLevelUpCost(mDroneInfo.eDroneType, 0));

                // Text keys use base index + 1. For example, type 12 reads "MiniDroneTitle3" (base
                // drone 2's title) and "MiniDronePlusTitle3".
                LockLabel.text = string.Format(HDTextLanguage.TextManager.instance.GetText("MiniDronePlusUnlockText"), HDTextLanguage.TextManager.instance.GetText("MiniDroneTitle" + ((int)(mDroneInfo.eDroneType - 10 + 1))));

                // Before purchase the row shows the bonus as 100 plus the table value. A table
                // value of 20 shows "120%".
                AbilityNowLabel.text = (CommonHeader.MiniDronePlusAttIncreaseValue[(int)mDroneInfo.eDroneType - 10] + 100) + "%";
                AbilityPlusLabel.text = string.Empty;

                LevelLabel.text = string.Empty;
                TextLabel.text = HDTextLanguage.TextManager.instance.GetText("MiniDronePlusComment" + ((int)(mDroneInfo.eDroneType - 10 + 1)));
                SkillNameLabel.text = HDTextLanguage.TextManager.instance.GetText("MiniDronePlusTitle" + ((int)(mDroneInfo.eDroneType - 10 + 1)));
                GoldCheckFlag = false;
            }
            else
            {
                GoldSpriteObject.SetActive(false);
                CashSpriteObject.SetActive(true);
                GoldLabel.gameObject.SetActive(true);
                LockLabel.gameObject.SetActive(false);
                UpgradeButtonLabel.gameObject.SetActive(true);
                GoldCheckFlag = true;

                // bDroneUnlockFlag here is the plus entry's own purchase state. When it is set,
                // the row shows the current and next percentage from GetMiniDroneAttValue with 0
                // and 1.
                if (mDroneInfo.bDroneUnlockFlag == true)
                {
                    UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, DM.GetMiniDroneLevelUpCost(mDroneInfo.eDroneType, 0));

                    AbilityNowLabel.text = DM.GetMiniDroneAttValue(mDroneInfo.eDroneType, 0) + "%";
                    AbilityPlusLabel.text = "▶" + DM.GetMiniDroneAttValue(mDroneInfo.eDroneType, 1) + "%";

                    LevelLabel.text = "LV." + mDroneInfo.nDroneLevel;
                    TextLabel.text = HDTextLanguage.TextManager.instance.GetText("MiniDronePlusComment" + ((int)(mDroneInfo.eDroneType - 10 + 1)));
                    SkillNameLabel.text = HDTextLanguage.TextManager.instance.GetText("MiniDronePlusTitle" + ((int)(mDroneInfo.eDroneType - 10 + 1)));
                }
                else
                {
                    UpgradeButton.gameObject.SetActive(true);
                    GoldSpriteObject.SetActive(false);
                    CashSpriteObject.SetActive(true);
                    LevelLabel.text = string.Empty;

                    UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, DM.GetMiniDroneLevelUpCost(mDroneInfo.eDroneType, 0));

                    AbilityNowLabel.text = (CommonHeader.MiniDronePlusAttIncreaseValue[(int)mDroneInfo.eDroneType - 10] + 100) + "%";
                    AbilityPlusLabel.text = string.Empty;
                    TextLabel.text = HDTextLanguage.TextManager.instance.GetText("MiniDronePlusComment" + ((int)(mDroneInfo.eDroneType - 10 + 1)));
                    SkillNameLabel.text = HDTextLanguage.TextManager.instance.GetText("MiniDronePlusTitle" + ((int)(mDroneInfo.eDroneType - 10 + 1)));
                }
            }

        }
        // Runs last so the button sprite reflects the GoldCheckFlag chosen above.
        GoldCheckUpdate();
		}

	/// <summary>
	/// Fills the base-drone row. An unlocked drone shows level, upgrade price, current attack and,
	/// after the arrow, the value GetMiniDroneAttValue returns for 1. A drone not yet bought shows
	/// DroneOpenCost[type] as its price and that same value as its only attack figure.
	/// </summary>
	void DrondInfoRefresh()
	{
		// Rewritten on each refresh because the plus branch of SetSkillCellInfo sets this label to
		// the magic stone text.
		GoldLabel.text = HDTextLanguage.TextManager.instance.GetText("Gold");
		// The suffix is the text of (MiniDroneType)(35 + type): the enum's name if that value is
		// defined, otherwise its number.
		SkillSprite.spriteName = "ui_upgrade_" + (DefineEnum.MiniDroneType)(35 + (int)(mDroneInfo.eDroneType));

		if (mDroneInfo.bDroneUnlockFlag == true)
		{			
			UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat,DM.GetMiniDroneLevelUpCost(mDroneInfo.eDroneType,0));
			TextLabel.text = HDTextLanguage.TextManager.instance.GetText("MiniDroneComment"+((int)(mDroneInfo.eDroneType+1)));
			SkillNameLabel.text = HDTextLanguage.TextManager.instance.GetText("MiniDroneTitle" + ((int)(mDroneInfo.eDroneType + 1)));
			LevelLabel.text = "LV." + mDroneInfo.nDroneLevel;

			UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, DM.GetMiniDroneLevelUpCost(mDroneInfo.eDroneType, 0));
			
			AbilityNowLabel.text = DM.GetMiniDroneAttValue(mDroneInfo.eDroneType,0).ToString();
			AbilityPlusLabel.text = "▶" + DM.GetMiniDroneAttValue(mDroneInfo.eDroneType, 1).ToString();
		}
		else
		{
			UpgradeButton.gameObject.SetActive(true);
			
			UpgradeButtonLabel.text = string.Format(CommonHeader.GoldFormat, CommonHeader.DroneOpenCost[(int)mDroneInfo.eDroneType]);
			LevelLabel.text = string.Empty;
			AbilityNowLabel.text = DM.GetMiniDroneAttValue(mDroneInfo.eDroneType, 1).ToString();
			AbilityPlusLabel.text = string.Empty;
			
			TextLabel.text = HDTextLanguage.TextManager.instance.GetText("MiniDroneComment" + ((int)(mDroneInfo.eDroneType + 1)));
			SkillNameLabel.text = HDTextLanguage.TextManager.instance.GetText("MiniDroneTitle" + ((int)(mDroneInfo.eDroneType + 1)));
		}
	}


	
	
	
	void SkillUpgradeProcess()
	{

	}

	


	/// <summary>
	/// 버튼 클릭시 수행할 행동
	/// </summary>
	public void DroneUpgrade()
	{


        if ((int)mDroneInfo.eDroneType <= 9)
        {
            // Drones after the first must pass the previous drone's level check first. If they
            // fail, a toast explains the requirement and no currency is spent.
            if ((int)mDroneInfo.eDroneType > 0)
            {
                if (DataManager.instance.GetMiniDroneInfo(mDroneInfo.eDroneType - 1).nDroneLevel < CommonHeader.MiniDroneUnlockNeedLevel[(int)mDroneInfo.eDroneType])
                {
                    DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MiniDroneButyFailedText"), HDTextLanguage.TextManager.instance.GetText("MiniDroneTitle" + (int)mDroneInfo.eDroneType), CommonHeader.MiniDroneUnlockNeedLevel[(int)mDroneInfo.eDroneType]));
                }
                else
                {
                    // When the price is not covered, both the unlock branch and the upgrade branch
                    // do nothing and show no message.
                    if (!mDroneInfo.bDroneUnlockFlag)
                    {//처음 클릭했을 경우
                        if (CommonHeader.DroneOpenCost[(int)mDroneInfo.eDroneType] <= DM.m_nGold)
                        { // 미니드론 잠금해제하는 비용 차감
                            // BuyMiniDrone serves both for the first unlock and for each later
                            // level-up.
                            DM.UseGold(CommonHeader.DroneOpenCost[(int)mDroneInfo.eDroneType]);

                            //미니드론 잠금 해제
                            DM.BuyMiniDrone(mDroneInfo.eDroneType);

                            //리스트 새로고침
                            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.DroneRefresh);

                            //미니드론 잠금해제 이펙트
                            EffectManager.instance.UIEffect(DefineEnum.EffectType.SkillUseButtonEffect, DM.GM.MiniDroneObjects[(int)mDroneInfo.eDroneType].transform, Vector3.zero);

                            //미니드론 잠금해제 사운드
                            SoundManager.instance.SoundPlay(HDSound.eSound.Sound_EquipLevelUp);
                        }
                    }
                    else
                    {//이미 언락되어있을 경우 업그레이드
                        // The upgrade price is read again for UseGold before BuyMiniDrone runs, so
                        // the player pays the same price that was checked here.
                        if (DM.GetMiniDroneLevelUpCost(mDroneInfo.eDroneType, 0) <= DM.m_nGold)
                        {
                            //(돈 - 업그레이드비용)
                            DM.UseGold(DM.GetMiniDroneLevelUpCost(mDroneInfo.eDroneType, 0));

                            //미니드론 업그레이드
                            DM.BuyMiniDrone(mDroneInfo.eDroneType);

                            //리스트 새로고침
                            ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.DroneRefresh);

                            //미니드론 이펙트 스프라이트 변경
                            DM.MiniDroneEffectSpriteChange(mDroneInfo.eDroneType);

                            //업그레이드 이펙트
                            EffectManager.instance.UIEffect(DefineEnum.EffectType.CharacterUpgradeEffect, SkillSprite.transform, Vector3.zero);

                            //업그레이드 사운드
                            SoundManager.instance.SoundPlay(HDSound.eSound.Sound_LevelUp);
                        }
                    }
                }
            }
            else
            {
                // Type 0 follows the same unlock and upgrade steps as above without the level
                // gate.
                if (!mDroneInfo.bDroneUnlockFlag)
                {//처음 클릭했을 경우
                    if (CommonHeader.DroneOpenCost[(int)mDroneInfo.eDroneType] <= DM.m_nGold)
                    { // 미니드론 잠금해제하는 비용 차감
                        DM.UseGold(CommonHeader.DroneOpenCost[(int)mDroneInfo.eDroneType]);

                        //미니드론 잠금 해제
                        DM.BuyMiniDrone(mDroneInfo.eDroneType);

                        //리스트 새로고침
                        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.DroneRefresh);

                        //미니드론 잠금해제 이펙트
                        EffectManager.instance.UIEffect(DefineEnum.EffectType.SkillUseButtonEffect, DM.GM.MiniDroneObjects[(int)mDroneInfo.eDroneType].transform, Vector3.zero);

                        //미니드론 잠금해제 사운드
                        SoundManager.instance.SoundPlay(HDSound.eSound.Sound_EquipLevelUp);
                    }
                }
                else
                {//이미 언락되어있을 경우 업그레이드
                    if (DM.GetMiniDroneLevelUpCost(mDroneInfo.eDroneType, 0) <= DM.m_nGold)
                    {
                        //(돈 - 업그레이드비용)
                        DM.UseGold(DM.GetMiniDroneLevelUpCost(mDroneInfo.eDroneType, 0));

                        //미니드론 업그레이드
                        DM.BuyMiniDrone(mDroneInfo.eDroneType);

                        //리스트 새로고침
                        ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.DroneRefresh);

                        //미니드론 이펙트 스프라이트 변경
                        DM.MiniDroneEffectSpriteChange(mDroneInfo.eDroneType);

                        //업그레이드 이펙트
                        EffectManager.instance.UIEffect(DefineEnum.EffectType.CharacterUpgradeEffect, SkillSprite.transform, Vector3.zero);

                        //업그레이드 사운드
                        SoundManager.instance.SoundPlay(HDSound.eSound.Sound_LevelUp);
                    }
                }
            }
        }
        else
        {
            // Plus entries need their base drone (type - 10) to be unlocked. Otherwise a toast
            // names that drone and nothing is charged.
            bool tempUnlockFlag = DataManager.instance.GetMiniDroneUnlockFlag(mDroneInfo.eDroneType - 10);
            if (tempUnlockFlag == false)
            {
                DormeBex.PopupManager.instance.CreateToast(string.Format(HDTextLanguage.TextManager.instance.GetText("MiniDronePlusBuyFailedText"), HDTextLanguage.TextManager.instance.GetText("MiniDroneTitle" + ((int)(mDroneInfo.eDroneType - 10 + 1)))));
            }
            else if (CommonHeader.MiniDronePlusCostValue[(int)mDroneInfo.eDroneType - 10] <= DM.m_nMagicStone)
            {
                // 미니드론 잠금해제하는 비용 차감
                DM.UseMagicStone(CommonHeader.MiniDronePlusCostValue[(int)mDroneInfo.eDroneType - 10]);

                //미니드론 잠금 해제
                DM.BuyMiniDrone(mDroneInfo.eDroneType);

                //리스트 새로고침
                ListManager.GetInstance().UpgradeAllCell(DefineEnum.ListViewType.DroneRefresh);

                //미니드론 잠금해제 이펙트
                EffectManager.instance.UIEffect(DefineEnum.EffectType.CharacterUpgradeEffect, SkillSprite.transform, Vector3.zero);

                //미니드론 잠금해제 사운드
                SoundManager.instance.SoundPlay(HDSound.eSound.Sound_LevelUp);
            }
            else
            {
                DormeBex.PopupManager.instance.CreatePopup(DefineEnum.PopupType.GotoStorePopup, DefineEnum.PopupAddType.Overlap);
            }
        }

        // Repaints this row after the purchase attempt. The new-button state is then recomputed
        // from DataManager.isUpgradePossibleDrone.
        UnlockCheck();
        DM.SetNewButtonActive(DefineEnum.GameNewButtonUIType.DRONE, DM.isUpgradePossibleDrone());
    }
}
