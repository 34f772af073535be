/*
 * Plays an illustrated story made of steps, each with an image name and a vertical position.
 * StorySetting raises StoryPanel above the popup, loads the steps for an index and starts
 * PlayStory, a coroutine that slides the panel's clip region to each step's position and swaps
 * images, waiting at some image changes until NextStory is tapped. After the last step the Next
 * button's label switches to the Okay text, and that tap closes the popup, unpauses the game and
 * clears DataManager.StoryPopupFlag.
 */
using UnityEngine;
using System.Collections;
using DormeBex;

using System.Collections.Generic;

using DefineStruct;
using HDTextLanguage;

public class StoryPopup : PopupBase {

	#region Initialize Methods
    /// <summary>
    /// Initializes the member data.
    /// </summary>
    protected override void InitializePopup(){
        m_MeObject = this.gameObject;
        
		SetAppearAnimationType(DefineEnum.PopupAnimationType.Scale2);
		pageNumber = 0;


		NextLabel.text = TextManager.instance.GetText("Common_Next");		
		HDTextLanguage.TextManager.instance.SetFont(NextLabel);

    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void StartPopup(){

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

	public UILabel NextLabel;

	public GameObject NextButton;
	public int pageNumber;
	public UI2DSprite StorySprite;
	public UIPanel StoryPanel;
	
	private bool NextButtonFlag;
	private bool CompleteFlag;
	
	private List<StoryStepData> StoryData;
	
	private GameObject StoryObject;
	
	private int mIndex;

    private string strNowSpriteName = string.Empty;

	public void StorySetting(int index)
	{
		StoryPanel.depth = GetComponent<UIPanel>().depth + 1;
        StoryPanel.startingRenderQueue = GetComponent<UIPanel>().startingRenderQueue + 20;

		mIndex = index;
		
		StoryData = DataManager.instance.GetStorySetpData(index);
		
		// baseClipRegion holds centre x, centre y, width and height, so the 720 by 1280 view
		// starts centred 1280 units up.
		StoryPanel.baseClipRegion = new Vector4(0,1280,720,1280);
		
		StartCoroutine(PlayStory());		
		
		DataManager.instance.StoryPopupFlag = true;
	}
	
	IEnumerator PlayStory()
	{
		float changeTime = 0;		
		int nowCount = 0;
		
		float StartY = StoryPanel.baseClipRegion.y;
		
		// Initial delay: waits one second of unscaled frame time before the first image appears.
		while(true)
		{
			changeTime += Time.unscaledDeltaTime;
			if(changeTime > 1f)
			{
				break;
			}
			yield return null;
		}
	
		
		changeTime = 0;
		
		StoryPanel.baseClipRegion = new Vector4(0,1280,720,1280);
		
		StorySprite.gameObject.SetActive(true);
		
		StorySprite.sprite2D = ResourceManager.GetInstance().LoadSprite("Sprite/Story/"+StoryData[nowCount].strImageName);
        strNowSpriteName = StoryData[nowCount].strImageName;
		
		StartY = 1280;
		
		while(true)
		{		
			changeTime += Time.unscaledDeltaTime;
			
			if(changeTime > 2f)
			{
				nowCount +=1;
				
				// Checked before indexing StoryData, so after the final step the loop shows the
				// Next button and ends instead of reading past the list.
				if(nowCount >= StoryData.Count)
				{	
					NextButton.SetActive(true);				
					break;
				}
						
				if(StoryData[nowCount].nPositionY == 0)
				{
					NextButtonFlag = true;
				}
				
				if(!strNowSpriteName.Equals(StoryData[nowCount].strImageName))
				{
					NextButton.SetActive(true);
					// The loop holds only while NextButtonFlag is true, which happens once a step
					// with nPositionY 0 has been reached and lasts until NextStory clears it; with
					// the flag clear the new image loads at once.
					while(NextButtonFlag)
					{
						yield return null;
					}
					
					StorySprite.sprite2D = ResourceManager.GetInstance().LoadSprite("Sprite/Story/"+StoryData[nowCount].strImageName);
					strNowSpriteName = StoryData[nowCount].strImageName;
			
					StartY = 1280;
					StoryPanel.baseClipRegion = new Vector4(0,StartY,720,1280);
				}
				else
				{
					NextButton.SetActive(false);
					StartY = StoryPanel.baseClipRegion.y;
				}
				
				changeTime = 0;
			}
			else
			{
				// The slide takes the first 0.3 s of each 2 s step and then holds; for example
				// StartY 1280, nPositionY 640 and changeTime 0.15 give Percent 0.5 and a centre y
				// of 960.
				float Percent = changeTime/0.3f;
				Percent = Percent>=1?1:Percent;				

				StoryPanel.baseClipRegion = new Vector4(0,StartY - (StartY-StoryData[nowCount].nPositionY) * Percent ,720,1280);
			}
			
			yield return null;
		}
		
		NextLabel.text = TextManager.instance.GetText("Common_Okay");
		
		CompleteFlag = true;
	}
	
	public void NextStory()
	{
		NextButtonFlag = false;		
		NextButton.SetActive(false);		
		// Before completion a tap only releases the image wait and plays the click sound.
		if(CompleteFlag)
		{			
			Destroy(StoryObject);
			ClosePopup();
			DataManager.instance.GamePause(false);
			DataManager.instance.StoryPopupFlag = false;
			
			if(mIndex == 0)
			{
				TutorialManager.instance.startTutorial(0);
			}
		}
		else
		{
			HDSound.SoundManager.instance.SoundPlay(HDSound.eSound.ButtonClick);
		}
	}
}
