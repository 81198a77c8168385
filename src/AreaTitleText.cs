using UnityEngine;
using TMPro;

/// <summary>
/// On-screen title that names the area the player has entered.
/// </summary>
public class AreaTitleText : MonoBehaviour
{
    public void Show(string area)
    {
        GetComponent<TextMeshProUGUI>().text = area;
        GetComponent<Animator>().Play("show");
    }
}
