/*
 * Inspector references for one stage list cell: its stage entries and its previous/next-world
 * objects and labels.
 */
using UnityEngine;

public class StageCell : MonoBehaviour {

	public Transform CellTrans = null;
	
	public int Index = 0;
	
	public StageObject[] StageObjects = null;

	public GameObject[] PrevNextWorldObjects = null;
	public UILabel[] PrevNextWorldLabels = null;

	void Start () 
	{
		
	}

	void Update () 
	{
		
	}
}
