using UnityEngine;

public class StoryTabScript : MonoBehaviour
{
    public UIPanel ScrollPanel;
    public UIReuseGrid ScrollGrid;
	private int width;
	private bool Initflag;
	private int OpenWorld;
    
    // Use this for initialization
	void Start()
	{
	}

	void LateUpdate()
	{

	}

    public void AddList() {

		if( Initflag == false )
		{
			width = (int)( 720 * Util.instance.FixedRatio );
			Initflag = true;
		}
		if(((DataManager.instance.m_nLastPlayWave - 1) / CommonHeader.GetInstance().StoryGap) +1 > ScrollGrid.GetComponent<UIReuseGrid>().MaxCellData)
		{
        	int InitValue = ScrollGrid.MaxCellData;
			OpenWorld = 0;
			for( int Index = InitValue; Index < DataManager.instance.m_vStoryData.Count; Index++ )
			{
				//처음추가되는것을 제외하고 가장마지막에 추가한 데이터는 모두 false로 그다음에 추가되는 데이터를 전 데이터의 하단에 추가
				if( ScrollGrid.MaxCellData > Index )
				{
					StoryCellData tempStoryData = (StoryCellData)ScrollGrid.GetComponent<UIReuseGrid>().GetCellData( Index );
					tempStoryData.LastCellFlag = false;
				}

				if( DataManager.instance.m_vStoryData[Index].nIndex * CommonHeader.GetInstance().StoryGap < DataManager.instance.m_nLastPlayWave )
				{
					StoryCellData  tempData = new StoryCellData();
					tempData.m_nStoryIndex = DataManager.instance.m_vStoryData[Index].nIndex;
					tempData.m_StoryInfo = DataManager.instance.m_vStoryData[Index];
					this.ScrollGrid.InsertItem( tempData,false );
					OpenWorld++;
				}
            }
        	ScrollGrid.m_cellWidth = (int)(width * 0.98f);
			ScrollGrid.m_cellHeight = (int)(width * 1.2f / 5 * 1.105f );
			ScrollGrid.ResizeCellSize( ScrollGrid.m_cellWidth, ScrollGrid.m_cellHeight );

			//마지막 추가된 셀이 (맨상단)이 Cell의 크기가 다르기때문에 적용해주어야 상하단 여백이 정확해짐. 또한 이것이 모두 false인경우 hero model이 출력되지 않기때문에 true세팅을 해준다
			for( int Index = 0; Index < DataManager.instance.m_vStoryData.Count; Index++ )
			{
				//처음추가되는것을 제외하고 가장마지막에 추가한 데이터는 모두 false로 그다음에 추가되는 데이터를 전 데이터의 하단에 추가
				if( ScrollGrid.MaxCellData > Index )
				{
					StoryCellData tempStoryData = (StoryCellData)ScrollGrid.GetComponent<UIReuseGrid>().GetCellData( Index );
					if( Index == 0 )
					{
						tempStoryData.LastCellFlag = true;
					}
					else
					{
						tempStoryData.LastCellFlag = false;
					}
				}
            }
        	
            ScrollGrid.UpdateAllCellData();
        }
    }
}
