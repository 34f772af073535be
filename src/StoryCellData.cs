/*
 * Holds one story row for a reusable scroll grid; Index reads and writes m_Index.
 */
using UnityEngine;

public class StoryCellData : IReuseCellData
{
	public int m_Index;
	public int m_nStoryIndex;
	public DefineStruct.StoryInfo m_StoryInfo;
	public bool LastCellFlag;
	public int Index
	{
		get { return m_Index; }
		set { m_Index = value; }
	}
}
