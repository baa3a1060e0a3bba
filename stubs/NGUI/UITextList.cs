// Stand-in for NGUI's UITextList.
using UnityEngine;

public class UITextList : MonoBehaviour
{
}
