/*
 * Builds a three-tab store whose scrolling lists are filled from DataManager the first time each
 * tab is shown. InitializePopup wires the tweens and background, creates the three cell lists and
 * opens tab 0. Every tab handler goes through StoreTab, which recolours the tab buttons, shows one
 * menu panel and, guarded by InitFlag, instantiates cell prefabs under the matching ScrollPanel.
 * CellRePosition then stacks those cells top to bottom by their widget heights. StartPopup lifts
 * the scroll panels one step above the popup panel, and DeleteMethod turns a Boss game mode back
 * to Single.
 */
using UnityEngine;
using UnityEngine.Advertisements;

using HDSound;
using HDSocial;
using DormeBex;
using HDTextLanguage;

using System.Collections.Generic;

public class StorePopup : PopupBase {

	public UIPanel CellPanel;				
	public GameObject CellObject;

    /// <summary>
    /// StoreTab indexes these four arrays together, so the last three need at least
    /// TabButtons.Length entries; slots 0, 1 and 2 are the cash, powder and package tabs.
    /// </summary>
    public UIButton[] TabButtons;
    public UISprite[] TabButtonSprites;
    public UILabel[] TabButtonLabels;
    public GameObject[] MenuPanels;

	private List<GameObject> CashCellObjectList;
	private List<GameObject> PowderCellObjectList;
	private List<GameObject> PackageCellObjectList;
	
	/// <summary>
	/// One scroll panel per tab, indexed by the same tab number; each tab's cells are parented
	/// under its panel.
	/// </summary>
	public UIPanel[] ScrollPanel;
	/// <summary>
	/// Marks which tabs have already built their cells, so revisiting a tab keeps its existing list
	/// instead of instantiating duplicates; nothing in this class resets it.
	/// </summary>
	public bool[] InitFlag = new bool[3];
	
	public UILabel TitleLabel;

	#region Initialize Methods
    /// <summary>
    /// Initializes the member data.
    /// </summary>
    protected override void InitializePopup(){
        m_MeObject = this.gameObject;

        m_TweenPosition = GetComponentInChildren<TweenPosition>();
        m_TweenRotation = GetComponentInChildren<TweenRotation>();
        m_TweenScale = GetComponentInChildren<TweenScale>();
        m_TweenAlpha = GetComponentInChildren<TweenAlpha>();
        m_Panel = GetComponent<UIPanel>();

        BackgroundObject = this.transform.FindChild("BackgroundPanel").gameObject;

		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);

		DeleteDelegate = new CloseDelegate(DeleteMethod);
		
		HDTextLanguage.TextManager.instance.SetFont(TitleLabel);
		TitleLabel.text = HDTextLanguage.TextManager.instance.GetText("TabText_Store");

		// The lists have to exist before StoreTab(0) below, because building the cash tab adds to
		// CashCellObjectList.
		CashCellObjectList = new List<GameObject>();
		PowderCellObjectList = new List<GameObject>();
		PackageCellObjectList = new List<GameObject>();
		// Opening tab 0 here builds the cash list eagerly; the powder and package lists wait until
		// their tabs are chosen.
		StoreTab(0);

        // Fonts go on every tab label, then the three texts are set by fixed index, which assumes
        // at least three labels.
        for(int i=0;i<TabButtonLabels.Length;++i)
		{
			HDTextLanguage.TextManager.instance.SetFont(TabButtonLabels[i]);		
		}
			
		TabButtonLabels[0].text = TextManager.instance.GetText("MenuName05");
		TabButtonLabels[1].text = TextManager.instance.GetText("MenuName06");
		TabButtonLabels[2].text = TextManager.instance.GetText("MenuName07");
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void StartPopup(){
		// Each scroll panel goes one depth and one render queue step above the popup panel so its
		// cells draw over the popup itself.
		for(int i = 0; i < ScrollPanel.Length;i++)
		{
			ScrollPanel[i].depth = m_Panel.depth + 1;
			ScrollPanel[i].startingRenderQueue = m_Panel.startingRenderQueue + 1;
		}
    }
    /// <summary>
    /// Enables the popup.
    /// </summary>
    protected override void EnablePopup(){

    }

    /// <summary>
    /// Disables the popup.
    /// </summary>
    protected override void DisablePopup(){

    }
    #endregion

    #region Update Methods
    /// <summary>
    /// Update this instance.
    /// </summary>
    protected override void UpdatePopup(){

    }
    /// <summary>
    /// Raises the late update event.
    /// </summary>
    protected override void LateUpdatePopup(){

    }
    #endregion

	/// <summary>
	/// Runs through the DeleteDelegate set in InitializePopup; it acts only in Boss mode, switching
	/// the game back to Single.
	/// </summary>
	public void DeleteMethod()
	{
		if(DataManager.instance.eGameMode == DefineEnum.GameMode.Boss)
		{
			DataManager.instance.StartGameMode(DefineEnum.GameMode.Single);
		}
	}	

	/// <summary>
	/// Button handlers; each maps to a fixed tab index for StoreTab.
	/// </summary>
	public void CashTab()
	{
		StoreTab(0);
	}

	public void PowderTab()
	{
		StoreTab(1);
	}

	public void PackageTab()
	{
		StoreTab(2);
	}

	/// <summary>
	/// Shows tab i (0 cash, 1 powder, 2 package): recolours every tab button, activates only that
	/// tab's menu panel, builds its cells on the first visit, then resets its scroll view.
	/// </summary>
	private void StoreTab (int i)
	{
		SoundManager.instance.SoundPlay (eSound.ButtonClick);
        for(int j=0;j<TabButtons.Length;++j)
		{
			if(j==i)
			{
                TabButtonSprites[j].color = new Color(1, 1, 1);
                // Hover, default and pressed all get the same colour, so the button's own tinting
                // never changes the look between states.
                TabButtons[j].hover = TabButtonSprites[j].color;
                TabButtons[j].defaultColor = TabButtonSprites[j].color;
                TabButtons[j].pressed = TabButtonSprites[j].color;

                TabButtonLabels[j].color = new Color(0, 0, 0);

                MenuPanels[j].SetActive(true);
			}
			else
			{
                // Unselected tabs use the grey 77, 81, 90 out of 255 with a white label; the
                // selected tab is white with a black label.
                TabButtonSprites[j].color = new Color(77.0f / 255.0f, 81.0f / 255.0f, 90.0f / 255.0f);
                TabButtons[j].hover = TabButtonSprites[j].color;
                TabButtons[j].defaultColor = TabButtonSprites[j].color;
                TabButtons[j].pressed = TabButtonSprites[j].color;

                TabButtonLabels[j].color = new Color(255.0f / 255.0f, 255.0f / 255.0f, 255.0f / 255.0f);

                MenuPanels[j].SetActive(false);
			}
		}

		switch(i)
		{
			case 0:
				// InitFlag guards each case, so cells are instantiated only once per popup
				// instance.
				if(!InitFlag[i])
				{				
					for(int j=0;j<DataManager.instance.vStoreCashInfo.Count;j++)
					{
						GameObject CellObject = Instantiate(Resources.Load("Prefab/Cell/StoreCellObject")) as GameObject;
						CellObject.transform.parent = ScrollPanel[i].transform;
						CellObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
						// Every cell starts at the absolute value of the scroll panel's local y;
						// only the first keeps that spot, because CellRePosition moves the rest
						// below it.
						CellObject.transform.localPosition = new Vector3(0,Mathf.Abs(ScrollPanel[i].transform.localPosition.y),0);
						// Width is 92% of 720 scaled by FixedRatio and truncated to int; with
						// FixedRatio 1 that is 662.4, stored as 662.
						CellObject.GetComponent<UIWidget>().width = (int)(720f * Util.instance.FixedRatio * 0.92f);
						CellObject.GetComponent<StoreCellObject>().Init(DataManager.instance.vStoreCashInfo[j]);
						CashCellObjectList.Add(CellObject);
					}
					// Repositioning has to come after all cells exist, because each cell's
					// position depends on the one above it.
					CellRePosition(i);
					InitFlag[i] = true;
				}
				break;
			case 1:
				if(!InitFlag[i])
				{					
					// The ad cell is added first, so after repositioning it sits at the top of the
					// powder list.
					GameObject AdCellObject = Instantiate(Resources.Load("Prefab/Cell/StorePowderAdCellObject")) as GameObject;
					AdCellObject.transform.parent = ScrollPanel[i].transform;
					AdCellObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
					AdCellObject.transform.localPosition = new Vector3(0,Mathf.Abs(ScrollPanel[i].transform.localPosition.y),0);
					AdCellObject.GetComponent<UIWidget>().width = (int)(720f * Util.instance.FixedRatio * 0.92f);
					AdCellObject.GetComponent<StorePowderAdCellObject>().Init();
					PowderCellObjectList.Add(AdCellObject);
				
					for(int j=0;j<DataManager.instance.vStorePowderInfo.Count;j++)
					{
						GameObject CellObject = Instantiate(Resources.Load("Prefab/Cell/StorePowderCellObject")) as GameObject;
						CellObject.transform.parent = ScrollPanel[i].transform;
						CellObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
						CellObject.transform.localPosition = new Vector3(0,Mathf.Abs(ScrollPanel[i].transform.localPosition.y),0);
						CellObject.GetComponent<UIWidget>().width = (int)(720f * Util.instance.FixedRatio * 0.92f);
						CellObject.GetComponent<StorePowderCellObject>().Init(DataManager.instance.vStorePowderInfo[j]);
						PowderCellObjectList.Add(CellObject);
					}
					CellRePosition(i);
					InitFlag[i] = true;
				}
				break;
			case 2:
				if(!InitFlag[i])
				{
					// Package cells are filtered: a product is skipped when its upgrade condition
					// or purchase check fails, so the list can hold fewer cells than
					// vPackageProductData has entries.
					for(int j=0;j<DataManager.instance.vPackageProductData.Count;j++)
					{
						// BuyFlag starts true, so package indices with no case here, apart from 9
						// and 10 checked below, are always listed.
						bool BuyFlag = true;
						switch(DataManager.instance.vPackageProductData[j].nPackageIndex)
						{
							// Indices 0 to 2 need isEquipUpgradePossible true for both Weapon and
							// Helmet, at 3, 10 and 20 in turn.
							case 0:
							{
								if(DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Weapon,3) && DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Helmet,3))
								{
									BuyFlag = true;
								}
								else
								{
									BuyFlag = false;
								}
							}
							break;
							case 1:
							{
								if(DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Weapon,10) && DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Helmet,10))
								{
									BuyFlag = true;
								}
								else
								{

									BuyFlag = false;
								}
							}
							break;
							case 2:
							{
								if(DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Weapon,20) && DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Helmet,20))
								{
									BuyFlag = true;
								}
								else
								{

									BuyFlag = false;
								}
							}
							break;
							// Indices 3 to 5 test Armor and Shield the same way at 3, 10 and 20.
							case 3:
							{
								if(DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Armor,3) && DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Shield,3))
								{
									BuyFlag = true;
								}
								else
								{
									BuyFlag = false;
								}
							}
							break;
							case 4:
							{
								if(DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Armor,10) && DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Shield,10))
								{
									BuyFlag = true;
								}
								else
								{
									BuyFlag = false;
								}
							}
							break;
							case 5:
							{
								if(DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Armor,20) && DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Shield,20))
								{
									BuyFlag = true;
								}
								else
								{
									BuyFlag = false;
								}
							}
							break;
							// Indices 6 to 8 need all four equipment types, at 20, 30 and 40 in
							// turn.
							case 6:
							{
								if(DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Weapon,20) && DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Helmet,20) && 
								   DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Armor,20) && DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Shield,20))
								{
									BuyFlag = true;
								}
								else
								{
									BuyFlag = false;
								}
							}
							break;
							case 7:
							{
								if(DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Weapon,30) && DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Helmet,30) && 
								   DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Armor,30) && DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Shield,30))
								{
									BuyFlag = true;
								}
								else
								{
									BuyFlag = false;
								}
							}
							break;
							case 8:
							{
								if(DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Weapon,40) && DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Helmet,40) && 
								   DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Armor,40) && DataManager.instance.isEquipUpgradePossible(DefineEnum.EquipmentType.Shield,40))
								{
									BuyFlag = true;
								}
								else
								{
									BuyFlag = false;
								}								
							}
							break;
						}
						if(!BuyFlag)
						{
							continue;
						}

						// && binds tighter than ||, so this skips index 9 when
						// GetFairyPackageBuyPossible is false and index 10 when
						// GetFairyPackage2BuyPossible is false.
						if(DataManager.instance.vPackageProductData[j].nPackageIndex == 9 && !DataManager.instance.GetFairyPackageBuyPossible() || 
						   DataManager.instance.vPackageProductData[j].nPackageIndex == 10 && !DataManager.instance.GetFairyPackage2BuyPossible())
						{
							continue;
						}
						
						GameObject CellObject = Instantiate(Resources.Load("Prefab/Cell/StorePackageCellObject")) as GameObject;
						CellObject.transform.parent = ScrollPanel[i].transform;
						CellObject.transform.localScale = new Vector3(1.0f,1.0f,1.0f);
						CellObject.transform.localPosition = new Vector3(0,Mathf.Abs(ScrollPanel[i].transform.localPosition.y),0);
						CellObject.GetComponent<UIWidget>().width = (int)(720f * Util.instance.FixedRatio * 0.92f);
						CellObject.GetComponent<StorePackageCellObject>().Init(DataManager.instance.vPackageProductData[j]);
						PackageCellObjectList.Add(CellObject);
					}
					CellRePosition(i);
					InitFlag[i] = true;
				}
				break;
		}
		// Runs on every tab switch, revisits included, so the shown list always reopens at its
		// scroll view's reset position.
		ScrollPanel[i].GetComponent<UIScrollView> ().ResetPosition ();
	}
		
	/// <summary>
	/// Stacks the chosen tab's cells downward: each cell is placed half its own height plus half
	/// the previous cell's height below the previous cell. With the first cell at y 500 and heights
	/// 200 then 160, the second goes to 500 - 100 - 80 = 320. Empty and one-cell lists are left
	/// unchanged.
	/// </summary>
	private void CellRePosition(int selectStore)
	{
		switch(selectStore)
		{
			case 0:
				for(int i=1;i<CashCellObjectList.Count;++i)
				{
					CashCellObjectList[i].transform.localPosition = new Vector3(0,
					                                                            CashCellObjectList[i-1].transform.localPosition.y - (CashCellObjectList[i-1].GetComponent<UIWidget>().height * 0.5f) -
					                                                            (CashCellObjectList[i].GetComponent<UIWidget>().height * 0.5f),
					                                                            0);
					
				}
				break;
			case 1:
				// Same rule for the powder list, so the ad cell at index 0 is the anchor the rest
				// hang from.
				for(int i=1;i<PowderCellObjectList.Count;++i)
				{
					PowderCellObjectList[i].transform.localPosition = new Vector3(0,
					                                                              PowderCellObjectList[i-1].transform.localPosition.y - (PowderCellObjectList[i-1].GetComponent<UIWidget>().height * 0.5f) -
					                                                              (PowderCellObjectList[i].GetComponent<UIWidget>().height * 0.5f),
					                                                              0);
					
				}
				break;
			case 2:
				for(int i=1;i<PackageCellObjectList.Count;++i)
				{
					PackageCellObjectList[i].transform.localPosition = new Vector3(0,
					                                                               PackageCellObjectList[i-1].transform.localPosition.y - (PackageCellObjectList[i-1].GetComponent<UIWidget>().height * 0.5f) -
					                                                               (PackageCellObjectList[i].GetComponent<UIWidget>().height * 0.5f),
					                                                               0);
					
				}
				break;
		}
	}
}
