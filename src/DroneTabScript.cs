/*
 * Fills the drone tab with one DroneCellObject per entry in DataManager.m_vDroneInfoList. Each
 * cell is parented to the scroll panel and stacked downwards. The cells are registered with
 * ListManager under DroneRefresh, so UpgradeAllCell calls from a cell reach all of them.
 */
using UnityEngine;
using System.Collections.Generic;

public class DroneTabScript : MonoBehaviour
{
    List<GameObject> DroneCellList;

    public UIPanel ScrollPanel;
    int width;

    DataManager DM;

    void Awake()
    {

        DM = DataManager.instance;

        DroneCellList = new List<GameObject>();

        Object cell = Resources.Load("Prefab/Cell/DroneCellObject");

        for (int i = 0; i < DM.m_vDroneInfoList.Count; i++)
        {
            GameObject box = Instantiate(cell) as GameObject;

            // Entries are looked up by (MiniDroneType)i, so the collection must hold every key
            // from 0 to Count - 1.
            box.GetComponent<DroneCellObject>().SetSkillCellInfo(DM.m_vDroneInfoList[(DefineEnum.MiniDroneType)i]);

            // 셀 생성
            box.SetActive(true);
            box.transform.parent = ScrollPanel.transform;
            box.transform.localScale = Vector3.one;

            //pos = 0, 0, 0
            box.transform.localPosition = new Vector3(0, 0, 0);

            // Cell width is 98% of the scaled 720 design width. A FixedRatio of 1 gives 705.6,
            // truncated to 705.
            box.GetComponent<UIWidget>().width = (int)(720 * Util.instance.FixedRatio * 0.98f);

            DroneCellList.Add(box);

        }
        ListManager.GetInstance().addList(DefineEnum.ListViewType.DroneRefresh, DroneCellList);

        // Cells are positioned before ResetPosition so the scroll view resets against the final
        // layout.
        CellRePosition();
        ScrollPanel.GetComponent<UIScrollView>().ResetPosition();
    }

    // Update is called once per frame
    void LateUpdate()
    {

    }

    /// <summary>
    /// Stacks cells top to bottom, each directly under the one before it. The first cell stays at y
    /// 0, and with 100-high cells the rows land at 0, -100 and -200.
    /// </summary>
    void CellRePosition()
    {
        for (int i = 1; i < DroneCellList.Count; i++)
        {
            DroneCellList[i].transform.localPosition = new Vector3(0, DroneCellList[i - 1].transform.localPosition.y - (DroneCellList[i - 1].GetComponent<UIWidget>().height * 0.5f) - (DroneCellList[i].GetComponent<UIWidget>().height * 0.5f), 0);
        }
    }
}
