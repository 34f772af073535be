// Stand-in for NGUI's UIToggledObjects: while the UIToggle beside it is on, the objects of
// `activate` are shown and those of `deactivate` hidden (a tab button showing its page).
using System.Collections.Generic;
using UnityEngine;

public class UIToggledObjects : MonoBehaviour
{
	public List<GameObject> activate = new List<GameObject>();
	public List<GameObject> deactivate = new List<GameObject>();

	void Awake()
	{
		EventDelegate.Add(GetComponent<UIToggle>().onChange, Toggle);
	}

	public void Toggle()
	{
		bool val = UIToggle.current.value;
		foreach (GameObject go in activate) go.SetActive(val);
		foreach (GameObject go in deactivate) go.SetActive(!val);
	}
}
