/*
 * Keeps registered lists of on-screen cells per list view type and refreshes them on request.
 * Achievement cell lists live in a separate dictionary from GameObject cell lists, and deleteList
 * chooses between them by type. Most refreshes run only when DataManager's active tab matches the
 * list's tab, so lists on hidden tabs are skipped. A single shared instance is created on the
 * first call to GetInstance.
 */
using UnityEngine;
using System.Collections.Generic;

public class ListManager
{
    /// <summary>
    /// GameObject cell lists keyed by view type; cells are updated through their FairyCellObject or
    /// CellBase components.
    /// </summary>
    Dictionary<DefineEnum.ListViewType, List<GameObject>> dictionary;
    Dictionary<DefineEnum.ListViewType, List<AchievementCellObject>> AchieveDictionary;

    /// <summary>
    /// Captured once when the singleton is built, so it holds whatever DataManager.instance was at
    /// that moment.
    /// </summary>
    DataManager DM;
	
	// Constructor
	private ListManager()
	{
        dictionary = new Dictionary<DefineEnum.ListViewType, List<GameObject>>();
        AchieveDictionary = new Dictionary<DefineEnum.ListViewType, List<AchievementCellObject>>();
        DM = DataManager.instance;
	}

    static ListManager pInstance = null;
    /// <summary>
    /// The private constructor makes this the only way to obtain an instance.
    /// </summary>
    public static ListManager GetInstance()
    {
        if(pInstance == null)
        {
            pInstance = new ListManager();
        }
        return pInstance;
    }

    /// <summary>
    /// Registering a type again replaces its previous list rather than adding to it.
    /// </summary>
    public void addList(DefineEnum.ListViewType type, List<GameObject> list)
    {
        deleteList(type);
        dictionary.Add(type, list);
    }

    public void addList(DefineEnum.ListViewType type, List<AchievementCellObject> list)
    {
        deleteList(type);
        AchieveDictionary.Add(type, list);
    }

    public void ClearList()
    {
        dictionary.Clear();
        AchieveDictionary.Clear();
    }

    /// <summary>
    /// AchievementRefresh and AchievementSolo are removed from the achievement dictionary, and
    /// every other type from the GameObject one; an unregistered type is ignored.
    /// </summary>
    public void deleteList(DefineEnum.ListViewType type)
    {
        switch (type)
        {
            case DefineEnum.ListViewType.AchievementRefresh:
            case DefineEnum.ListViewType.AchievementSolo:
                if (AchieveDictionary.ContainsKey(type) == true)
                {
                    AchieveDictionary.Remove(type);
                }
                break;
            default:
                if (dictionary.ContainsKey(type) == true)
                {
                    dictionary.Remove(type);
                }
                break;
        }



    }
    
    /// <summary>
    /// Calls the per-type update on every cell of a registered list. Types not in the switch, and
    /// lists whose tab is not active, are left alone. The value passed to UpdateData (0, 1 or 2)
    /// depends on the list type.
    /// </summary>
    public void UpgradeAllCell(DefineEnum.ListViewType type)
    {
        if (dictionary.ContainsKey(type) == true)
        {
            switch (type)
            {

                // Fairy lists refresh regardless of the active tab.
                case DefineEnum.ListViewType.FairyAttacker:
                case DefineEnum.ListViewType.FairyHealer:
                    for (int i = 0; i < dictionary[type].Count; ++i)
                    {
                        dictionary[type][i].GetComponent<FairyCellObject>().CellUpdate();
                    }
                    break;
                case DefineEnum.ListViewType.CharacterStatTab:
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Character)
                    {
                        for (int i = 0; i < dictionary[type].Count; ++i)
                        {
                            dictionary[type][i].GetComponent<CellBase>().UpdateData(1);
                        }
                    }
                    break;
                case DefineEnum.ListViewType.CharacterStatTabGoldCheck:
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Character)
                    {
                        for (int i = 0; i < dictionary[type].Count; ++i)
                        {
                            dictionary[type][i].GetComponent<CellBase>().UpdateData(0);
                        }
                    }
                    break;
                case DefineEnum.ListViewType.SkillGoldCheck:
                case DefineEnum.ListViewType.NormalItemGoldCheck:
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        for (int i = 0; i < dictionary[type].Count; ++i)
                        {
                            dictionary[type][i].GetComponent<CellBase>().UpdateData(0);
                        }
                    }
                    break;
                case DefineEnum.ListViewType.SkillUnlockCheck:
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        for (int i = 0; i < dictionary[type].Count; ++i)
                        {
                            dictionary[type][i].GetComponent<CellBase>().UpdateData(1);
                        }
                    }
                    break;
                case DefineEnum.ListViewType.EquipmentAll:
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Equipment)
                    {
                        for (int i = 0; i < dictionary[type].Count; ++i)
                        {
                            dictionary[type][i].GetComponent<CellBase>().UpdateData(0);
                        }

                    }
                    break;
                case DefineEnum.ListViewType.EquipmentItemRefresh:
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Equipment)
                    {
                        for (int i = 0; i < dictionary[type].Count; ++i)
                        {
                            dictionary[type][i].GetComponent<CellBase>().UpdateData(1);
                        }

                    }
                    break;
                case DefineEnum.ListViewType.DroneRefresh:
                    // Drone cells refresh only while the Skill tab is active.
                    if (DM.m_eActiveTabType == DefineEnum.ActiveTabType.Skill)
                    {
                        for (int i = 0; i < dictionary[type].Count; ++i)
                        {
                            dictionary[type][i].GetComponent<CellBase>().UpdateData(1);
                        }

                    }
                    break;
                // Refreshes regardless of the active tab.
                case DefineEnum.ListViewType.SKillItemCheck:
                    for (int i = 0; i < dictionary[type].Count; ++i)
                    {
                        dictionary[type][i].GetComponent<CellBase>().UpdateData(2);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Sets refresh flags instead of updating cells directly. AchievementSolo flags the first cell
    /// and the cell at the condition's enum value; for example, a condition with value 3 flags
    /// cells 0 and 3. The list therefore needs an entry for every condition value used.
    /// </summary>
    public void UpgradeAllCellAchievement(DefineEnum.ListViewType type, DefineEnum.AchievementConditionType condition)
    {
        if (AchieveDictionary.ContainsKey(type) == true)
        {
            switch (type)
            {
                case DefineEnum.ListViewType.AchievementRefresh:
                    for (int i = 0; i < AchieveDictionary[type].Count; ++i)
                    {
                        AchieveDictionary[type][i].m_bRefreshFlag = true;
                    }
                    break;
                case DefineEnum.ListViewType.AchievementSolo:
                    AchieveDictionary[type][0].m_bRefreshFlag = true;
                    AchieveDictionary[type][(int)condition].m_bRefreshFlag = true;
                    break;

            }
        }
    }

    /// <summary>
    /// Updates one fairy cell. The index must be within the list; a null or destroyed entry is
    /// skipped.
    /// </summary>
    public void UpdateCell(DefineEnum.ListViewType type, int index)
    {
        if (dictionary.ContainsKey(type) == true)
        {
            switch (type)
            {
                case DefineEnum.ListViewType.FairyAttacker:
                case DefineEnum.ListViewType.FairyHealer:
                   
                    if (dictionary[type][index] != null)
                    {
                        dictionary[type][index].GetComponent<FairyCellObject>().CellUpdate();
                    }
                    break;
            }
        }
    }


	
}
