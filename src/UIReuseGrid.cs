/*
 * Scroll list grid that holds its items (IReuseCellData) and shows them in its child cell objects
 * (children with a UIReuseScrollViewCell), item i in cell i, top to bottom m_cellHeight apart.
 * A cell missing for a new item is copied from the first child cell; cells without an item hide.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIReuseGrid : MonoBehaviour
{
	public int m_cellWidth;
	public int m_cellHeight;

	private List<IReuseCellData> m_CellDataList = new List<IReuseCellData>();

	public int MaxCellData
	{
		get { return m_CellDataList.Count; }
	}

	public IReuseCellData GetCellData(int index)
	{
		return m_CellDataList[index];
	}

	// bUpdate 가 false 이면 셀 갱신은 UpdateAllCellData 호출 때 한다.
	public void InsertItem(IReuseCellData data, bool bUpdate)
	{
		data.Index = m_CellDataList.Count;
		m_CellDataList.Add(data);

		if (bUpdate)
		{
			UpdateAllCellData();
		}
	}

	public void ResizeCellSize(int width, int height)
	{
		m_cellWidth = width;
		m_cellHeight = height;

		UIReuseScrollViewCell[] cells = GetComponentsInChildren<UIReuseScrollViewCell>(true);
		for (int i = 0; i < cells.Length; i++)
		{
			UIWidget widget = cells[i].GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.width = width;
				widget.height = height;
			}
		}
	}

	public void UpdateAllCellData()
	{
		UIReuseScrollViewCell[] cells = GetComponentsInChildren<UIReuseScrollViewCell>(true);
		if (cells.Length == 0)
		{
			return;
		}

		for (int i = cells.Length; i < m_CellDataList.Count; i++)
		{
			GameObject cellObject = Instantiate(cells[0].gameObject) as GameObject;
			cellObject.transform.parent = transform;
			cellObject.transform.localScale = Vector3.one;
		}
		cells = GetComponentsInChildren<UIReuseScrollViewCell>(true);

		for (int i = 0; i < cells.Length; i++)
		{
			if (i < m_CellDataList.Count)
			{
				cells[i].gameObject.SetActive(true);
				cells[i].transform.localPosition = new Vector3(0, -i * m_cellHeight, 0);
				cells[i].UpdateData(m_CellDataList[i]);
			}
			else
			{
				cells[i].gameObject.SetActive(false);
			}
		}
	}
}
