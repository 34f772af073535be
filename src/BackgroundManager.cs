/*
 * Scrolls two side-by-side background tiles while the lead hero moves. When a tile passes the
 * right boundary, it wraps behind its partner and swaps its sprite. ChangeBackground loads a
 * world's sprite set, picks a per-world vertical offset and lays the tiles out one tile width
 * apart. Update then shifts both tiles each frame. A wrap reads BackgroundSprite, so
 * ChangeBackground must have loaded sprites before Update wraps a tile.
 */
using UnityEngine;
using System.Collections.Generic;

public class BackgroundManager : MonoBehaviour {
	
	public Transform[] BackgroundTransform;
	public GameObject[] BackgroundObject;
	public SpriteRenderer[] BackgroundObjectRenderer;

	public Transform[] BackObject;
	public SpriteRenderer[] BackObjectRenderer;
	public Transform[] FrontObject;

	public Transform BackgroundObjectParent;
	public Transform ForntObjectParent;

	private Sprite[] BackgroundSprite;

	private int PrevBackgroundIndex;
	private int PrevBackSpriteIndex;
	private int NextBackSpriteIndex;

	private DataManager DM;

	float[] speed = new float[3]{-0.05f, -0.1f, -0.5f};
	float[] BackgroundY1 = new float[6];

	private Dictionary<int,Sprite> BakcObjectSpriteName;

	private float LeftBoundary;
	private float RightBoundary;

	private void Awake (){

		LeftBoundary = Util.instance.getResolutionX(-360);
		RightBoundary = Util.instance.getResolutionX(1079);

		Util.instance.setScale(BackgroundObject[0],new Vector3(0.225f,0.235f,0f));
		Util.instance.setScale(BackgroundObject[1],new Vector3(0.225f,0.235f,0f));

		DM = DataManager.instance; 

	}

	// Use this for initialization
	void Start () {
	}
	/// <summary>
	/// Starts at 0, so a call for world 0 before any other world returns at once and loads no
	/// sprites.
	/// </summary>
	private int m_nNowWorld = 0;
	public void ChangeBackground(int worldIndex)
	{
		if (m_nNowWorld == worldIndex)
			return;
		// LoadAll returns an empty array for a missing folder, which triggers the world1 fallback.
		BackgroundSprite = Resources.LoadAll<Sprite> ("Background/world"+worldIndex);
		if (BackgroundSprite.Length == 0) 
		{
			BackgroundSprite = Resources.LoadAll<Sprite> ("Background/world1");
		}
		
		
		// Sprites 0 to 3 are used, so a set needs at least four. Tile 0 alternates between 3 and
		// 1, tile 1 between 0 and 2.
		BackgroundObjectRenderer[0].sprite = BackgroundSprite [3];
		PrevBackSpriteIndex = 3;
		BackgroundObjectRenderer[1].sprite = BackgroundSprite [0];
		NextBackSpriteIndex = 0;

		PrevBackgroundIndex = 3;
		m_nNowWorld = worldIndex;
		// Worlds 0 to 2 and unlisted worlds use 768, world 3 uses 780, world 4 uses 790.6 and
		// worlds 5 to 10 use 787.2. Only entries 0 and 1 are written.
		switch (worldIndex) 
		{
		default:
			BackgroundY1[0] = BackgroundY1[1] = Util.instance.getResolutionY(768);
			break;
		case 0:
		case 1:
		case 2:
			BackgroundY1[0] = BackgroundY1[1] = Util.instance.getResolutionY(768);
			break;
		case 3:
			BackgroundY1[0] = BackgroundY1[1] = Util.instance.getResolutionY(780f);
			break;
		case 4:
			BackgroundY1[0] = BackgroundY1[1] =  Util.instance.getResolutionY(790.6f);
			break;
		case 5:
			BackgroundY1[0] = BackgroundY1[1] =  Util.instance.getResolutionY(787.2f);
			break;
		case 6:
			BackgroundY1[0] = BackgroundY1[1] =  Util.instance.getResolutionY(787.2f);
			break;
		case 7:
			BackgroundY1[0] = BackgroundY1[1] =  Util.instance.getResolutionY(787.2f);
			break;
		case 8:
			BackgroundY1[0] = BackgroundY1[1] =  Util.instance.getResolutionY(787.2f);
			break;
		case 9:
			BackgroundY1[0] = BackgroundY1[1] =  Util.instance.getResolutionY(787.2f);
			break;
		case 10:
			BackgroundY1[0] = BackgroundY1[1] =  Util.instance.getResolutionY(787.2f);
			break;
		}

		// Runs once with i = 1: tile 0 goes to x 0 and tile 1 one converted 1078 width to its
		// right, both at tile 0's z.
		for (int i = 1; i < 2; i+=2) {

			BackgroundTransform[i-1].localPosition = new Vector3 (0f, BackgroundY1 [i], BackgroundTransform[i-1].localPosition.z);
			BackgroundTransform[i].localPosition = new Vector3 (BackgroundTransform[i-1].localPosition.x + Util.instance.getResolutionX(1078), BackgroundY1 [i], BackgroundTransform[i-1].localPosition.z);
		}

	}
	// Update is called once per frame
	void Update () {
		
		if (DM.m_eGameState == DefineEnum.GameState.NONE || DM.m_eGameState == DefineEnum.GameState.WAIT)
			return;


		if (DM.HeroManager[0].isMoving() || DM.HeroManager[0].OnePunchRunningFlag()) {
			// MoveX carries a -1.5 factor, so subtracting it moves tiles toward larger x when game
			// and run speeds are positive; that is why only RightBoundary is checked.
			float MoveX = Time.deltaTime * DM.GameSpeed * -1.5f * DM.GetHeroRunSpeed();
			for (int i = 0; i < 2; i+=2) {
				BackgroundTransform [i].localPosition = new Vector3 (BackgroundTransform[i].localPosition.x - MoveX, BackgroundTransform [i].localPosition.y, BackgroundTransform [i].localPosition.z);
				BackgroundTransform [i + 1].localPosition = new Vector3 (BackgroundTransform[i+1].localPosition.x - MoveX, BackgroundTransform [i + 1].localPosition.y, BackgroundTransform [i + 1].localPosition.z);

				if (BackgroundTransform [i].localPosition.x > RightBoundary) {
					// The wrapped tile is placed one tile width left of its partner so the pair
					// stays seamless.
					BackgroundTransform [i].localPosition = new Vector3 (BackgroundTransform [i + 1].localPosition.x - Util.instance.getResolutionX(1078f), BackgroundTransform [i + 1].localPosition.y, BackgroundTransform [i].localPosition.z);
					if (PrevBackSpriteIndex == 3) {
						PrevBackSpriteIndex = 1;
					} else {
						PrevBackSpriteIndex = 3;
					}
					BackgroundObjectRenderer [i].sprite = BackgroundSprite [PrevBackSpriteIndex];
				}



				if (BackgroundTransform [i + 1].localPosition.x > RightBoundary) {
					// Uses tile i's x as already updated above, so the spacing holds even when
					// both tiles wrap in the same frame.
					BackgroundTransform [i + 1].localPosition = new Vector3 (BackgroundTransform [i].localPosition.x -  Util.instance.getResolutionX(1078f), BackgroundTransform [i + 1].localPosition.y, BackgroundTransform [i + 1].localPosition.z);
					if (NextBackSpriteIndex == 2) {
						NextBackSpriteIndex = 0;
					} else {
						NextBackSpriteIndex = 2;
					}
					BackgroundObjectRenderer [i + 1].sprite = BackgroundSprite [NextBackSpriteIndex];
				}
			}
		}
	}

	float getY(float y)
	{
		// Example: y = 0 gives 640, y = -1 gives 0.
		return ((y+1)*640);
	}

}
