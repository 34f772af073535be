/*
 * Runs a three-tab skill menu. Each tab button passes its index to SkillTabProcess, which
 * highlights that tab, shows its panel, builds its cells the first time it opens and resets its
 * scroll view. Built cells are kept per tab in SkillCellList and registered with ListManager under
 * list types. InitFlag stops a tab from being built twice, and CellRePosition stacks each tab's
 * cells vertically under its scroll panel.
 */
using UnityEngine;
using System.Collections.Generic;
using HDTextLanguage;
using HDSound;

public class SkillTabScript : MonoBehaviour
{
	public UIButton[] TabButtons;
    public UISprite[] TabButtonSprites;
    public UILabel[] TabButtonLabels;
    public GameObject[] MenuPanels;

    /// <summary>
    /// One list of spawned cell objects per tab, indexed 0 to 2 like the tabs, panels and InitFlag.
    /// </summary>
    private List<GameObject>[] SkillCellList;

    public UIPanel[] ScrollPanel;

    public bool[] InitFlag;

    public GameObject DroneCellObject;

    int width;

    private DataManager DM;
    /// <summary>
    /// Creates the per-tab lists and flags, sets the tab label fonts, and opens tab 0 before
    /// filling the three captions; opening tab 0 here also plays the click sound. InitFlag is
    /// recreated, so any values set in the inspector are replaced with false.
    /// </summary>
    private void Awake()
    {
        DM = DataManager.instance;

        SkillCellList = new List<GameObject>[3];
        for (int i = 0; i < SkillCellList.Length; i++)
        {
            SkillCellList[i] = new List<GameObject>();
        }

        for (int i = 0; i < TabButtonLabels.Length; i++) 
        {
            TextManager.instance.SetFont(TabButtonLabels[i]);
        }

        InitFlag = new bool[3];

        for (int i = 0; i < 3; i++)
        {
            InitFlag[i] = false;
        }

        SkillTabProcess(0);

        TabButtonLabels[0].text = HDTextLanguage.TextManager.instance.GetText ("MenuName01");
        TabButtonLabels[1].text = HDTextLanguage.TextManager.instance.GetText ("MenuName02");
        TabButtonLabels[2].text = HDTextLanguage.TextManager.instance.GetText ("MenuName04");
    }


    public void ActiveSkillTab()
    {
        SkillTabProcess(0);
    }

    public void ItemTab()
    {
        SkillTabProcess(1);
    }

    public void PassiveTab()
    {
        SkillTabProcess(2);
    }

	/// <summary>
	/// TabButtons sets the loop length, so the sprite, label and panel arrays need at least as many
	/// entries, and ScrollPanel needs an entry at Type.
	/// </summary>
	void SkillTabProcess(int Type)
	{
		SoundManager.instance.SoundPlay (eSound.ButtonClick);
        for (int i = 0; i < TabButtons.Length; i++)
        {
            if (i == Type)
            {
                // The chosen tab gets a white sprite with black text, and every other tab a fixed
                // dark colour with white text. The colour is copied into the hover, default and
                // pressed states so the button keeps it during interaction.
                TabButtonSprites[i].color = new Color(1f, 1f, 1f);
                TabButtons[i].hover = TabButtonSprites[i].color;
                TabButtons[i].defaultColor = TabButtonSprites[i].color;
                TabButtons[i].pressed = TabButtonSprites[i].color;

                TabButtonLabels[i].color = new Color(0, 0, 0);

                MenuPanels[i].SetActive(true);
            }
            else
            {
                TabButtonSprites[i].color = new Color(76f / 255f, 81f / 255f, 90f/255f);
                TabButtons[i].hover = TabButtonSprites[i].color;
                TabButtons[i].defaultColor = TabButtonSprites[i].color;
                TabButtons[i].pressed = TabButtonSprites[i].color;

                TabButtonLabels[i].color = new Color(1, 1, 1);

                MenuPanels[i].SetActive(false);
            }
        }
        switch (Type)
        {
            case 0:
                if (!InitFlag[Type])
                {
                    // Tab 0 lists eight skills in a fixed order of data indices rather than
                    // ascending order; the same index selects both the live data and the info
                    // entry.
                    Object SkillPrefab = Resources.Load("Prefab/Cell/SkillCellObject");

					addSkillCell (SkillPrefab, Type, 3);
					addSkillCell (SkillPrefab, Type, 0);
					addSkillCell (SkillPrefab, Type, 2);
					addSkillCell (SkillPrefab, Type, 1);
					addSkillCell (SkillPrefab, Type, 7);
					addSkillCell (SkillPrefab, Type, 4);
					addSkillCell (SkillPrefab, Type, 6);
					addSkillCell (SkillPrefab, Type, 5);

                    ListManager.GetInstance().addList(DefineEnum.ListViewType.SkillUnlockCheck, SkillCellList[Type]);
                    ListManager.GetInstance().addList(DefineEnum.ListViewType.NormalItemGoldCheck, SkillCellList[Type]);

                    CellRePosition(Type);
                    InitFlag[Type] = true;
                }
                break;
			case 1:
				if (!InitFlag [Type]) 
				{
					Object SkillPrefab = Resources.Load ("Prefab/Cell/SkillCellObject");
                    // Tab 1 holds every skill whose info has nType 1 and pairs m_vHeroSkillData
                    // with vHeroSkillInfo by position, so the two vectors must line up.
                    for (int i = 0; i < DM.vHeroSkillInfo.Count; i++)
                    {
                        if (DataManager.instance.vHeroSkillInfo[i].nType == 1)
                        {
                            GameObject item = Instantiate (SkillPrefab) as GameObject;
                            item.GetComponent<SkillCellObject> ().SetSkillCellInfo (DataManager.instance.m_vHeroSkillData [i], DataManager.instance.vHeroSkillInfo [i]);
                            item.SetActive (true);
                            item.transform.parent = ScrollPanel [Type].transform;
                            item.transform.localScale = Vector3.one;
                            item.transform.localPosition = new Vector3 (0, 0, 0);
                            // Cell width is 98% of 720 units scaled by FixedRatio and truncated,
                            // so a ratio of 1 gives 705.
                            item.GetComponent<UIWidget> ().width = (int)(720 * Util.instance.FixedRatio * 0.98f);

                            SkillCellList [Type].Add (item);
                        }
                    }
					ListManager.GetInstance().addList(DefineEnum.ListViewType.SKillItemCheck, SkillCellList[Type]);
					ListManager.GetInstance().addList(DefineEnum.ListViewType.SkillGoldCheck, SkillCellList[Type]);

					CellRePosition(Type);
					InitFlag [Type] = true;
				}
				break;
            case 2:
                if (!InitFlag[Type])
                {
                    // Tab 2 adds all attacker fairy cells and registers the list. It then adds all
                    // healer cells to the same list and registers it again under the healer type.
                    for (int i = 0; i < DataManager.instance.vAttackerFairyInfo.Count; i++)
                    {
                        GameObject Obj = Instantiate(DroneCellObject);
                        Obj.GetComponent<FairyCellObject>().DataSetting(DefineEnum.FairyType.Attaker, i);
                        Obj.transform.parent = ScrollPanel[Type].transform;
                        Obj.transform.localScale = Vector3.one;
                        Obj.transform.localPosition = new Vector3(0, 0, 0);
                        Obj.GetComponent<UIWidget>().width = (int)(720 * Util.instance.FixedRatio * 0.98f);
                        SkillCellList[Type].Add(Obj);
                    }

                    ListManager.GetInstance().addList(DefineEnum.ListViewType.FairyAttacker, SkillCellList[Type]);

                    for (int i = 0; i < DataManager.instance.vHealerFairyInfo.Count; i++)
                    {
                        GameObject Obj = Instantiate(DroneCellObject);
                        Obj.GetComponent<FairyCellObject>().DataSetting(DefineEnum.FairyType.Healer, i);
                        Obj.transform.parent = ScrollPanel[Type].transform;
                        Obj.transform.localScale = Vector3.one;
                        Obj.transform.localPosition = new Vector3(0, 0, 0);
                        Obj.GetComponent<UIWidget>().width = (int)(720 * Util.instance.FixedRatio * 0.98f);
                        SkillCellList[Type].Add(Obj);
                    }

                    ListManager.GetInstance().addList(DefineEnum.ListViewType.FairyHealer, SkillCellList[Type]);

                    CellRePosition(Type);
                    InitFlag[Type] = true;
                }
                break;
            default:
                break;
        }
        // Runs on every tab switch, whether or not the tab was just built, so the scroll view
        // returns to its start.
        ScrollPanel[Type].GetComponent<UIScrollView>().ResetPosition();
    }

	/// <summary>
	/// Spawns one skill cell for the given data index under the tab's scroll panel at the origin
	/// and appends it to that tab's list, so call order sets display order.
	/// </summary>
	void addSkillCell(Object ob, int Type, int index)
	{
		GameObject item = Instantiate(ob) as GameObject;
		item.GetComponent<SkillCellObject>().SetSkillCellInfo(DataManager.instance.m_vHeroSkillData[index], DataManager.instance.vHeroSkillInfo[index]);
		item.SetActive(true);
		item.transform.parent = ScrollPanel[Type].transform;
		item.transform.localScale = Vector3.one;
		item.transform.localPosition = new Vector3(0, 0, 0);
		item.GetComponent<UIWidget>().width = (int)(720 * Util.instance.FixedRatio * 0.98f);

		SkillCellList[Type].Add(item);
	}

    void LateUpdate()
    {
    }

    /// <summary>
    /// Leaves the first cell where it is and moves each later cell down by half the previous cell's
    /// height plus half its own. Example: previous cell at y 0 with height 100 and next cell of
    /// height 120 gives y = 0 - 50 - 60 = -110.
    /// </summary>
    void CellRePosition(int selectTab)
    {
        for (int i = 1; i < SkillCellList[selectTab].Count; i++)
        {
            SkillCellList[selectTab][i].transform.localPosition = new Vector3(0,
                SkillCellList[selectTab][i - 1].transform.localPosition.y - (SkillCellList[selectTab][i - 1].GetComponent<UIWidget>().height * 0.5f) - (SkillCellList[selectTab][i].GetComponent<UIWidget>().height * 0.5f), 0);
        }
    }
}
