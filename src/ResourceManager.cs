/*
 * 게임이 여러 개씩 만들어 쓰는 프리팹(미사일, 마인, 코인, 아이템, 룬, 티켓, 몬스터)과 스프라이트를 Resources 에서
 * 한 번 읽어 둔다. GameMain.Awake 가 GeneralResourceLoad 를 부른 뒤 DataManager 가 이것들로 풀을 만든다.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Wraps one monster prefab as a plain Object; GeneralResourceLoad leaves exactly one entry in
/// MonsterObjectList.
/// </summary>
public class MonsterResource
{
	public Object MonsterObject;
}

public class ResourceManager
{
	static ResourceManager pInstance = null;
	/// <summary>
	/// Lazily created on the first call; as a plain class it needs no scene object.
	/// </summary>
	public static ResourceManager GetInstance()
	{
		if (pInstance == null)
		{
			pInstance = new ResourceManager();
		}
		return pInstance;
	}

	public GameObject BonusObject;
	public GameObject HeroMissileObject;
	public GameObject HeroMineObject;
	public GameObject GameCoinObject;
	public GameObject GameBonusCoinObject;
	public GameObject NGUICoinObject;
	public GameObject GameItem1Object;		// 무기 재료.
	public GameObject GameItem2Object;		// 갑옷 재료.
	public GameObject GameItem3Object;		// 방패 재료.
	public GameObject GameItem4Object;		// 투구 재료.
	public GameObject RuneAObject;
	public GameObject RuneCObject;
	public GameObject RuneEObject;
	public GameObject RuneHObject;
	public GameObject RuneSObject;
	public GameObject TicketObject;
	public List<MonsterResource> MonsterObjectList = new List<MonsterResource>();

	private Dictionary<string, Sprite> m_vSprite = new Dictionary<string, Sprite>();

	/// <summary>
	/// Each call reloads every prefab reference from Resources, so calling it again replaces the
	/// references rather than adding to them.
	/// </summary>
	public void GeneralResourceLoad()
	{
		BonusObject = LoadObject("BonusMissile");
		HeroMissileObject = LoadObject("HeroMissile");
		HeroMineObject = LoadObject("HeroMine");
		GameCoinObject = LoadObject("Coin");
		GameBonusCoinObject = LoadObject("BonusCoin");
		NGUICoinObject = LoadObject("NGUICoin");
		GameItem1Object = LoadObject("Item1");
		GameItem2Object = LoadObject("Item2");
		GameItem3Object = LoadObject("Item3");
		GameItem4Object = LoadObject("Item4");
		RuneAObject = LoadObject("RuneA");
		RuneCObject = LoadObject("RuneC");
		RuneEObject = LoadObject("RuneE");
		RuneHObject = LoadObject("RuneH");
		RuneSObject = LoadObject("RuneS");
		TicketObject = LoadObject("Ticket");

		// Clearing first keeps the list at one entry on repeated calls.
		MonsterObjectList.Clear();
		MonsterResource monster = new MonsterResource();
		// Kept as Object, not cast to GameObject as LoadObject does.
		monster.MonsterObject = Resources.Load("Prefab/Object/Monster/monster");
		MonsterObjectList.Add(monster);
	}

	GameObject LoadObject(string name)
	{
		// Loads "Prefab/Object/<name>"; the as cast yields null when the asset is missing or is
		// not a GameObject.
		return Resources.Load("Prefab/Object/" + name) as GameObject;
	}

	public Sprite LoadSprite(string path)
	{
		// The first request for a path loads it and stores the result, even a null, so later
		// requests return the cached entry without loading again.
		if (!m_vSprite.ContainsKey(path))
		{
			m_vSprite.Add(path, Resources.Load<Sprite>(path));
		}
		return m_vSprite[path];
	}

	// 미니드론 레벨 0 ~ 99 를 10 레벨마다 바뀌는 미사일 그림(1 ~ 10)으로.
	public Sprite GetMiniDroneMissileSprite(int index)
	{
		// Integer division picks the picture: index 0 to 9 gives DroneMissile1, 25 gives
		// DroneMissile3, 99 gives DroneMissile10.
		return LoadSprite("Sprite/DroneMissile/DroneMissile" + (index / 10 + 1));
	}
}
