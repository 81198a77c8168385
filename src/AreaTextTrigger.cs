/*
 * Shows its area name in the title text once, then removes itself.
 */
using UnityEngine;

public class AreaTextTrigger : MonoBehaviour
{
    public string area;
    public void Show()
    {
        GameObject.FindObjectOfType<AreaTitleText>().Show(area);
        Destroy(gameObject);
    }
}
