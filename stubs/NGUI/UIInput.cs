// Stand-in for NGUI's UIInput (NGUI): a text field's value, typed in by the host (`call UIInput.set_value TEXT`) or a test.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	public string value { get; set; }
}
