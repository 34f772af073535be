/*
 * A reusable scroll cell showing one story entry: portrait, title, gold bonus, start wave and
 * progress toward nWantedMaxCount. UpdateData binds a StoryCellData and draws everything.
 * LateUpdate sizes the portrait once, then redraws progress only when nWantedNowCount changes, so
 * counts that change while the cell is visible show up. Both paths ask DataManager to complete the
 * story once the count reaches the maximum and then show the finished state. GoWave and ShowStory
 * do nothing until data is bound.
 */
using System.Collections.Generic;
using System.Text;

using UnityEngine;

public class StoryCellObject : UIReuseScrollViewCell
{
	/// <summary>
	/// Null until UpdateData receives a StoryCellData.
	/// </summary>
	private StoryCellData  m_nCellData;       
	public UILabel NameLabel;
	public UILabel TextLabel;
	public UIButton MoveButton;
	public UILabel MoveButtonLabel;
	public UISprite StorySprite;
	public UISprite StoryBackgroundSprite;
	public UILabel ConditionCountLabel;
	public UILabel ConditionPerLabel;
	public UILabel RewardCommentLabel;
	public UILabel ExplainLabel;
	public UISprite ConditionBar;
	public UILabel ProgressLabel;
	public UIButton StorySpirteButton;
	public GameObject CompleteSprite;

	private string TextStr;
	/// <summary>
	/// The last count shown; LateUpdate compares it to nWantedNowCount to detect change, and it is
	/// clamped to the maximum once complete.
	/// </summary>
	private int MonsterKillCount;
	private StringBuilder sb;
	/// <summary>
	/// Makes the portrait sizing in LateUpdate run only once.
	/// </summary>
	private bool Initflag;

	/// <summary>
	/// Loaded in Awake; UpdateData reloads it if it is empty.
	/// </summary>
	private string CompleteText;

	void Awake()
	{
		// Whichever of Awake or UpdateData runs first creates the builder.
		if(sb == null)
		{
			sb = new StringBuilder();
		}
		CompleteText = HDTextLanguage.TextManager.instance.GetText( "StoryCompleteMent" );

		MoveButtonLabel.text = HDTextLanguage.TextManager.instance.GetText( "StoryCell_MoveButtonText" );
		HDTextLanguage.TextManager.instance.SetFont( NameLabel );
		HDTextLanguage.TextManager.instance.SetFont( TextLabel );
		HDTextLanguage.TextManager.instance.SetFont( MoveButtonLabel );
		HDTextLanguage.TextManager.instance.SetFont( ConditionCountLabel );
		HDTextLanguage.TextManager.instance.SetFont( ConditionPerLabel );
		HDTextLanguage.TextManager.instance.SetFont( RewardCommentLabel );
		HDTextLanguage.TextManager.instance.SetFont( ExplainLabel );
		HDTextLanguage.TextManager.instance.SetFont( ProgressLabel );
	}
	void LateUpdate()
	{
		if(Initflag == false)
		{
            /// pixelperfect UI로 변경

			sb.Remove(0, sb.Length);
			// The portrait block reads m_nCellData before the null check below, so data must be
			// bound before the first LateUpdate. For example, nPortrait 12 gives "ui_npc_12".
			sb.Append("ui_npc_");
			sb.Append(m_nCellData.m_StoryInfo.nPortrait);
			this.StorySprite.spriteName = sb.ToString();
			this.StorySpirteButton.normalSprite = this.StorySprite.spriteName;
			this.StorySprite.MakePixelPerfect();

			//크기에 맞게 조절
			float scale = (float)StoryBackgroundSprite.width / (float)StorySprite.width;
			// After MakePixelPerfect sets native size, the portrait is scaled to the background
			// width plus 0.03 of ratio. For example, a background of 200 and a native width of 100
			// give 2.03, so the width becomes 203 and the height gets the same factor.
			scale += 0.03f;
			this.StorySprite.width = (int)(this.StorySprite.width * ( scale ));
			this.StorySprite.height = (int)(this.StorySprite.height * ( scale ));
			Initflag = true;
		}
		if( m_nCellData != null )
		{
			// Finished entries are never redrawn here.
			if( m_nCellData.m_StoryInfo.bCompleteFlag == false )
			{
				if( MonsterKillCount != m_nCellData.m_StoryInfo.nWantedNowCount )
				{
					MonsterKillCount = m_nCellData.m_StoryInfo.nWantedNowCount;
					if( m_nCellData.m_StoryInfo.bCompleteFlag == false && m_nCellData.m_StoryInfo.nWantedMaxCount <= MonsterKillCount )
					{
						// The flag is read again after this call; if it is still false, the next
						// branch sets it locally once the count has reached the maximum.
						DataManager.instance.CompeleteStory( m_nCellData.m_StoryInfo.nIndex );
					}
					if( m_nCellData.m_StoryInfo.bCompleteFlag == true )
					{
						MonsterKillCount = m_nCellData.m_StoryInfo.nWantedMaxCount;
						this.ConditionCountLabel.text = HDTextLanguage.TextManager.instance.GetText( "StoryCompleteMent2" );
						ConditionCountLabel.color = new Color( 1.0f, 0.8118f, 0.2784f );
						ConditionBar.fillAmount = 1.0f;
						this.CompleteSprite.SetActive( true );
						TextLabel.text = CompleteText;
					}
					else if(MonsterKillCount >= m_nCellData.m_StoryInfo.nWantedMaxCount)
					{
						MonsterKillCount = m_nCellData.m_StoryInfo.nWantedMaxCount;
						this.ConditionCountLabel.text = HDTextLanguage.TextManager.instance.GetText( "StoryCompleteMent2" );
						ConditionCountLabel.color = new Color( 1.0f, 0.8118f, 0.2784f );
						m_nCellData.m_StoryInfo.bCompleteFlag = true;
						ConditionBar.fillAmount = 1.0f;
						this.CompleteSprite.SetActive( true );
						TextLabel.text = CompleteText;
					}
					else
					{
						// Reached only when the count is below the maximum, e.g. 3 of 10 gives a
						// fill of 0.3 and the label "3/10". This branch does not change TextLabel.
						ConditionBar.fillAmount = (float)MonsterKillCount / (float)m_nCellData.m_StoryInfo.nWantedMaxCount;
						sb.Remove( 0, sb.Length );
						sb.Append( MonsterKillCount );
						sb.Append( "/" );
						sb.Append( m_nCellData.m_StoryInfo.nWantedMaxCount );
						this.ConditionCountLabel.text = sb.ToString();
					    ConditionCountLabel.color = new Color( 0.9254f, 0.8705f, 0.7387f );
						this.CompleteSprite.SetActive( false );
					}
				}
			}
		}
	}

	public override void UpdateData( IReuseCellData CellData )
	{
		StoryCellData targetData = CellData as StoryCellData;
		// Other data types are ignored and the previous binding stays.
		if( targetData == null ) return;
		m_nCellData = targetData;
		TextStr = HDTextLanguage.TextManager.instance.GetText(m_nCellData.m_StoryInfo.strText);
		if(sb == null)
		{
			sb = new StringBuilder();
		}
		sb.Remove( 0, sb.Length );
		sb.Append( HDTextLanguage.TextManager.instance.GetText( "StoryGoldBonusMent" ) );
		sb.Append( m_nCellData.m_StoryInfo.nBonusGold );
		sb.Append( "%" );
		RewardCommentLabel.text = sb.ToString();

		NameLabel.text = HDTextLanguage.TextManager.instance.GetText(m_nCellData.m_StoryInfo.strTitleText);
		// Start wave is story index times StoryGap plus 1, e.g. index 2 with a gap of 10 gives 21;
		// GoWave moves to the same wave.
		ExplainLabel.text = (m_nCellData.m_nStoryIndex * CommonHeader.GetInstance().StoryGap + 1) + HDTextLanguage.TextManager.instance.GetText("StoryWaveMoveMent");
		ProgressLabel.text = m_nCellData.m_StoryInfo.strProgression;

		MonsterKillCount = m_nCellData.m_StoryInfo.nWantedNowCount;
		sb.Remove(0, sb.Length);
		sb.Append("ui_npc_");
		sb.Append(m_nCellData.m_StoryInfo.nPortrait);
		this.StorySprite.spriteName = sb.ToString();
		this.StorySpirteButton.normalSprite = this.StorySprite.spriteName;
		this.StorySprite.MakePixelPerfect();

		//크기에 맞게 조절
		float scale = (float)StoryBackgroundSprite.width / (float)StorySprite.width;
		scale += 0.03f;
		this.StorySprite.width = (int)( this.StorySprite.width * ( scale ) );
		this.StorySprite.height = (int)( this.StorySprite.height * ( scale ) );

		// Same completion check as LateUpdate, so a cell bound with a full count completes without
		// waiting for a frame.
		if( m_nCellData.m_StoryInfo.bCompleteFlag == false && m_nCellData.m_StoryInfo.nWantedMaxCount <= MonsterKillCount )
		{
			DataManager.instance.CompeleteStory( m_nCellData.m_StoryInfo.nIndex );
		}

		if( m_nCellData.m_StoryInfo.bCompleteFlag == true )
		{
			MonsterKillCount = m_nCellData.m_StoryInfo.nWantedMaxCount;
			this.ConditionCountLabel.text = HDTextLanguage.TextManager.instance.GetText( "StoryCompleteMent2" );
			ConditionCountLabel.color = new Color( 1.0f, 0.8118f, 0.2784f );
			ConditionBar.fillAmount = 1.0f;
			this.CompleteSprite.SetActive( true );
			// Falls back to loading the text when Awake's value is empty.
			if( string.IsNullOrEmpty( CompleteText ) )
			{
				CompleteText = HDTextLanguage.TextManager.instance.GetText( "StoryCompleteMent" );
				TextLabel.text = CompleteText;
			}
			else
			{
				TextLabel.text = CompleteText;
			}
			
		}
		else if( MonsterKillCount >= m_nCellData.m_StoryInfo.nWantedMaxCount )
		{
			MonsterKillCount = m_nCellData.m_StoryInfo.nWantedMaxCount;
			this.ConditionCountLabel.text = HDTextLanguage.TextManager.instance.GetText( "StoryCompleteMent2" );
			ConditionCountLabel.color = new Color( 1.0f, 0.8118f, 0.2784f );
			m_nCellData.m_StoryInfo.bCompleteFlag = true;
			ConditionBar.fillAmount = 1.0f;
			this.CompleteSprite.SetActive( true );
			if( string.IsNullOrEmpty( CompleteText ) )
			{
				CompleteText = HDTextLanguage.TextManager.instance.GetText( "StoryCompleteMent" );
				TextLabel.text = CompleteText;
			}
			else
			{
				TextLabel.text = CompleteText;
			}
		}
		else
		{
			ConditionBar.fillAmount = (float)MonsterKillCount / (float)m_nCellData.m_StoryInfo.nWantedMaxCount;
			sb.Remove( 0, sb.Length );
			sb.Append( MonsterKillCount );
			sb.Append( "/" );
			sb.Append( m_nCellData.m_StoryInfo.nWantedMaxCount );
			this.ConditionCountLabel.text = sb.ToString();
			ConditionCountLabel.color = new Color( 0.9254f, 0.8705f, 0.7387f );
			this.CompleteSprite.SetActive( false );
			// Only the in-progress state shows the story text. The KR country code shows it as is,
			// and others wrap it in the NGUI color tag for black.
			if( DataManager.instance.m_eCountryCode == DefineEnum.HDCountryCode.KR )
			{
				this.TextLabel.text = TextStr;
			}
			else
			{
				sb.Remove( 0, sb.Length );
				sb.Append( "[000000]" );
				sb.Append( TextStr );
				sb.Append( "[-]" );
				this.TextLabel.text = sb.ToString();
			}
		}
	}
	public void GoWave()
	{
		if( m_nCellData != null )
			DataManager.instance.GoGameWave( m_nCellData.m_nStoryIndex * CommonHeader.GetInstance().StoryGap + 1 );
	}

	public void ShowStory()
	{
		if(m_nCellData != null)
		{
			// A scenario index of 0 means the entry has no story; otherwise it is converted from
			// 1-based to 0-based for the popup, and the game is paused while the popup is open.
			if(m_nCellData.m_StoryInfo.nScenarioIndex !=0 )
			{
				GameObject storyPopUpObj = DormeBex.PopupManager.instance.CreatePopup( DefineEnum.PopupType.StoryPopup, DefineEnum.PopupAddType.Overlap );
				storyPopUpObj.GetComponent<StoryPopup>().StorySetting( m_nCellData.m_StoryInfo.nScenarioIndex - 1 );
				DataManager.instance.GamePause( true );
			}
		}
	}
}
