/*
 * Counts collected food and shows the count out of 3 on the TextMeshPro label go, which Add shows
 * and updates and Hide only hides.
 */
using UnityEngine;
using TMPro;

public class FoodItems : MonoBehaviour
{
    public int amount;
    public GameObject go;

    public void Add()
    {
        amount++;
        go.SetActive(true);
        // After a second Add, the label reads "2/3"; the count is not capped at 3.
        go.GetComponent<TextMeshProUGUI>().text = amount + "/3";
    }

    public void Hide()
    {
        go.SetActive(false);
    }
}
