/*
 * Runs the store's three tabs (cash, powder and package). It highlights the chosen tab and shows
 * only its panel. The first time a tab opens, it creates one cell prefab per data entry under that
 * tab's scroll panel and stacks the cells vertically. InitFlag remembers which tabs are already
 * built, so later switches only recolor the tabs and reset the scroll. The button, sprite, label,
 * panel and scroll arrays are read by the same index, 0 to 2, in cash, powder, package order.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class StoreTabScript : MonoBehaviour
{
	/// <summary>
	/// Parallel arrays: index 0 is cash, 1 is powder, 2 is package.
	/// </summary>
	public UIButton[] TabButtons;
	public UISprite[] TabButtonSprites;
	public UILabel[] TabButtonLabels;
	public GameObject[] MenuPanels;

	/// <summary>
	/// One list per tab, in display order; CellRePosition stacks cells in this order.
	/// </summary>
	private List<GameObject> CashCellObjectList;
	private List<GameObject> PowderCellObjectList;
	private List<GameObject> PackageCellObjectList;

    public UIPanel[] ScrollPanel;

	private int width;
	private bool Initflag;

	/// <summary>
	/// Size 3 matches tab indices 0 to 2; an entry turns true once that tab's cells have been
	/// built.
	/// </summary>
	public bool[] InitFlag = new bool[3];
	// Use this for initialization
	void Start()
	{
		if( Initflag == false )
		{
			// The lists must exist before StoreTab(0), which adds cells to them.
			CashCellObjectList = new List<GameObject>();
			PowderCellObjectList = new List<GameObject>();
			PackageCellObjectList = new List<GameObject>();
			width = (int)( 720 * Util.instance.FixedRatio );
			StoreTab( 0 );
		}
        
        for( int i = 0; i < TabButtonLabels.Length; i++ )
        {
            HDTextLanguage.TextManager.instance.SetFont( TabButtonLabels[i] );
        }

        TabButtonLabels[0].text = HDTextLanguage.TextManager.instance.GetText("MenuName05");
        TabButtonLabels[1].text = HDTextLanguage.TextManager.instance.GetText("MenuName06");
        TabButtonLabels[2].text = HDTextLanguage.TextManager.instance.GetText("MenuName07");
	}

	void LateUpdate()
	{

	}

	public void Refresh()
	{
	}

	public void CashTab()
	{
		StoreTab( 0 );
	}

	public void PowderTab()
	{
		StoreTab( 1 );
	}
	public void PackageTab()
	{
		StoreTab( 2 );
	}

	void StoreTab( int i )
	{
		// Loops over TabButtons.Length, so the other tab arrays must be at least that long.
		for( int Index = 0; Index < TabButtons.Length; Index++ )
		{
			if( Index == i )
			{
				// All three button state colors are set to the sprite color so hovering or
				// pressing doesn't change the look; the selected tab is white with a black label.
				TabButtonSprites[Index].color = new Color( 1.0f, 1.0f, 1.0f );
				TabButtons[Index].hover = TabButtonSprites[Index].color;
				TabButtons[Index].defaultColor = TabButtonSprites[Index].color;
				TabButtons[Index].pressed = TabButtonSprites[Index].color;

				TabButtonLabels[Index].color = new Color( 0.0f, 0.0f, 0.0f );
				MenuPanels[Index].SetActive( true );
			}
			else
			{
				// Unselected tabs are gray (77, 81, 90 out of 255) with white labels, and their
				// panels are hidden.
				TabButtonSprites[Index].color = new Color( 77.0f / 255.0f, 81.0f / 255.0f, 90.0f / 255.0f );
				TabButtons[Index].hover = TabButtonSprites[Index].color;
				TabButtons[Index].defaultColor = TabButtonSprites[Index].color;
				TabButtons[Index].pressed = TabButtonSprites[Index].color;

				TabButtonLabels[Index].color = new Color( 1.0f, 1.0f, 1.0f );
				MenuPanels[Index].SetActive( false );
			}
		}

		switch( i )
		{
			case 0: //현금 
				// Builds the tab only once; later visits skip straight to the scroll reset.
				if( InitFlag[ i ] == false ) 
				{
					for( int Index = 0; Index < DataManager.instance.vStoreCashInfo.Count; Index++ )
					{
                        GameObject CellObject = GameObject.Instantiate( Resources.Load( "Prefab/Cell/StoreCellObject" ) as GameObject );
						CellObject.transform.parent = ScrollPanel[i].transform;
						CellObject.transform.localScale = Vector3.one;
						// Every cell starts at the panel's absolute y; only the first cell keeps
						// it, since CellRePosition moves the rest.
						CellObject.transform.localPosition = new Vector3( 0, Mathf.Abs( ScrollPanel[i].transform.localPosition.y ), 0 );
						// 98% of the scaled 720 width.
						CellObject.GetComponent<UIWidget>().width = (int)( 720 * Util.instance.FixedRatio * 0.98f );
						CellObject.GetComponent<StoreCellObject>().Init( DataManager.instance.vStoreCashInfo[ Index ] );
						CashCellObjectList.Add( CellObject );
					}
					// Run after all cells are added, because each position depends on the previous
					// cell.
					CellRePosition( i );
					InitFlag[i] = true;
				}
				break;
			case 1: //보석
				if( InitFlag[i] == false )
				{
					// The powder tab puts a single ad cell first, so it sits at index 0 and stays
					// at the top.
					GameObject CellObject = GameObject.Instantiate( Resources.Load( "Prefab/Cell/StorePowderAdCellObject" ) as GameObject );
					CellObject.transform.parent = ScrollPanel[i].transform;
					CellObject.transform.localScale = Vector3.one;
					CellObject.transform.localPosition = new Vector3( 0, Mathf.Abs( ScrollPanel[i].transform.localPosition.y ), 0 );
					CellObject.GetComponent<UIWidget>().width = ( int )( 720 * Util.instance.FixedRatio * 0.98f );
					CellObject.GetComponent<StorePowderAdCellObject>().Init();
					PowderCellObjectList.Add( CellObject );
					for( int Index = 0; Index < DataManager.instance.vStorePowderInfo.Count; Index++ )
					{
                        CellObject = GameObject.Instantiate( Resources.Load( "Prefab/Cell/StorePowderCellObject" ) as GameObject );
						CellObject.transform.parent = ScrollPanel[i].transform;
						CellObject.transform.localScale = Vector3.one;
						CellObject.transform.localPosition = new Vector3( 0, Mathf.Abs( ScrollPanel[i].transform.localPosition.y ), 0 );
						CellObject.GetComponent<UIWidget>().width = ( int )( 720 * Util.instance.FixedRatio * 0.98f );
						CellObject.GetComponent<StorePowderCellObject>().Init( DataManager.instance.vStorePowderInfo[Index] );
						PowderCellObjectList.Add( CellObject );

					}
					CellRePosition( i );
					InitFlag[i] = true;
				}
					break;
			case 2: //패키지
				if( InitFlag[i] == false )
				{
					for( int Index = 0; Index < DataManager.instance.vPackageProductData.Count; Index++ )
					{
                        GameObject CellObject = GameObject.Instantiate( Resources.Load( "Prefab/Cell/StorePackageCellObject" ) as GameObject );
						CellObject.transform.parent = ScrollPanel[i].transform;
						CellObject.transform.localScale = Vector3.one;
						CellObject.transform.localPosition = new Vector3( 0, Mathf.Abs( ScrollPanel[i].transform.localPosition.y ), 0 );
						CellObject.GetComponent<UIWidget>().width = (int)( 720 * Util.instance.FixedRatio * 0.98f );
						CellObject.GetComponent<StorePackageCellObject>().Init( DataManager.instance.vPackageProductData[Index] );
						PackageCellObjectList.Add( CellObject );
					}
					CellRePosition( i );
					InitFlag[i] = true;
				}
				break;
		}
		// Runs on every switch, including tabs that were already built.
		ScrollPanel[ i ].GetComponent<UIScrollView>().ResetPosition();
	}

	/// <summary>
	/// Places each cell from index 1 below the previous one by half of each cell's height, so they
	/// touch edge to edge. For example, a previous cell at y 0 with height 200 and a current cell
	/// of height 100 gives y = -150. Lists with 0 or 1 cells are left unchanged.
	/// </summary>
	private void CellRePosition( int selectStore )
	{
		switch( selectStore )
		{
			case 0:
				for( int i = 1; i < CashCellObjectList.Count; ++i )
				{
					CashCellObjectList[i].transform.localPosition = new Vector3( 0, CashCellObjectList[i - 1].transform.localPosition.y - ( CashCellObjectList[i - 1].GetComponent<UIWidget>().height * 0.5f ) - ( CashCellObjectList[i].GetComponent<UIWidget>().height * 0.5f ), 0 );
				}
				break;
			case 1:
				for( int i = 1; i < PowderCellObjectList.Count; ++i )
				{
					PowderCellObjectList[i].transform.localPosition = new Vector3( 0, PowderCellObjectList[i - 1].transform.localPosition.y - ( PowderCellObjectList[i - 1].GetComponent<UIWidget>().height * 0.5f ) - ( PowderCellObjectList[i].GetComponent<UIWidget>().height * 0.5f ), 0 );
				}
				break;
			case 2:
				for( int i = 1; i < PackageCellObjectList.Count; ++i )
				{
					PackageCellObjectList[i].transform.localPosition = new Vector3( 0, PackageCellObjectList[i - 1].transform.localPosition.y - ( PackageCellObjectList[i - 1].GetComponent<UIWidget>().height * 0.5f ) - ( PackageCellObjectList[i].GetComponent<UIWidget>().height * 0.5f ), 0 );
				}
				break;
		}
	}
}
