/*
 * A tab page whose cells are laid out in the scene (the character tab, the equipment tab): hands
 * its cells to ListManager under each of its list view types, so the tab buttons and the
 * DataManager refresh them.
 */
using UnityEngine;
using System.Collections.Generic;

public class CellListScript : MonoBehaviour
{
	public DefineEnum.ListViewType[] ListTypes;
	public CellBase[] Cells;

	void Start()
	{
		List<GameObject> cellList = new List<GameObject>();
		for (int i = 0; i < Cells.Length; i++)
		{
			cellList.Add(Cells[i].gameObject);
		}
		for (int i = 0; i < ListTypes.Length; i++)
		{
			ListManager.GetInstance().addList(ListTypes[i], cellList);
		}
	}
}
