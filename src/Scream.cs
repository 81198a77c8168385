using UnityEngine;
using TMPro;

/// <summary>
/// Shows its screams in turn in its text, a new one every two seconds.
/// </summary>
public class Scream : MonoBehaviour
{
    public string[] screams;

    int current;
    float timer;

    void Update()
    {
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            GetComponentInChildren<TextMeshProUGUI>().text = screams[current];
            current = (current + 1) % screams.Length;
            timer = 2;
        }
    }
}
