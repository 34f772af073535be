/*
 * Plays the key-press effect at the assigned transform's local position on request.
 */
using UnityEngine;

public class HandPointScript : MonoBehaviour {

    public Transform position;

	void Start () {
	
	}
	
	void Update () {
	
	}

    public void PlayPressEffect()
    {
		EffectManager.instance.PlayEffect(DefineEnum.EffectType.KeyPress, position.localPosition);
    }
}
